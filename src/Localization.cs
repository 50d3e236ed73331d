/*
 * Static shortcuts to the I2 Localization manager: one looks up a translation by term id, the
 * other reads the current language.
 */
using UnityEngine;
using I2.Loc;

public class Localization
{
    public Localization()
    {

    }

    public static string Get(string id)
    {
        return LocalizationManager.GetTranslation(id);
    }

    public static string CurrentLanguage
    {
        get        {return LocalizationManager.CurrentLanguage;}
    }
}
