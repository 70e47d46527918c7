using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [Header("Sounds")]
    [SerializeField] private Sounds_SO sounds;

    [Header("Audio sources")]
    [SerializeField] private AudioSource music_audio_source;
    [SerializeField] private AudioSource effects_audio_source;

    public static Sounds_SO sounds_SO;

    private static AudioSource music_source;
    private static AudioSource effects_source;

    private void Awake()
    {
        // Making the sounds and sources reachable from anywhere
        sounds_SO = sounds;
        music_source = music_audio_source;
        effects_source = effects_audio_source;

        // Starting the music at the volume saved in Settings
        music_source.volume = Settings.GetMusicVolume();
    }

    /// <summary>
    /// Plays the clip once on the effects source, at the effects volume saved in Settings.
    /// </summary>
    public static void PlaySomething(AudioClip clip)
    {
        effects_source.volume = Settings.GetAudioEffectsVolume();
        effects_source.PlayOneShot(clip);
    }

    public static void SetMusicVolume(float value)
    {
        music_source.volume = value;
    }
}
