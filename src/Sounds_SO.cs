/*
 * A ScriptableObject holding the UI click clip that AudioManager hands out.
 */
using UnityEngine;

public class Sounds_SO : ScriptableObject
{
    [Header("UI sounds")]
    public AudioClip click_sound;
}
