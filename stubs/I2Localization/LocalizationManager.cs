// Stand-in for I2 Localization's LocalizationManager: the languages of the game's language source and the current language, kept in memory.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        /// <summary>The language source's languages, the first being the one the game starts in: English (SettingHandler's default), and Arabic, which the game shapes with ArabicSupport.</summary>
        static readonly List<string> languages = new List<string> { "English", "Arabic" };
        static string currentLanguage = languages[0];

        static LocalizationManager()
        {
            Host.StaticResets += () => currentLanguage = languages[0];
        }

        /// <summary>A copy of the source's languages; none is disabled here.</summary>
        public static List<string> GetAllLanguages(bool SkipDisabled = true)
        {
            return new List<string>(languages);
        }

        /// <summary>
        /// The term's text in the current language. The language source asset holding the texts is
        /// not part of the scripts, so no translation is loaded and a term reads as its own name.
        /// </summary>
        public static string GetTranslation(string Term)
        {
            return Term;
        }

        /// <summary>The same lookup as GetTranslation.</summary>
        public static string GetTermTranslation(string Term)
        {
            return GetTranslation(Term);
        }

        /// <summary>Setting a language that the source does not hold changes nothing.</summary>
        public static string CurrentLanguage
        {
            get { return currentLanguage; }
            set
            {
                if (languages.Contains(value))
                {
                    currentLanguage = value;
                }
            }
        }
    }
}
