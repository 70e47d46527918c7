/*
 * Drives the settings window. Start copies stored values from Settings into the controls, then
 * hooks each control so every change is written straight back into Settings, and music volume is
 * also sent to AudioManager. While enabled, the window follows the global window-opened and
 * window-closed events to lock and unlock its controls. On each enable it hands its three input
 * fields to TabPressingController through GlobalEvents, so Tab cycles through them in order. The
 * back button returns to the player data window only when AreAllValuesFine passes; otherwise it
 * opens a warning window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Settings_UI : MonoBehaviour
{
    [Header("Bonus skill points for either team toggles")]
    [SerializeField] private Toggle blue_team_bonus_toggle;
    [SerializeField] private Toggle red_team_bonus_toggle;

    [Header("Bonus skill points for either team values")]
    [SerializeField] private TMP_InputField blue_team_bonus_amount_input;
    [SerializeField] private TMP_InputField red_team_bonus_amount_input;

    [Header("Max team skill difference")]
    [SerializeField] private TMP_InputField max_team_disparity_input;

    [Header("Volume sliders")]
    [SerializeField] private Slider music_volume_slider;
    [SerializeField] private Slider audio_effects_volume_slider;

    [Header("Language dropdown")]
    [SerializeField] private TMP_Dropdown language_dropdown;
    [SerializeField] private TextMeshProUGUI selected_language_option_text;

    [Header("Buttons")]
    [SerializeField] private Button back_button;
    [SerializeField] private Button quit_button;

    [Header("Data input UI")]
    [SerializeField] private GameObject player_Data_inpu_UI_go;

    [Header("Waring window gameobject")]
    [SerializeField] private GameObject warning_window_go;

    [Header("Texts")]
    [SerializeField] private TextMeshProUGUI bonus_for_blue_tmp;
    [SerializeField] private TextMeshProUGUI bonus_for_red_tmp;
    [SerializeField] private TextMeshProUGUI max_team_disparity_tmp;
    [SerializeField] private TextMeshProUGUI language_tmp;
    [SerializeField] private TextMeshProUGUI music_volume_tmp;
    [SerializeField] private TextMeshProUGUI audio_effects_volume_tmp;

    /// <summary>
    /// Lets OnBonusPointsForTeamsTogglesValueChanged switch off every bonus toggle except the one
    /// just turned on.
    /// </summary>
    private List<Toggle> list_of_toggles = new List<Toggle>();

    private void Start()
    {
        // Setting up values saved in Settings
        FillSettingsData();

        // Adding each toggle to the list
        list_of_toggles.Clear();
        list_of_toggles.Add(blue_team_bonus_toggle);
        list_of_toggles.Add(red_team_bonus_toggle);

        // Setting the value of toggles to default
        blue_team_bonus_toggle.isOn = false;
        red_team_bonus_toggle.isOn = false;

        // Listener for toggle changed events
        blue_team_bonus_toggle.onValueChanged.AddListener((bool new_value) => OnBonusPointsForTeamsTogglesValueChanged(new_value, blue_team_bonus_toggle));
        // FillSettingsData ran before any listener was attached, so filling the fields did not
        // write the same values back. Each toggle gets two listeners: the lambda captures which
        // toggle fired so the shared exclusivity handler can skip it, and the second stores the
        // new state in Settings.
        blue_team_bonus_toggle.onValueChanged.AddListener(OnBlueTeamBonusToggleChanged);

        red_team_bonus_toggle.onValueChanged.AddListener((bool new_value) => OnBonusPointsForTeamsTogglesValueChanged(new_value, red_team_bonus_toggle));
        red_team_bonus_toggle.onValueChanged.AddListener(OnRedTeamBonusToggleChanged);

        // Listening for changes in the bonus points input fields
        blue_team_bonus_amount_input.onValueChanged.AddListener(OnBlueTeamBonusAmountChanged);
        // These handlers run on every keystroke, so Settings changes while the user types, not
        // only when the field loses focus.
        red_team_bonus_amount_input.onValueChanged.AddListener(OnRedTeamBonusAmountChanged);

        // Listening for changes in the max disparity input
        max_team_disparity_input.onValueChanged.AddListener(OnMaxTeamDisparityChanged);

        // Listening for volume sliders
        music_volume_slider.onValueChanged.AddListener(OnMusicVolumeChanged);
        audio_effects_volume_slider.onValueChanged.AddListener(OnAudioEffectsVolumeChanged);

        // Listening for dropdown changes
        language_dropdown.onValueChanged.AddListener(OnDropdownValueChanged);

        // Listening for back button click
        back_button.onClick.AddListener(OnBackButtonClick);

        // Listening for quit button click
        quit_button.onClick.AddListener(Application.Quit);

        // Setting the dropdown value raises onValueChanged only when it differs from the current
        // selection. ChangeLanguage is called below as well, to cover a stored index that already
        // matches.
        language_dropdown.value = Settings.GetLanguageIndex();

        ChangeLanguage();
    }

    private void OnEnable()
    {
        // The handlers are attached only while this window is enabled and removed in OnDisable, so
        // a hidden settings window does not lock or unlock its controls when other windows open or
        // close.
        GlobalEvents.OnAnyWindowOpenedEvent += DisableAllInteractableUIElements;
        GlobalEvents.OnAnyWindowClosedEvent += EnableAllInteractableUIElements;

        // Telling the Tab controller which input fields this window has, in Tab order
        GlobalEvents.FireOnShowingSomethingWithInputFields(new GlobalEvents.InputFieldsList(new List<TMP_InputField> { blue_team_bonus_amount_input, red_team_bonus_amount_input, max_team_disparity_input }));

        // OnEnable runs before Start on the first activation, so the labels are set here too. On
        // later activations Start does not run again, and this call alone rewords the labels from
        // the stored language index.
        ChangeLanguage();
    }

    private void OnDisable()
    {
        GlobalEvents.OnAnyWindowOpenedEvent -= DisableAllInteractableUIElements;
        GlobalEvents.OnAnyWindowClosedEvent -= EnableAllInteractableUIElements;

    }

    private void OnBackButtonClick()
    {
        AudioManager.PlaySomething(AudioManager.sounds_SO.click_sound);

        if (AreAllValuesFine())
        {
            player_Data_inpu_UI_go.SetActive(true);
            gameObject.SetActive(false);
        }
        else
        {
            // Firing the opened event first runs DisableAllInteractableUIElements here, so the
            // controls stay locked until OnAnyWindowClosedEvent fires. The warning is created as a
            // child of this window's transform.
            GlobalEvents.FireOnAnyWindowOpenedEvent();
            Instantiate(warning_window_go, transform);
        }
        
    }

    /// <summary>
    /// Makes the bonus toggles mutually exclusive. Turning blue on sets red's isOn to false, which
    /// raises red's own listeners, so OnRedTeamBonusToggleChanged stores false in Settings. Turning
    /// a toggle off does nothing here, so both toggles may be off at once.
    /// </summary>
    private void OnBonusPointsForTeamsTogglesValueChanged(bool new_value, Toggle toggle)
    {
        // Turning off every other toggle when any gets turned on
        if(new_value)
        {
            foreach(Toggle another_toggle in list_of_toggles)
            {
                if (another_toggle != toggle)
                {
                    another_toggle.isOn = false;
                }
            }
        }
    }

    private void OnBlueTeamBonusToggleChanged(bool isOn)
    {
        Settings.SetShouldGiveBonusPointsForBlue(isOn);
    }

    private void OnRedTeamBonusToggleChanged(bool isOn)
    {
        Settings.SetShouldGiveBonusPointsForRed(isOn);
    }

    /// <summary>
    /// Empty text stores 0 rather than keeping the old value, which matches AreAllValuesFine
    /// accepting an empty field. Text that fails int.TryParse, such as "12a" or a lone "-", leaves
    /// the last parsed number in Settings. A negative number such as "-5" parses and is stored, and
    /// is refused only by AreAllValuesFine when leaving the window.
    /// </summary>
    private void OnBlueTeamBonusAmountChanged(string value)
    {
        if(blue_team_bonus_amount_input.text == "")
        {
            Settings.SetBonusPointsForBlue(0);
            return;
        }

        if (int.TryParse(value, out int parsedValue))
        {
            Settings.SetBonusPointsForBlue(parsedValue);
        }
        
    }
    /// <summary>
    /// Follows the same rules as the blue handler, writing to the red bonus amount.
    /// </summary>
    private void OnRedTeamBonusAmountChanged(string value)
    {
        if (red_team_bonus_amount_input.text == "")
        {
            Settings.SetBonusPointsForRed(0);
            return;
        }

        if (int.TryParse(value, out int parsedValue))
        {
            Settings.SetBonusPointsForRed(parsedValue);
        }
    }

    /// <summary>
    /// Follows the same rules, empty means 0 and a failed parse keeps the last value, for the
    /// maximum team disparity.
    /// </summary>
    private void OnMaxTeamDisparityChanged(string value)
    {
        if (max_team_disparity_input.text == "")
        {
            Settings.SetMaxTeamDisparity(0);
            return;
        }

        if (int.TryParse(value, out int parsedValue))
        {
            Settings.SetMaxTeamDisparity(parsedValue);
        }
    }

    /// <summary>
    /// Music volume goes both to Settings and straight to AudioManager, so the change is heard
    /// while dragging. Effects volume below is only stored in Settings.
    /// </summary>
    private void OnMusicVolumeChanged(float value)
    {
        Settings.SetMusicVolume(value);
        AudioManager.SetMusicVolume(value);
    }

    private void OnAudioEffectsVolumeChanged(float value)
    {
        Settings.SetAudioEffectsVolume(value);
    }

    /// <summary>
    /// The dropdown index doubles as the language index. The selected option's text is copied to a
    /// separate label before the other labels are reworded.
    /// </summary>
    private void OnDropdownValueChanged(int index)
    {

        // Get the text of the selected option
        string selected_option_text = language_dropdown.options[index].text;

        // Display the selected option text in the additional TextMeshProUGUI element
        selected_language_option_text.text = selected_option_text;

        Settings.SetLanguageIndex(index);

        ChangeLanguage();
    }

    /// <summary>
    /// Returns false at the first field that is non-empty and either fails int.TryParse or is
    /// negative. An empty field counts as fine, in line with the handlers storing 0 for it. For
    /// example, "abc" or "-3" in the disparity field fails, while "" and "7" pass. A field holding
    /// only spaces fails the parse.
    /// </summary>
    bool AreAllValuesFine()
    {
        // Checking the max team skill difference
        if (max_team_disparity_input.text != "")
        {
            if (!int.TryParse(max_team_disparity_input.text, out int max_disparity) || max_disparity < 0)
            {
                return false;
            }
        }

        // Checkking the blue team data input
        if (blue_team_bonus_amount_input.text != "")
        {
            if (!int.TryParse(blue_team_bonus_amount_input.text, out int blue_team_amount) || blue_team_amount < 0)
            {
                return false;
            }
        }

        // Checkking the red team data input
        if (red_team_bonus_amount_input.text != "")
        {
            if (!int.TryParse(red_team_bonus_amount_input.text, out int red_team_amount) || red_team_amount < 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Keep this list in step with EnableAllInteractableUIElements. A control added to only one of
    /// them would stay locked, or stay usable, after a warning window.
    /// </summary>
    private void DisableAllInteractableUIElements(object sender, System.EventArgs e)
    {
        blue_team_bonus_toggle.interactable = false;
        red_team_bonus_toggle.interactable = false;

        blue_team_bonus_amount_input.interactable = false;
        red_team_bonus_amount_input.interactable = false;

        max_team_disparity_input.interactable = false;

        music_volume_slider.interactable = false;
        audio_effects_volume_slider.interactable = false;

        language_dropdown.interactable = false;

        back_button.interactable = false;
    }

    public void EnableAllInteractableUIElements(object sender, System.EventArgs e)
    {
        blue_team_bonus_toggle.interactable = true;
        red_team_bonus_toggle.interactable = true;

        blue_team_bonus_amount_input.interactable = true;
        red_team_bonus_amount_input.interactable = true;

        max_team_disparity_input.interactable = true;

        music_volume_slider.interactable = true;
        audio_effects_volume_slider.interactable = true;

        language_dropdown.interactable = true;

        back_button.interactable = true;
    }

    /// <summary>
    /// A stored amount of 0 shows as the text "0" rather than an empty field. The toggles and the
    /// language dropdown are set elsewhere in Start, not here.
    /// </summary>
    private void FillSettingsData()
    {
        // Setting the values read from Settings class
        music_volume_slider.value = Settings.GetMusicVolume();
        audio_effects_volume_slider.value = Settings.GetAudioEffectsVolume();

        blue_team_bonus_amount_input.text = Settings.GetBonusPointsForBlue().ToString();
        red_team_bonus_amount_input.text = Settings.GetBonusPointsForRed().ToString();

        max_team_disparity_input.text = Settings.GetMaxTeamDisparity().ToString();
    }

    private void ChangeLanguage()
    {
        // The language data is looked up by the stored index, not read from the dropdown, so
        // callers must update Settings first, as OnDropdownValueChanged does.
        Language_SO language = GlobalLanguagesHolder.GetLanguageListSO(Settings.GetLanguageIndex());

        // Changing the text in the texts
        bonus_for_blue_tmp.text = language.bonus_points_for_blue;
        bonus_for_red_tmp.text = language.bonus_points_for_red;
        max_team_disparity_tmp.text = language.max_team_disparity;

        language_tmp.text = language.language;

        music_volume_tmp.text = language.music_volume;
        audio_effects_volume_tmp.text = language.audio_effects_volume;

        // Set text size
        bonus_for_blue_tmp.fontSize = language.settings_font_size;
        bonus_for_red_tmp.fontSize = language.settings_font_size;
        max_team_disparity_tmp.fontSize = language.settings_font_size;

        language_tmp.fontSize = language.settings_font_size;

        music_volume_tmp.fontSize = language.settings_font_size;
        audio_effects_volume_tmp.fontSize = language.settings_font_size;

        // GetComponentInChildren searches the button itself first and then its children, and
        // returns the first TextMeshProUGUI it finds.
        back_button.GetComponentInChildren<TextMeshProUGUI>().text = language.button_back;

        back_button.GetComponentInChildren<TextMeshProUGUI>().fontSize = language.settings_font_size;
    }
}
