using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the game's strings from Resources/locale: one "key;text" line per entry, where a number
/// key is its index in locale and any further ';' column is another language.
/// </summary>
public class localeLoader : MonoBehaviour
{
    public string fileName = "locale";
    public string[] locale = new string[0];

    private Dictionary<string, string[]> strings = new Dictionary<string, string[]>();

    void Awake()
    {
        foreach (string line in Resources.Load<TextAsset>(fileName).text.Split('\n'))
        {
            string[] columns = line.TrimEnd('\r').Split(';');
            if (columns.Length < 2)
                continue;

            strings[columns[0]] = columns;
            int index;
            if (int.TryParse(columns[0], out index))
            {
                if (index >= locale.Length)
                    System.Array.Resize(ref locale, index + 1);
                locale[index] = columns[1];
            }
        }
    }

    /// <summary>
    /// A name without an entry comes back as it is.
    /// </summary>
    public string getLocalizatedString(string name, int language)
    {
        string[] columns;
        return strings.TryGetValue(name, out columns) && language + 1 < columns.Length ? columns[language + 1] : name;
    }
}
