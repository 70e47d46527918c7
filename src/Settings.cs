/// <summary>
/// Holds the adjustable options in static fields behind get/set pairs, so every caller reads and
/// writes one shared copy. Setters store whatever they are given without checks, and Settings_UI
/// refuses negative amounts only when its window is left. Settings_UI copies these values into its
/// controls on Start and writes them back as the controls change, so the defaults below are what
/// the first opening of that window shows.
/// </summary>
public static class Settings
{
    /// <summary>
    /// Through the settings window at most one of these flags is turned on at a time, because
    /// turning one bonus toggle on switches the other off.
    /// </summary>
    private static bool should_give_bonus_points_for_blue = false;
    private static bool should_give_bonus_points_for_red = false;

    private static int bonus_points_for_blue = 0;
    private static int bonus_points_for_red = 0;

    private static int max_team_disparity = 0;

    private static float music_volume = 0.1f;
    private static float audio_effects_volume = 0.1f;

    /// <summary>
    /// Used both as the language dropdown's selected option and as the index passed to
    /// GlobalLanguagesHolder.GetLanguageListSO, so the default of 1 picks the second entry in both.
    /// </summary>
    private static int language_index = 1;

    public static void SetShouldGiveBonusPointsForBlue(bool value)
    {
        should_give_bonus_points_for_blue = value;
    }
    public static bool GetShouldGiveBonusPointsForBlue()
    {
        return should_give_bonus_points_for_blue;
    }

    public static void SetShouldGiveBonusPointsForRed(bool value)
    {
        should_give_bonus_points_for_red = value;
    }
    public static bool GetShouldGiveBonusPointsForRed()
    {
        return should_give_bonus_points_for_red;
    }

    public static void SetBonusPointsForBlue(int value)
    {
        bonus_points_for_blue = value;
    }
    public static int GetBonusPointsForBlue()
    {
        return bonus_points_for_blue;
    }

    public static void SetBonusPointsForRed(int value)
    {
        bonus_points_for_red = value;
    }
    public static int GetBonusPointsForRed()
    {
        return bonus_points_for_red;
    }

    public static void SetMaxTeamDisparity(int value)
    {
        max_team_disparity = value;
    }
    public static int GetMaxTeamDisparity()
    {
        return max_team_disparity;
    }

    public static void SetMusicVolume(float value)
    {
        music_volume = value;
    }
    public static float GetMusicVolume()
    {
        return music_volume;
    }

    public static void SetAudioEffectsVolume(float value)
    {
        audio_effects_volume = value;
    }
    public static float GetAudioEffectsVolume()
    {
        return audio_effects_volume;
    }

    public static void SetLanguageIndex(int value)
    {
        language_index = value;
    }
    public static int GetLanguageIndex()
    {
        return language_index;
    }
}
