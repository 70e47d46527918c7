// The engine's part: builds the scene as Unity loads it, turns typed gestures into clicks, typing and key
// presses, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the settings screen's objects by hand and drives them as input would: Load wires the
/// fields that Settings_UI and AudioManager expect, Perform maps one text gesture onto a control,
/// and Describe walks the active objects.
/// </summary>
public class Scene
{
    /// <summary>
    /// The same control path that both Tab actions in UserInputControll are bound to, so Host.Press
    /// reaches them.
    /// </summary>
    private const string TAB = "<Keyboard>/tab";

    /// <summary>
    /// Top-level objects in creation order; Find searches them and Describe prints them in this
    /// order, and the warning window prefab is not among them.
    /// </summary>
    public List<GameObject> roots = new List<GameObject>();

    public static Scene Load()
    {
        Scene scene = new Scene();
        // Roots start inactive, so no Awake, OnEnable or Start reaches a component until its root
        // is activated at the end of Load, after every serialized field is set.
        GameObject settings_object = scene.AddRoot("SettingsUI");
        Settings_UI settings_ui = settings_object.AddComponent<Settings_UI>();

        // One child per serialized control, named after its field; buttons get a label child
        foreach (FieldInfo field in typeof(Settings_UI).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(field => field.IsDefined(typeof(SerializeField)) && field.FieldType != typeof(GameObject)))
        {
            GameObject control = AddChild(field.Name, settings_object);
            // Each control gets a component of the field's declared type, so a Slider field named
            // music_volume_slider becomes a child of that name holding a Slider, which Find
            // reaches by the field name.
            field.SetValue(settings_ui, control.AddComponent(field.FieldType));
            if (field.FieldType == typeof(Button))
            {
                // Only the quit button's label gets text here; the other labels start empty.
                AddChild("label", control).AddComponent<TextMeshProUGUI>().text = field.Name == "quit_button" ? "Quit" : "";
            }
        }
        // Index 0 is English and 1 is Polish, as in GlobalLanguagesHolder's list; Describe prints
        // options[value].text.
        scene.Find<TMP_Dropdown>("language_dropdown").options.AddRange(new[] { new TMP_Dropdown.OptionData("English"), new TMP_Dropdown.OptionData("Polski") });
        // This root stays inactive after Load.
        SetField(settings_ui, "player_Data_inpu_UI_go", scene.AddRoot("PlayerDataInputUI"));

        // The warning window prefab, inactive and out of the scene
        GameObject warning_window = new GameObject("warning_window");
        // Kept out of roots, so Find and Describe reach only a copy placed under a root; the
        // stub's Instantiate activates that copy, and its Start hooks the copied button.
        warning_window.SetActive(false);
        warning_window.AddComponent<WarningWindow>();
        GameObject ok_button = AddChild("ok_button", warning_window);
        ok_button.AddComponent<Button>();
        AddChild("label", ok_button).AddComponent<TextMeshProUGUI>().text = "OK";
        SetField(settings_ui, "warning_window_go", warning_window);

        // The audio manager with a blank click sound
        GameObject audio_object = scene.AddRoot("AudioManager");
        AudioManager audio_manager = audio_object.AddComponent<AudioManager>();
        Sounds_SO sounds = ScriptableObject.CreateInstance<Sounds_SO>();
        // The stub keeps only the name, which shows in the printed line, e.g. "effects_source
        // plays click at volume 0.3".
        sounds.click_sound = AudioClip.Create("click", 4410, 1, 44100, false);
        SetField(audio_manager, "sounds", sounds);
        // The child names matter: tests look up music_source, and the effects source prints its
        // own name when it plays.
        SetField(audio_manager, "music_audio_source", AddChild("music_source", audio_object).AddComponent<AudioSource>());
        SetField(audio_manager, "effects_audio_source", AddChild("effects_source", audio_object).AddComponent<AudioSource>());

        // The Tab controller, told of each number field's selection by the scene's listeners
        GameObject tab_object = scene.AddRoot("TabPressingController");
        TabPressingController tab_controller = tab_object.AddComponent<TabPressingController>();
        foreach (string name in new[] { "blue_team_bonus_amount_input", "red_team_bonus_amount_input", "max_team_disparity_input" })
        {
            TMP_InputField field = scene.Find<TMP_InputField>(name);
            // field is declared inside the loop body, so each listener captures its own field;
            // selecting one, as Perform's click does, hands exactly that field to the controller.
            field.onSelect.AddListener(text => tab_controller.SetCurrentInputField(field));
        }

        // Activating the managers before the screen that uses them
        audio_object.SetActive(true);
        tab_object.SetActive(true);
        // Activating SettingsUI sends Awake and OnEnable, then Start, to Settings_UI and its
        // active children in one pass.
        settings_object.SetActive(true);
        return scene;
    }

    private GameObject AddRoot(string name)
    {
        GameObject root = new GameObject(name);
        // Inactive from the start so that adding children and components sends no messages.
        root.SetActive(false);
        roots.Add(root);
        return root;
    }

    private static GameObject AddChild(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        // New children are active themselves, so they wake together with their root.
        child.transform.SetParent(parent.transform);
        return child;
    }

