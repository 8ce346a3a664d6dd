/*
 * Drives the game through Game.Play, with the same line format the host reads, and checks either
 * the printed screen or the components it finds. The constructor resets the time scale, which a
 * game over leaves at 0, and calls Game.Load, which removes every object and rebuilds Intro. Arena
 * asks for scene 1 and plays two frames: the load happens at the end of the first, and the second
 * starts the new scene's scripts.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// Plays the start program's scenes with typed lines; the engine's state is global, so the tests
// run one at a time, in this one class.
public class GameTests
{
    public GameTests()
    {
        Time.timeScale = 1;
        Game.Load();
    }

    static string Play(string line) => Game.Play(line);
    static T Find<T>() => Object.FindObjectOfType<T>();
    static int Count<T>() => Object.FindObjectsOfType<T>().Length;
    /// <summary>
    /// Counts live effects by object name; prefabs are inactive and are never counted.
    /// </summary>
    static int Effects(string name) => Object.FindObjectsOfType<DestroySelf>().Count(e => e.gameObject.name == name);
    /// <summary>
    /// Formatted invariantly to match Play's parsing; for example, (-7, 4) gives "@-7,4 click".
    /// </summary>
    static string Aim(Vector3 at) => FormattableString.Invariant($"@{at.x},{at.y} click");

    static playerMovment Arena()
    {
        SceneManager.LoadScene(1);
        Play("");
        Play("");
        return Find<playerMovment>();
    }

    static void Kill()
    {
        Enemy enemy = Find<Enemy>();
        string aim = Aim(enemy.transform.position);
        // Aims where the enemy stood at the start; the bound of 300 lines stops a miss from
        // looping forever. The assertion expects one Hit effect per point of MaxHealth.
        for (int i = 0; i < 300 && !enemy.Dead; i++)
        {
            Play(aim);
        }
        Assert.Equal(enemy.MaxHealth, Effects("Hit"));
    }

    [Fact]
    public void IntroSpawnsThePlayerAndItsButtonLoadsTheArena()
    {
        Play("");
        PlayParticle pad = Find<PlayParticle>();
        Assert.True(pad.ps.isPlaying && !pad.fakePlayer.enabled && Find<playerMovment>() != null);
        PlayParticle click = Find<ClickButton>().GetComponent<PlayParticle>();
        // With 1-wide boxes the prompt shows once the player's x passes 3: not yet after 30 frames
        // of "d", but within 10 more.
        Assert.Contains("press E hidden", Play("d *30"));
        Assert.Contains("press E shown", Play("d *10"));
        Assert.StartsWith("Arena", Play("e"));
        Assert.True(click.a_s.isPlaying && click.alt_a_s.isPlaying && click.cameraShake.GetBool("Shake"));
    }

    [Fact]
    public void KeysMoveThePlayerAndTheMouseTurnsIt()
    {
        Play("");
        playerMovment pm = Find<playerMovment>();
        // The mouse at (3, 0) turns the player so the fire point lands at x 1, while the bars stay
        // at angle 0.
        Play("@3,0 *3");
        Assert.Equal((1, 0), (MathF.Round(pm.weapon.firePoint.position.x, 3), pm.healthBar.transform.rotation.angle));
        Play("a *60");
        Assert.Equal(-pm.moveSpeed, pm.transform.position.x, 0.11);
        Assert.True(pm.anim.GetBool("walking"));
        Play("s d *60");
        // Diagonal input is normalized, so one second of "d" adds back only moveSpeed·√0.5.
        Assert.Equal(-pm.moveSpeed * (1 - MathF.Sqrt(.5f)), pm.transform.position.x, 0.11);
        Play("s");
        Play("");
        Assert.Equal((false, 0, -1), (pm.anim.GetBool("walking"), pm.anim.GetFloat("old_x"), pm.anim.GetFloat("old_y")));
    }

    [Fact]
    public void ClickFiresAtTheMouseAndAHitIsTheProjectilesEnd()
    {
        playerMovment pm = Arena();
        Vector3 spot = Find<Enemy>().transform.position;
        while (Count<projectile>() == 0)
        {
            Play(Aim(spot));
        }
        Vector2 velocity = Find<projectile>().GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(spot.y / spot.x, velocity.y / velocity.x, 3);
        Assert.Equal(Math.Sign(spot.x), Math.Sign(velocity.x));
        Play(Aim(spot) + " *20");
        // A projectile that hits an enemy ends with a Hit effect and no Impact.
        Assert.Equal((0, 1, 0), (Count<projectile>(), Effects("Hit"), Effects("Impact")));
        int frames = 20;
        for (; Count<projectile>() == 0; frames++)
        {
            Play(Aim(spot));
        }
        // frames starts at 20 to count the frames just played. frames·(1/60)/0.02 turns frames
        // into physics steps, so 60 frames make 50 steps.
        Assert.InRange(frames * Time.deltaTime / Time.fixedDeltaTime, pm.gunMax - 1, pm.gunMax + 2);
    }

    [Fact]
    public void ADashOutrunsContactAndWaitsOutItsCooldown()
    {
        playerMovment pm = Arena();
        Find<Spawner>().enabled = false;
        Transform enemy = Find<Enemy>().transform;
        while (Math.Abs(enemy.position.x - pm.transform.position.x) > 1.1f)
        {
            Play("");
        }
        Play("space");
        Assert.Equal(pm.dashSpeed, pm.activeMoveSpeed);
        Play("*25");
        bool touching = Math.Abs(enemy.position.x - pm.transform.position.x) < 1;
        // During the dash the player's collider is off, so the overlapping enemy costs no health
        // and stays alive.
        Assert.Equal((20, 1, false, true), (pm.currentHealth, Count<Enemy>(), pm.boxCollider.enabled, touching));
        Play("*10");
        Assert.InRange(pm.staminaBar.slider.value, 0, .2f);
        Play("space");
        Assert.True(pm.boxCollider.enabled);
        Play("*60");
        Assert.InRange(pm.staminaBar.slider.value, .9f, 1.1f);
        Play("space");
        Assert.False(pm.boxCollider.enabled);
    }

    [Fact]
    public void EnemiesSpawnAtTheCornersAndContactCostsHealth()
    {
        playerMovment pm = Arena();
        Enemy enemy = Find<Enemy>();
        Assert.Contains(enemy.transform.position, Find<Spawner>().spawnSpots.Select(s => s.position));
        int frames = 1;
        for (; frames < 150 && !enemy.Dead; frames++)
        {
            Vector3 gap = enemy.transform.position - pm.transform.position;
            Play((gap.x > 0 ? "d " : "a ") + (gap.y > 0 ? "w" : "s"));
        }
        Assert.Equal((19, 0, 0), (pm.healthBar.slider.value, Count<Enemy>(), Count<Coin>()));
        // The chase played frames-1 lines, so this brings it to 177 frames. The 5 more then pass
        // 180, the frames that 3 s take at 1/60 s.
        Play("*" + (178 - frames));
        Assert.Equal(0, Count<Enemy>());
        Play("*5");
        Assert.Equal(1, Count<Enemy>());
    }

    [Fact]
    public void AKillDropsACoinThatHealsAndScores()
    {
        playerMovment pm = Arena();
        pm.currentHealth = 19;
        Kill();
        Assert.Equal((20, 20, 1), (pm.currentHealth, pm.healthBar.slider.value, Count<Coin>()));
        Assert.Contains("1 / score: 1 /", Play("*60"));
        Assert.Equal(0, Count<Coin>());
    }

    [Fact]
    public void AKillAtFullHealthKeepsHealthAtMax()
    {
        playerMovment pm = Arena();
        Kill();
        Assert.Equal(pm.maxHealth, pm.currentHealth);
    }

    [Fact]
    public void ARoundEndsAtZeroHealthAndAClickStartsTheNext()
    {
        File.Delete("PlayerPrefs.txt");
        playerMovment pm = Arena();
        (pm.CoinCount, pm.currentHealth) = (2, 0);
        Assert.Contains("2 / score: 2 / highscore: 2 | game over shown", Play(""));
        // A time scale of 0 makes deltaTime 0, so frames run no physics steps while the round is
        // over.
        Assert.Equal(0, Time.timeScale);
        Find<Enemy>().hit();
        Play("click");
        // The flash's 50 ms delay ends on the thread pool, which xunit's waiting threads would starve.
        ThreadPool.SetMinThreads(8, 8);
        Thread.Sleep(100);
        Assert.Contains("health 20 stamina 1.00 | 0 / score: 0 / highscore: 2 | game over hidden", Play(""));
        pm = Find<playerMovment>();
        (pm.CoinCount, pm.currentHealth) = (1, 0);
        Assert.Contains("1 / score: 1 / highscore: 2 | game over shown", Play(""));
    }

    [Fact]
    public void AnEffectSetsItsPitchAndGoesAfter1001Frames()
    {
        Arena();
        for (int i = 0; i < 100 && Effects("Impact") == 0; i++)
        {
            Play("@0,-6 click");
        }
        Play("");
        float pitch = Find<DestroySelf>().GetComponent<AudioSource>().pitch;
        Assert.True(pitch != 1 && pitch >= .9f && pitch <= 1.1f);
        // The effect is still there 1001 frames after the frame it appeared in, and is gone one
        // frame later.
        Play("*1000");
        Assert.Equal(1, Effects("Impact"));
        Play("");
        Assert.Equal(0, Effects("Impact"));
    }

    [Fact]
    public void AnyColliderShowsThePromptButOnlyThePlayerPressesIt()
    {
        Play("");
        var crate = new GameObject("Crate");
        crate.transform.localPosition = Find<ClickButton>().transform.position;
        crate.AddComponent<BoxCollider2D>();
        Assert.Contains("press E shown", Play("*2"));
        // The prompt shows for any collider, yet "e" leaves Intro in place when only the crate
        // touches it.
        Assert.StartsWith("Intro", Play("e"));
    }

    [Fact]
    public void AnUntouchedCoinCreditsItselfAfterItsTime()
    {
        playerMovment pm = Arena();
        Coin coin = Object.Instantiate(Find<Enemy>().coin, new Vector2(5, 0), Quaternion.identity).GetComponent<Coin>();
        (coin.speed, coin.start_time) = (0, 1);
        Play("*55");
        Assert.Equal(0, pm.CoinCount);
        Play("*10");
        Assert.Equal((1, 0), (pm.CoinCount, Count<Coin>()));
    }
}
