using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SetMaxHealth sets the slider's range and fills it. SetHealth moves only the current value.
/// </summary>
public class HealthBar : MonoBehaviour
{
    public Slider slider;

    public void SetMaxHealth(float health)
    {
        slider.maxValue = health;
        slider.value = health;
    }
    public void SetHealth (float health) 
    {
        slider.value = health;
    }
}
