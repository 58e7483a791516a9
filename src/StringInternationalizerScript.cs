/*
 * getString returns the value of the first entry for the system language, or else the first
 * English entry. ShareControl uses the result as its share text pattern.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LocalizedString
{
    public SystemLanguage language;
    public string value;
}

public class StringInternationalizerScript : MonoBehaviour
{
    public List<LocalizedString> localizations = new List<LocalizedString>();
    
    public string getString()
    {
        // ElementAt(0) on the English fallback throws when the list has no English entry.
        if(localizations.Where(sp => sp.language == Application.systemLanguage).Count() > 0)
        {
            return localizations.Where(sp => sp.language == Application.systemLanguage).ElementAt(0).value;
        }
        else
        {
            return localizations.Where(sp => sp.language == SystemLanguage.English).ElementAt(0).value;
        }
    }
}
