using UnityEngine;

public static class GlobalLanguagesHolder
{
    // Language files in the order of the language dropdown
    private static readonly string[] language_names = { "English", "Polish" };

    private static Language_SO[] languages = new Language_SO[language_names.Length];

    /// <summary>
    /// Each language is read from its file once, on first use; index 1 is Settings' default.
    /// </summary>
    public static Language_SO GetLanguageListSO(int index)
    {
        if (languages[index] == null)
        {
            // Filling a new language object from its file
            languages[index] = ScriptableObject.CreateInstance<Language_SO>();
            JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Languages/" + language_names[index]).text, languages[index]);
        }

        return languages[index];
    }
}
