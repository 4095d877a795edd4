using UnityEngine;

/// <summary>
/// Marks the player's health Slider so the scene script can find it.
/// </summary>
public class UIPlayerHealthBar : MonoInstance<UIPlayerHealthBar> {
}