    // Private serialized fields are set as Unity's loader sets them
    private static void SetField(object target, string name, object value)
    {
        // A name not declared as a private instance field on the target's own type gives null
        // here, and SetValue then throws NullReferenceException.
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    public GameObject Find(string name)
    {
        // Depth-first through each root in order, inactive objects included; the first match wins,
        // and null for a missing name makes Find<T> throw NullReferenceException.
        return roots.Select(root => Find(root.transform, name)).FirstOrDefault(found => found != null);
    }

    public T Find<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    private static GameObject Find(Transform transform, string name)
    {
        // The object itself is checked before its children, and the loop stops at the first hit.
        GameObject found = transform.gameObject.name == name ? transform.gameObject : null;
        for (int i = 0; found == null && i < transform.childCount; i++)
        {
            found = Find(transform.GetChild(i), name);
        }
        return found;
    }

    // One gesture: click NAME, type NAME TEXT, slide NAME VALUE, pick NAME INDEX, tab, hold SECONDS
    public void Perform(string gesture)
    {
        // A limit of 3 keeps spaces in the text: "type max_team_disparity_input 1 2" gives "1 2".
        // A gesture with no name makes words[1] throw, which Program reports as not understood.
        string[] words = gesture.Split(' ', 3);
        if (words[0] == "tab" || words[0] == "hold")
        {
            Host.Press(TAB);
            // A tab advances no time, so only the press action performs and the hold is canceled
            // on release; "hold 0.5" runs 50 frames of 0.01 s before the release.
            Host.Advance(words[0] == "hold" ? float.Parse(words[1], CultureInfo.InvariantCulture) : 0f);
            Host.Release(TAB);
            return;
        }

        // The event system reaches only active controls that are not locked
        GameObject target = Find(words[1]);
        Selectable control = target?.GetComponent<Selectable>();
        // Refusals print and return rather than throw; activeInHierarchy also refuses a control
        // under an inactive parent.
        if (control == null || !target.activeInHierarchy || !control.interactable)
        {
            Console.WriteLine($"refused: {words[1]} is not an active, unlocked control");
            return;
        }
        // Each case pairs a verb with the control type it fits; a mismatch such as slide on a
        // Button reaches default, whose FormatException Program catches.
        switch (words[0], control)
        {
            case ("click", Button button):
                button.onClick.Invoke();
                break;
            case ("click", Toggle toggle):
                // Goes through the isOn setter, so onValueChanged listeners run as on a real
                // click.
                toggle.isOn = !toggle.isOn;
                break;
            case ("click", TMP_InputField field):
                // Select also raises onSelect, which reaches the Tab controller listener wired in
                // Load.
                field.Select();
                break;
            case ("type", TMP_InputField field):
                field.text = words.Length > 2 ? words[2] : "";
                break;
            case ("slide", Slider slider):
                // Invariant culture keeps "0.5" a decimal under any locale; the Slider stub clamps
                // the value to 0..1.
                slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                break;
            case ("pick", TMP_Dropdown dropdown):
                dropdown.value = int.Parse(words[2]);
                break;
            default:
                throw new FormatException($"no {words[0]} on {words[1]}");
        }
    }

    // Every active object with the state of its controls, then Settings' values
    public string Describe()
    {
        StringBuilder screen = new StringBuilder();
        roots.ForEach(root => Describe(root.transform, "", screen));
        // Printed after the tree, so a gesture's effect on stored values shows even where no
        // control displays it.
        screen.AppendLine($"Settings: blue bonus {Settings.GetShouldGiveBonusPointsForBlue()} {Settings.GetBonusPointsForBlue()}, red bonus {Settings.GetShouldGiveBonusPointsForRed()} {Settings.GetBonusPointsForRed()}, max disparity {Settings.GetMaxTeamDisparity()}, music {Settings.GetMusicVolume()}, effects {Settings.GetAudioEffectsVolume()}, language {Settings.GetLanguageIndex()}");
        return screen.ToString();
    }

    private static void Describe(Transform transform, string indent, StringBuilder screen)
    {
        GameObject game_object = transform.gameObject;
        // activeSelf is enough because children are reached only through this recursion, so an
        // inactive object hides its whole subtree.
        if (!game_object.activeSelf)
        {
            return;
        }
        Selectable control = game_object.GetComponent<Selectable>();
        // Selectable comes first, then text, then audio; the cast to object lets ?? chain
        // unrelated types, and the switch picks by runtime type.
        string state = (control ?? (object)game_object.GetComponent<TextMeshProUGUI>() ?? game_object.GetComponent<AudioSource>()) switch
        {
            Toggle toggle => toggle.isOn ? " on" : " off",
            Slider slider => $" {slider.value}",
            TMP_InputField field => $" \"{field.text}\"" + (field.isFocused ? " focused" : ""),
            TMP_Dropdown dropdown => $" {dropdown.options[dropdown.value].text}",
            TextMeshProUGUI text => $" \"{text.text}\" size {text.fontSize}",
            AudioSource source => $" volume {source.volume}",
            _ => "",
        };
        // interactable is null, not false, for objects without a Selectable, so only locked
        // controls get the suffix, e.g. "  music_volume_slider 0.5 locked"; each level indents two
        // more spaces.
        screen.AppendLine(indent + game_object.name + state + (control?.interactable == false ? " locked" : ""));
        for (int i = 0; i < transform.childCount; i++)
        {
            Describe(transform.GetChild(i), indent + "  ", screen);
        }
    }
}
