using UnityEngine;

/// <summary>
/// The texts of the settings screen in one language, filled from Resources/Languages by GlobalLanguagesHolder.
/// </summary>
public class Language_SO : ScriptableObject
{
    [Header("Settings texts")]
    public string bonus_points_for_blue;
    public string bonus_points_for_red;
    public string max_team_disparity;
    public string language;
    public string music_volume;
    public string audio_effects_volume;
    public string button_back;

    [Header("Settings text size")]
    public float settings_font_size;
}
