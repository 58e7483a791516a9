/*
 * On Start, sets the Image sprite to the first entry for the system language, or else the first
 * English entry. The image is then resized to the sprite's native size.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LocalizedImage
{
    public SystemLanguage language;
    public Sprite sprite;
}

public class SpriteInternationalizerScript : MonoBehaviour
{
    public List<LocalizedImage> localizations = new List<LocalizedImage>();

    void Start()
    {
        Sprite finalLocalizedObject = null;
        // When matches exist, ElementAt(0) takes the first one. Without any English entry the
        // fallback throws, because ElementAt runs on an empty sequence.
        if(localizations.Where(sp => sp.language == Application.systemLanguage).Count() > 0)
        {
            finalLocalizedObject = localizations.Where(
                sp => sp.language == Application.systemLanguage).ElementAt(0).sprite;
        }
        else
        {
            //если название языка задано неправильно - по умолчанию, английские спрайты
            finalLocalizedObject = localizations.Where(
                sp => sp.language == SystemLanguage.English).ElementAt(0).sprite;
        }
           

        this.gameObject.GetComponent<Image>().sprite = finalLocalizedObject;
        this.gameObject.GetComponent<Image>().SetNativeSize();
    }

    void Update()
    {
        
    }
}
