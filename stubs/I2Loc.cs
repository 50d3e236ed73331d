// Stand-in for I2 Localization: terms read from the translations table under Resources, one column per language.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static List<string> _languages;
        private static Dictionary<string, string[]> _terms;
        private static string _currentLanguage;

        /// <summary>
        /// Starts at the device's language when the table holds it, else at the first language.
        /// </summary>
        public static string CurrentLanguage
        {
            get
            {
                Load();
                return _currentLanguage;
            }
            set { _currentLanguage = value; }
        }

        /// <summary>
        /// Null for a term the table lacks or leaves empty in the current language.
        /// </summary>
        public static string GetTranslation(string term)
        {
            Load();
            var column = _languages.IndexOf(_currentLanguage);
            string[] row;
            return column >= 0 && _terms.TryGetValue(term, out row) && column < row.Length && row[column] != string.Empty
                ? row[column]
                : null;
        }

        private static void Load()
        {
            if (_terms != null) return;
            var lines = ReadCsv(((TextAsset)Resources.Load("I2Languages")).text);
            _languages = lines[0].Skip(1).ToList();
            _terms = lines.Skip(1).Where(l => l.Length > 1).ToDictionary(l => l[0], l => l.Skip(1).ToArray());
            var device = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            var deviceLanguage = new CultureInfo(device).EnglishName;
            _currentLanguage = _currentLanguage ?? (_languages.Contains(deviceLanguage) ? deviceLanguage : _languages[0]);
        }

        /// <summary>
        /// Comma-separated rows; a field in double quotes may hold commas, and "" stands for a quote.
        /// </summary>
        private static List<string[]> ReadCsv(string text)
        {
            var rows = new List<string[]>();
            foreach (var line in text.Replace("\r", string.Empty).Split('\n'))
            {
                var fields = new List<string>();
                var field = new System.Text.StringBuilder();
                var quoted = false;
                for (var i = 0; i < line.Length; i++)
                {
                    var c = line[i];
                    if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"') field.Append(line[++i]);
                    else if (c == '"') quoted = !quoted;
                    else if (c == ',' && !quoted)
                    {
                        fields.Add(field.ToString());
                        field.Clear();
                    }
                    else field.Append(c);
                }
                fields.Add(field.ToString());
                rows.Add(fields.ToArray());
            }
            return rows;
        }
    }

    /// <summary>
    /// Shows a term's translation in the TextMeshPro on its object.
    /// </summary>
    public class Localize : MonoBehaviour
    {
        public string Term;

        public void SetTerm(string term)
        {
            Term = term;
            GetComponent<TextMeshPro>().text = LocalizationManager.GetTranslation(term);
        }
    }
}
