/*
 * Shows the player's health on a UI slider and a TextMeshPro label. SetMaxHealth sets the slider
 * range and fills it, and setHealth updates both.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerHealth : MonoBehaviour
{
    public Slider slider;
    public TextMeshProUGUI text;
    
    public void SetMaxHealth(float health)
    {
        slider.maxValue = health;
        slider.value = health;
        text.text = (health.ToString());
    }

    public void setHealth(float health)
    {
        slider.value = health;
        text.text = (health.ToString());
    }
}
