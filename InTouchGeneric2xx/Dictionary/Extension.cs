/*
 * Extension methods on string that map text through the DictRess singleton for the current
 * PTLanguage.LanguageID. Translate tries the exact key and then the trimmed key, keeping the
 * caller's surrounding whitespace in the second case. Except for the "d_one" build, it also
 * rewrites "D1" in the result. ReverseTranslater goes the other way, from a current-language value
 * back to the value at index 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaltatia.CulturalKit;
using InTouch_Generic_2.x.x;

namespace Dictionary
{
    public static class Extension
    {
        public static String Translate(this String translate)
        {
            try
            {
                // Removing the trimmed core leaves only the edge whitespace. For "  Ok",
                // TrimStart() is "Ok", so prependchars is "  ". An empty or all-whitespace input
                // trims to "", and Replace with an empty oldValue throws ArgumentException, which
                // the catch turns into returning the input unchanged.
                var prependchars = translate.Replace(translate.TrimStart(), String.Empty);
                var appendchars = translate.Replace(translate.TrimEnd(), String.Empty);
                if (DictRess.GetSingleton().List.ContainsKey(translate))
                {
                    translate.IndexOf("Update in progress. (Can take up to 5 minutes)");
                    if (Const.VersionType == "d_one")
                        return DictRess.GetSingleton().List[translate].Values[PTLanguage.LanguageID];
                    else
                        return DictRess.GetSingleton().List[translate].Values[PTLanguage.LanguageID].Replace("D1", "in.touch");
                }
                else if (DictRess.GetSingleton().List.ContainsKey(translate.Trim()))
                {
                    translate.IndexOf("Update in progress. (Can take up to 5 minutes)");
                    if (Const.VersionType == "d_one")
                        return prependchars +
                            DictRess.GetSingleton().List[translate.Trim()].Values[PTLanguage.LanguageID] + appendchars;
                    else
                        return (prependchars +
                            DictRess.GetSingleton().List[translate.Trim()].Values[PTLanguage.LanguageID] + appendchars).Replace("D1", "in.touch");
                }
                else
                    return translate;
            }
            catch (Exception)
            {
                return translate;
            }
        }

        public static String ReverseTranslater(this String translate)
        {
            // Linear scan over all entries that takes the first whose current-language value
            // equals the input exactly. There is no trimming and no try, so exceptions from
            // indexing Values reach the caller.
            DictRess.MultiLanguage ML = DictRess.GetSingleton().List.Values.ToList().Find(r => r.Values[PTLanguage.LanguageID] == translate);
            if (ML != null)
            {
                return ML.Values[0];
            }
            else
            {
                return translate;
            }
        }

        public static List<string> MissingTranslationKey = new List<string>();
    }
}
