// Stand-in for I2 Localization: the current language and its terms, read from I2Languages.tsv, which ships
// with the game (a header line "Term<TAB>language...", then a line a term).
using System;
using System.IO;
using System.Linq;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static string _currentLanguage = "English";

        // Raised when the language is set, for the GUI to rebuild.
        public static event Action OnLocalizeEvent;

        public static string CurrentLanguage
        {
            get { return _currentLanguage; }
            set
            {
                _currentLanguage = value;
                if (OnLocalizeEvent == null) return;
                foreach (Action handler in OnLocalizeEvent.GetInvocationList())
                    if (!(handler.Target is UnityEngine.Object target) || target != null) handler();
            }
        }
    }

    public static class ScriptLocalization
    {
        private static string[][] _terms;

        // The term's text in the current language (English where that is empty); an unknown term is returned as it is.
        public static string Get(string term)
        {
            if (_terms == null)
                _terms = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "I2Languages.tsv")).Select(l => l.Split('\t')).ToArray();
            int column = Array.IndexOf(_terms[0], LocalizationManager.CurrentLanguage);
            var row = _terms.Skip(1).FirstOrDefault(r => r[0] == term);
            if (row == null) return term;
            return column > 0 && column < row.Length && row[column] != "" ? row[column] : row[1];
        }
    }
}
