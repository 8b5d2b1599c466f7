using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts in English and Russian, read from Resources/Localisation.txt: one key a line,
/// then its English and its Russian text, separated by tabs. The first line names the columns.
/// </summary>
public static class Localisation
{
    private static Dictionary<string, string[]> table;
    private static int column = 1;

    public static SystemLanguage CurrentLanguage { get; private set; } = SystemLanguage.English;

    /// <summary>
    /// Russian and Ukrainian systems get the Russian texts, every other language gets English.
    /// </summary>
    public static void LoadLanguage()
    {
        var system = Application.systemLanguage;
        CurrentLanguage = system == SystemLanguage.Russian || system == SystemLanguage.Ukrainian
            ? SystemLanguage.Russian
            : SystemLanguage.English;
        column = CurrentLanguage == SystemLanguage.Russian ? 2 : 1;

        table = new Dictionary<string, string[]>();
        string[] lines = Resources.Load<TextAsset>("Localisation").text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] row = lines[i].TrimEnd('\r').Split('\t');
            if (row.Length > 1)
                table[row[0]] = row;
        }
    }

    /// <summary>
    /// The text for the key in the current language, else in English, else the key itself.
    /// </summary>
    public static string GetString(string key)
    {
        if (table == null)
            LoadLanguage();

        if (!table.TryGetValue(key, out string[] row))
            return key;
        if (row.Length > column && row[column] != "")
            return row[column];
        return row[1] != "" ? row[1] : key;
    }
}
