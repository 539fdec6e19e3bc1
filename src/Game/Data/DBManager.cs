/*
 * Loads the JSON data file from Resources into GameDataUtils, picks a language code from the
 * system language when none is saved, then selects that language's text table. The order matters:
 * the language tables come from the data file, and the lookup needs the saved code.
 */
using System.Text.Json.Nodes;
using UnityEngine;

//读取数据文件和语言表
public class DBManager
{
    public void LoadGameData()
    {
        GameDataUtils.Apply(JsonNode.Parse(Resources.Load<TextAsset>("Data/GameData").text).AsObject());
        // An empty saved code counts as unset, so a code saved earlier is never replaced here.
        if (PlayerPrefs.GetString("mLanguage", "") == "") ChooseLanguageFirst(Application.systemLanguage);
        LoadlanguageInfor();
    }

    //stores the language code under PlayerPrefs "mLanguage"
    public void ChooseLanguageFirst(SystemLanguage language)
    {
        string code;
        switch (language)
        {
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese:
                code = "CN";
                break;
            case SystemLanguage.French:
                code = "FR";
                break;
            case SystemLanguage.Japanese:
                code = "JP";
                break;
            case SystemLanguage.German:
                code = "DE";
                break;
            case SystemLanguage.Korean:
                code = "KR";
                break;
            case SystemLanguage.Dutch:
                code = "NED";
                break;
            case SystemLanguage.Arabic:
                code = "AR";
                break;
            case SystemLanguage.Russian:
                code = "RU";
                break;
            default:
                code = "EN";
                break;
        }
        PlayerPrefs.SetString("mLanguage", code);
    }

    public void LoadlanguageInfor()
    {
        // The saved code must be a key of the data file's language table, or this lookup throws.
        GameDataUtils._languageInfor = GameDataUtils._languages[PlayerPrefs.GetString("mLanguage")];
    }
}
