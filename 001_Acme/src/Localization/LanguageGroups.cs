using System;
using Acme.Localization.Enums;
using UnityEngine;

namespace Acme.Localization
{
    /// <summary>
    /// Languages that stand in for each other: a missing language falls back to the first available one
    /// of its group, then to the first available one at all.
    /// </summary>
    public class LanguageGroups
    {
        private readonly Language[][] _groups =
        {
            new[] { Language.English, Language.German },
            new[] { Language.Russian, Language.Ukrainian, Language.Belarusian },
            new[] { Language.Spanish, Language.Portuguese, Language.Italian, Language.French }
        };

        public static Language Convert(SystemLanguage language)
        {
            Language result;
            return Enum.TryParse(language.ToString(), out result) ? result : Language.English;
        }

        public Language FindSubstitution(Language[] available, Language wanted)
        {
            if (Array.IndexOf(available, wanted) >= 0)
            {
                return wanted;
            }

            foreach (var group in _groups)
            {
                if (Array.IndexOf(group, wanted) < 0)
                {
                    continue;
                }

                foreach (var language in group)
                {
                    if (Array.IndexOf(available, language) >= 0)
                    {
                        return language;
                    }
                }
            }

            return available[0];
        }
    }
}
