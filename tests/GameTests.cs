/*
 * Tests drive the scene from Scene.Load directly, through the stub controls' setters, onClick and
 * Host's keyboard and clock, then check Settings' stored values, the controls' state and the
 * console output. xUnit makes a new instance per test, so the constructor resets the shared
 * numbers and captures Console before each test, and Dispose deactivates that test's roots after
 * it. Tests that need a stored language or volume set it before Load and expect the screen to show
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Settings, GlobalEvents and the focused field are static, so tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One short test of each thing the game does, through the example's scene, then the rules these rest on.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Matches the binding of both Tab actions, so one press reaches PressTab and HoldTab.
    /// </summary>
    private const string TAB = "<Keyboard>/tab";
    private const string BLUE_FIELD = "blue_team_bonus_amount_input";
    private const string RED_FIELD = "red_team_bonus_amount_input";
    private const string MAX_FIELD = "max_team_disparity_input";
    private Scene scene;
    /// <summary>
    /// Receives all Console output once the constructor runs, including the effects source's
    /// "plays" lines.
    /// </summary>
    private StringWriter speaker = new StringWriter();

    public GameTests()
    {
        // Each test starts from valid numbers and hears the effects source
        Settings.SetBonusPointsForBlue(0);
        Settings.SetBonusPointsForRed(0);
        Settings.SetMaxTeamDisparity(0);
        // Only these three numbers are reset; language and volumes carry over from earlier tests,
        // so tests relying on them set them first.
        Console.SetOut(speaker);
    }

    // Deactivated, so that no earlier screen or Tab controller answers events
    public void Dispose()
    {
        // scene is null in a test that never calls Load.
        scene?.roots.ForEach(root => root.SetActive(false));
    }

    private void Load()
    {
        scene = Scene.Load();
    }

    private T Find<T>(string name)
    {
        return scene.Find<T>(name);
    }

    private static void Tab()
    {
        Host.Press(TAB);
        // No time passes between press and release, so PressTab performs once and HoldTab's timing
        // is canceled.
        Host.Release(TAB);
    }

    [Fact]
    public void ScreenOpensWithStoredValuesAndLanguage()
    {
        Settings.SetLanguageIndex(0);
        Settings.SetMusicVolume(0.5f);
        Settings.SetMaxTeamDisparity(4);
        Load();
        Assert.Equal(0.5f, Find<Slider>("music_volume_slider").value);
        Assert.Equal("4", Find<TMP_InputField>(MAX_FIELD).text);
        Assert.False(Find<Toggle>("blue_team_bonus_toggle").isOn);
        Assert.Equal(0, Find<TMP_Dropdown>("language_dropdown").value);
        TextMeshProUGUI label = Find<TextMeshProUGUI>("language_tmp");
        Assert.Equal(("Language", 36f), (label.text, label.fontSize));
    }

    [Fact]
    public void TurningOneTeamsBonusOnTurnsTheOthersOff()
    {
        Load();
        Find<Toggle>("blue_team_bonus_toggle").isOn = true;
        // Both go through the Toggle setter, so the screen's listeners run; turning red on must
        // turn blue off.
        Find<Toggle>("red_team_bonus_toggle").isOn = true;
        Assert.False(Find<Toggle>("blue_team_bonus_toggle").isOn);
        Assert.Equal((false, true), (Settings.GetShouldGiveBonusPointsForBlue(), Settings.GetShouldGiveBonusPointsForRed()));
    }

    [Theory]
    [InlineData(BLUE_FIELD, "GetBonusPointsForBlue")]
    [InlineData(RED_FIELD, "GetBonusPointsForRed")]
    [InlineData(MAX_FIELD, "GetMaxTeamDisparity")]
    public void NumberFieldStoresNumberZeroWhenEmptyAndKeepsLastOnText(string field_name, string getter)
    {
        Load();
        TMP_InputField field = Find<TMP_InputField>(field_name);
        // The getter is chosen by name and called by reflection, so one test covers all three
        // fields.
        Func<object> stored = () => typeof(Settings).GetMethod(getter).Invoke(null, null);
        field.text = "5";
        // "-" is not a number, so the stored value stays 5; the empty text then stores 0.
        field.text = "-";
        Assert.Equal(5, stored());
        field.text = "";
        Assert.Equal(0, stored());
    }

    [Fact]
    public void MusicSliderStoresVolumeAndMusicSourceFollows()
    {
        Load();
        Find<Slider>("music_volume_slider").value = 0.7f;
        Assert.Equal((0.7f, 0.7f), (Settings.GetMusicVolume(), Find<AudioSource>("music_source").volume));
    }

    [Fact]
    public void EffectsSliderStoresVolumeAndNextClickPlaysAtIt()
    {
        Load();
        Find<Slider>("audio_effects_volume_slider").value = 0.3f;
        // The click sound plays at the effects volume read from Settings at play time.
        Find<Button>("back_button").onClick.Invoke();
        Assert.Equal(0.3f, Settings.GetAudioEffectsVolume());
        Assert.Contains("effects_source plays click at volume 0.3", speaker.ToString());
    }

    [Fact]
    public void PickingALanguageSwitchesEveryLabel()
    {
        Settings.SetLanguageIndex(0);
        Load();
        // Index 1 is Polish, in the option order Scene.Load gave the dropdown.
        Find<TMP_Dropdown>("language_dropdown").value = 1;
        Assert.Equal(("Polski", 1), (Find<TextMeshProUGUI>("selected_language_option_text").text, Settings.GetLanguageIndex()));
        // The back button's label is reached through its "label" child.
        TextMeshProUGUI[] labels = new[] { "bonus_for_blue_tmp", "bonus_for_red_tmp", "max_team_disparity_tmp", "language_tmp", "music_volume_tmp", "audio_effects_volume_tmp" }.Select(Find<TextMeshProUGUI>).Append(Find<Button>("back_button").GetComponentInChildren<TextMeshProUGUI>()).ToArray();
        Assert.Equal("Punkty bonusowe dla niebieskich|Punkty bonusowe dla czerwonych|Maksymalna różnica umiejętności drużyn|Język|Głośność muzyki|Głośność efektów|Wróć", string.Join("|", labels.Select(label => label.text)));
        Assert.All(labels, label => Assert.Equal(30f, label.fontSize));
    }

    [Fact]
    public void BackWithValidValuesShowsPlayerDataInput()
    {
        Load();
        // An empty field counts as valid.
        Find<TMP_InputField>(BLUE_FIELD).text = "";
        Find<TMP_InputField>(RED_FIELD).text = "3";
        Find<Button>("back_button").onClick.Invoke();
        Assert.Contains("plays click", speaker.ToString());
        Assert.Equal((true, false), (scene.Find("PlayerDataInputUI").activeSelf, scene.Find("SettingsUI").activeSelf));
    }

    [Fact]
    public void BackWithInvalidValueLocksScreenUnderWarningUntilOk()
    {
        Load();
        Settings_UI settings_ui = Find<Settings_UI>("SettingsUI");
        // Every Selectable field of Settings_UI; GameObject fields drop out through OfType.
        Selectable[] controls = typeof(Settings_UI).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Select(field => field.GetValue(settings_ui)).OfType<Selectable>().ToArray();
        Find<TMP_InputField>(RED_FIELD).text = "-3";
        Find<Button>("back_button").onClick.Invoke();
        // The copy sits under SettingsUI, while the prefab itself is in no root.
        Assert.Equal("SettingsUI", scene.Find("warning_window").transform.parent.gameObject.name);
        // Only quit_button stays usable while the warning is up.
        Assert.All(controls, control => Assert.Equal(control.gameObject.name == "quit_button", control.interactable));
        Find<Button>("ok_button").onClick.Invoke();
        // The stub's Destroy detaches the copy, so Find no longer reaches it.
        Assert.Null(scene.Find("warning_window"));
        Assert.All(controls, control => Assert.True(control.interactable));
    }

    [Fact]
    public void QuitButtonQuitsTheApplication()
    {
        Load();
        bool quit = false;
        Action on_quit = () => quit = true;
        Application.quitting += on_quit;
        Find<Button>("quit_button").onClick.Invoke();
        // Removed at once, so no later quit calls it.
        Application.quitting -= on_quit;
        Assert.True(quit);
    }

    [Fact]
    public void TabMovesFocusToTheNextListedFieldAndWraps()
    {
        Load();
        TMP_InputField[] fields = new[] { BLUE_FIELD, RED_FIELD, MAX_FIELD }.Select(Find<TMP_InputField>).ToArray();
        Tab();
        // With no field selected yet, Tab moves nothing.
        Assert.DoesNotContain(fields, field => field.isFocused);
        fields[0].Select();
        Tab();
        Assert.True(fields[1].isFocused);
        Tab();
        // Red to max, then max wraps to blue.
        Tab();
        Assert.True(fields[0].isFocused);
        // A window with no fields leaves the focus where it is
        GlobalEvents.FireOnShowingSomethingWithInputFields(new GlobalEvents.InputFieldsList(new List<TMP_InputField>()));
        Tab();
        Assert.True(fields[0].isFocused);
    }

    [Fact]
    public void HeldTabKeepsMovingFocusUntilRelease()
    {
        Load();
        Find<TMP_InputField>(BLUE_FIELD).Select();
        // The press moves focus from blue to red at once; the hold starts timing.
        Host.Press(TAB);
        Host.Advance(0.39f);
        Assert.True(Find<TMP_InputField>(RED_FIELD).isFocused);
        // Held: moved at 0.40 s and 0.43 s
        Host.Advance(0.04f);
        // Those two moves go red to max, then max to blue.
        Assert.True(Find<TMP_InputField>(BLUE_FIELD).isFocused);
        Host.Release(TAB);
        // After release the moves stop, so five more frames change nothing.
        Host.Advance(0.05f);
        Assert.True(Find<TMP_InputField>(BLUE_FIELD).isFocused);
    }

    [Fact]
    public void EachGlobalEventReachesItsSubscribersWithTheSharedSender()
    {
        List<string> senders = new List<string>();
        void Heard(object sender, EventArgs e) => senders.Add(((GameObject)sender).name);
        GlobalEvents.OnAnyWindowOpenedEvent += Heard;
        GlobalEvents.OnAnyWindowClosedEvent += Heard;
        GlobalEvents.OnShowingGeneratedTeams += Heard;
        GlobalEvents.OnShowingSomethingWithInputFields += Heard;
        GlobalEvents.FireOnAnyWindowOpenedEvent();
        GlobalEvents.FireOnAnyWindowClosedEvent();
        GlobalEvents.FireOnShowingGeneratedTeams();
        GlobalEvents.FireOnShowingSomethingWithInputFields(new GlobalEvents.InputFieldsList(new List<TMP_InputField>()));
        // All four events report the same object, named GlobalEvents, as sender.
        Assert.Equal(Enumerable.Repeat("GlobalEvents", 4), senders);
    }

    [Theory]
    [InlineData(BLUE_FIELD, "-3", true)]
    [InlineData(BLUE_FIELD, "abc", true)]
    [InlineData(BLUE_FIELD, "", false)]
    [InlineData(RED_FIELD, "abc", true)]
    [InlineData(RED_FIELD, "", false)]
    [InlineData(MAX_FIELD, "-3", true)]
    [InlineData(MAX_FIELD, "abc", true)]
    [InlineData(MAX_FIELD, "", false)]
    public void BackChecksEachField(string field_name, string text, bool refused)
    {
        Load();
        Find<TMP_InputField>(field_name).text = text;
        Find<Button>("back_button").onClick.Invoke();
        // A refused value keeps the settings screen up; an accepted one hides it.
        Assert.Equal(refused, scene.Find("SettingsUI").activeSelf);
    }

    [Fact]
    public void TurningAToggleOffLeavesTheOtherAsItIs()
    {
        Load();
        Find<Toggle>("blue_team_bonus_toggle").isOn = true;
        Find<Toggle>("blue_team_bonus_toggle").isOn = false;
        // Turning blue off leaves red as it was.
        Assert.False(Find<Toggle>("red_team_bonus_toggle").isOn);
        Assert.False(Settings.GetShouldGiveBonusPointsForBlue());
    }

    [Fact]
    public void TabFromAFieldOutsideTheListGoesToTheFirst()
    {
        Load();
        // Under no root and with no onSelect listener, so the controller is told of it directly.
        TMP_InputField other = new GameObject("other").AddComponent<TMP_InputField>();
        Find<TabPressingController>("TabPressingController").SetCurrentInputField(other);
        other.Select();
        Tab();
        Assert.True(Find<TMP_InputField>(BLUE_FIELD).isFocused);
    }

    [Fact]
    public void TabReleasedBeforeTheHoldTimeMovesFocusOnce()
    {
        Load();
        Find<TMP_InputField>(BLUE_FIELD).Select();
        Host.Press(TAB);
        // Released at 0.3 s, before the 0.4 s hold time, so only the press's single move happens.
        Host.Advance(0.3f);
        Host.Release(TAB);
        Host.Advance(0.3f);
        Assert.True(Find<TMP_InputField>(RED_FIELD).isFocused);
    }
}
