// Stand-in for the Unity engine: vectors, turns, colours and random numbers, on a flat 2D world.
using System;

namespace UnityEngine;

/// <summary>
/// Equality here compares x and y exactly, unlike Unity's Vector2 ==, which treats vectors closer
/// than a tiny distance as equal.
/// </summary>
public record struct Vector2(float x, float y)
{
    float magnitude => MathF.Sqrt(x * x + y * y);

    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);

    public void Normalize() => this = magnitude > 0 ? this * (1 / magnitude) : new Vector2();

    public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
    {
        Vector2 way = target - current;
        return way.magnitude <= maxDistanceDelta ? target : current + way * (maxDistanceDelta / way.magnitude);
    }
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
}

/// <summary>
/// A turn about the z axis, in degrees: the only turn a flat 2D world has.
/// </summary>
public struct Quaternion
{
    public float angle;

    public static Quaternion identity => new();

    /// <summary>
    /// Only z is kept; x and y are ignored, where Unity would turn out of the plane.
    /// </summary>
    public static Quaternion Euler(float x, float y, float z) => new() { angle = z };

    public static Quaternion operator *(Quaternion a, Quaternion b) => Euler(0, 0, a.angle + b.angle);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        float cos = MathF.Cos(q.angle / Mathf.Rad2Deg), sin = MathF.Sin(q.angle / Mathf.Rad2Deg);
        return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
    }
}

public record struct Color(float r, float g, float b, float a);

public static class Mathf
{
    public const float Rad2Deg = 180 / MathF.PI;

    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
}

public static class Random
{
    static readonly System.Random random = new();

    public static int Range(int min, int max) => random.Next(min, max);

    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}
