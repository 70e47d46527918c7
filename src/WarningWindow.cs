using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The warning popup that Settings_UI opens; its button closes it and unlocks the windows below.
/// </summary>
public class WarningWindow : MonoBehaviour
{
    private void Start()
    {
        // Listening for the button click
        GetComponentInChildren<Button>().onClick.AddListener(OnButtonClick);
    }

    private void OnButtonClick()
    {
        AudioManager.PlaySomething(AudioManager.sounds_SO.click_sound);

        // Fired before destroying, so the controls below are unlocked as the window goes
        GlobalEvents.FireOnAnyWindowClosedEvent();
        Destroy(gameObject);
    }
}
