/*
 * Holds every data table and all game state in static fields, filled by name: Apply looks up the
 * field with each JSON key's name and deserialises the value into that field's type. LoadGame
 * first builds a fresh game from the data file's tables and _newGame, then overlays whatever the
 * save holds, so fields absent from the save keep their new-game values. SaveGame writes only the
 * fields in _savedFields plus a quit time, which LoadGame turns into time away. The data file must
 * be applied before LoadGame, because NewGame reads its tables.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

//游戏数据: the data file's tables (DBManager.LoadGameData), the game state (NewGame, LoadGame, SaveGame)
public static class GameDataUtils
{
    #region data file

    public static List<WorldBallData> _worldBallDatas;
    public static List<WorldPartsData> _worldPartsDatas; //8 parts, then teeth clip point, normal-ball radius
    public static List<DashboardData> _dashboardData;
    public static int dashboardtotalTime;
    public static RandomContent _randomContent;
    public static RandomContentSP _randomContentSP;
    public static List<RandomContentText> _randomContentTextSP;
    public static Accelerate _accelerate;
    public static Dictionary<string, WorldAchievementsData> _worldAchievementsDatas;
    public static TruckAwardData _truckAwardData;
    public static MineGiftData mineGiftData;
    public static List<OptionData> _ShopOptionData;
    public static List<OptionData> _SettingsOptionData;
    public static List<OptionData> _BoostOptionData;
    public static string[] _IapProductIds; //by DoIapPurchase index
    public static string _ReviewUrl;
    public static string _PrivacyUrl;
    public static string _FaceBookUrl;
    /// <summary>
    /// The starting values, applied onto the fields by NewGame before the lists are built.
    /// </summary>
    public static JsonObject _newGame;
    public static Dictionary<string, LanguageInfor> _languages;
    public static LanguageInfor _languageInfor;

    #endregion

    #region game state (saved)

    public static BigInteger _currentMoney;
    public static BigInteger _collectMoney;
    public static float _currentDiamond;
    public static BigInteger _currentExp;
    public static BigInteger _currentLevelMaxExp;
    public static int _currentLevel;
    public static int unitlength;
    public static List<OptionData> _ballOptionData;
    public static List<CurrentBallData> _currentBallDatas;
    public static List<OptionData> _PartsOptionData;
    public static List<CurrentPartData> _currentPartDatas;
    public static CurrentPartData teenthClipPosData;
    public static CurrentPartData NormalBallColliderData;
    /// <summary>
    /// Six slots, one per buff kind in BaseBuff's order; loading a save replaces the whole array.
    /// </summary>
    public static BaseBuff[] _AllBuffsList;
    public static AchievementBuriedPoint _achievementBuriedPoint;
    public static List<AchievementOptionData> _achievementsData;
    public static List<CurrentAchievementsData> _currentAchievementsDatas;
    public static bool IsinGuidance;
    public static bool removeAds;
    public static bool SpecitalBuy;
    public static bool isHasGuidedScore;
    public static int randomFreetime;
    public static int CountTimeToColdDownTime;
    public static long FastCashCD;
    public static long _BatteryCD;
    public static int _BatteryDiamondIndex;
    public static int giftID;
    public static string giftDateTime = string.Empty;
    public static bool hasGoneGift;

    #endregion

    #region session

    public static long timeD_value; //seconds away since the last save
    public static bool isMonryCome;
    public static bool isShowStop;
    public static float LoopCreateBallTime;
    public static float GravityFoce;
    public static float normalBallRadio;

    #endregion

    /// <summary>
    /// Only these fields are written by SaveGame, so any other field returns to its new-game value
    /// on each load; each name must match a field exactly or GetField finds nothing.
    /// </summary>
    static readonly string[] _savedFields =
    {
        "_currentMoney", "_collectMoney", "_currentDiamond", "_currentExp", "_currentLevelMaxExp", "_currentLevel",
        "_ballOptionData", "_currentBallDatas", "_PartsOptionData", "_currentPartDatas", "teenthClipPosData",
        "NormalBallColliderData", "_AllBuffsList", "_achievementBuriedPoint", "_achievementsData",
        "_currentAchievementsDatas", "IsinGuidance", "removeAds", "SpecitalBuy", "isHasGuidedScore", "randomFreetime",
        "CountTimeToColdDownTime", "FastCashCD", "_BatteryCD", "_BatteryDiamondIndex", "giftID", "giftDateTime",
        "hasGoneGift",
    };

    /// <summary>
    /// IncludeFields is needed because the data types use public fields rather than properties.
    /// </summary>
    static readonly JsonSerializerOptions _json = new JsonSerializerOptions
    {
        IncludeFields = true,
        Converters = { new BigIntegerConverter() },
    };

    /// <summary>
    /// Index 0 is a blank (no unit), then K, M, B, T, then a to z; index n stands for 1000^n.
    /// </summary>
    const string Units = " KMBTabcdefghijklmnopqrstuvwxyz";

    //sets each field named by a key of o
    public static void Apply(JsonObject o)
    {
        foreach (KeyValuePair<string, JsonNode> item in o)
        {
            // Keys with no field of that name are skipped, so the data file and a save can hold
            // extra entries.
            FieldInfo field = typeof(GameDataUtils).GetField(item.Key);
            if (field != null)
                field.SetValue(null, item.Value.Deserialize(field.FieldType, _json));
        }
    }

    #region save / load

    static void NewGame()
    {
        Apply(_newGame);
        _ballOptionData = new List<OptionData>();
        _currentBallDatas = new List<CurrentBallData>();
        for (int i = 0; i < _worldBallDatas.Count; i++)
        {
            WorldBallData w = _worldBallDatas[i];
            _currentBallDatas.Add(new CurrentBallData { _indexID = i, CostBase = w.CostBase, WorthBase = w.WorthBase });
            _ballOptionData.Add(new OptionData
            {
                _indexID = i, _mStrID = w.Name, _mlebel = w.Name, _mspriteName = w.Sprite + "_Icon",
                _mlebelBtntext = w.CostBase, _mlebelPrice = w.WorthBase, isLock = true, isNeedGery = true,
            });
        }

        _PartsOptionData = new List<OptionData>();
        _currentPartDatas = new List<CurrentPartData>();
        // The last two table rows are not upgradable parts: a table of 10 rows gives parts 0 to 7,
        // with row 8 as the teeth clip point and row 9 as the normal-ball radius.
        int parts = _worldPartsDatas.Count - 2;
        for (int i = 0; i < parts; i++)
        {
            WorldPartsData w = _worldPartsDatas[i];
            _currentPartDatas.Add(new CurrentPartData
                { _StrID = w._StrID, CostBase = w.CostBase, _mPartData = w.PartData, _mlebelData = w.LabelData });
            _PartsOptionData.Add(new OptionData
            {
                _indexID = i, _mStrID = w._StrID, _mlebel = w._StrID, _munitStr = w.Unit, _mspriteName = w.Sprite,
                _mlebelBtntext = w.CostBase, _mPartData = w.PartData, _mlebelData = w.LabelData, IsUpgrades = true,
            });
        }
        teenthClipPosData = new CurrentPartData { _StrID = _worldPartsDatas[parts]._StrID, _mPartData = _worldPartsDatas[parts].PartData };
        NormalBallColliderData = new CurrentPartData { _StrID = _worldPartsDatas[parts + 1]._StrID, _mPartData = _worldPartsDatas[parts + 1].PartData };

        _AllBuffsList = new BaseBuff[6];
        _achievementBuriedPoint = new AchievementBuriedPoint();
        _achievementsData = new List<AchievementOptionData>();
        _currentAchievementsDatas = new List<CurrentAchievementsData>();
        foreach (KeyValuePair<string, WorldAchievementsData> item in _worldAchievementsDatas)
        {
            _achievementsData.Add(new AchievementOptionData { _StrID = item.Key });
            _currentAchievementsDatas.Add(new CurrentAchievementsData { _StrID = item.Key, _targetNum = item.Value.TargetNum[0] });
        }

        timeD_value = 0;
        isMonryCome = false;
        isShowStop = false;
        SetMachine();
    }

    //values that follow from the parts
    static void SetMachine()
    {
        // Index 0 and 7 are the first and eighth parts; with fewer than 8 parts this throws.
        LoopCreateBallTime = _currentPartDatas[0]._mPartData;
        GravityFoce = _currentPartDatas[7]._mPartData;
        normalBallRadio = NormalBallColliderData._mPartData;
        // E.g. a max exp of 2,500,000 gives unitlength 2 (M).
        unitlength = getBigIntegerIndex(_currentLevelMaxExp);
    }

    //false (and a new game) when there is no save
    public static bool LoadGame()
    {
        // NewGame runs even when a save exists, so every field has a value before the save
        // overlays it.
        NewGame();
        string save = PlayerPrefs.GetString("GameSave", "");
        if (string.IsNullOrEmpty(save))
            return false;
        JsonObject o = JsonNode.Parse(save).AsObject();
        Apply(o);
        // Run again because the loaded parts and max exp replace the new-game ones.
        SetMachine();
        // Time away in whole seconds, clamped at 0 so a clock set back never gives a negative
        // value.
        timeD_value = Math.Max(0L, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - (long)o["quitTime"]);
        return true;
    }

    public static void SaveGame()
    {
        JsonObject o = new JsonObject();
        foreach (string name in _savedFields)
        {
            FieldInfo field = typeof(GameDataUtils).GetField(name);
            // Each value is serialised with its declared field type and the same options Apply
            // reads with, so a save round-trips through Apply.
            o[name] = JsonSerializer.SerializeToNode(field.GetValue(null), field.FieldType, _json);
        }
        o["quitTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        PlayerPrefs.SetString("GameSave", o.ToJsonString());
        PlayerPrefs.Save();
    }

    #endregion

    #region helpers

    public static string GetUnitLanguageStr(string key)
    {
        string text;
        if (_languageInfor.Texts.TryGetValue(key, out text))
            return text;
        // E.g. a missing "Close" shows as "Close".
        return key;
    }

    //a * b / 1000 (factors are kept x1000)
    public static BigInteger MultiplyBigInteger(BigInteger a, BigInteger b)
    {
        // E.g. a cost of 200 with a factor of 1150 gives 200 * 1150 / 1000 = 230.
        return a * b / 1000;
    }

    //0 under 1000, 1 for K, 2 for M ...
    public static int getBigIntegerIndex(BigInteger num)
    {
        int index = 0;
        // Divides by 1000 until below 1000 or at the last unit letter: 1,234,567 becomes 1234 and
        // then 1, so the index is 2.
        for (num = BigInteger.Abs(num); num >= 1000 && index < Units.Length - 1; num /= 1000)
            index++;
        return index;
    }

    //"12.3K": always `decimals` decimals (cut, not rounded), one unit letter from 1000 up ("99.0" below)
    public static string getUnitOnePointString(BigInteger num, int decimals = 1)
    {
        int index = getBigIntegerIndex(num);
        // With decimals 1, 12,345 has index 1, so 12,345 * 10 / 1000 = 123, split into "12.3" and
        // followed by K. The value 99 gives 990, shown as "99.0". The separator follows the
        // current culture.
        BigInteger scaled = BigInteger.Abs(num) * BigInteger.Pow(10, decimals) / BigInteger.Pow(1000, index);
        // Padding keeps a digit before the separator: 0 becomes "00" and then "0.0".
        string text = scaled.ToString().PadLeft(decimals + 1, '0');
        if (decimals > 0)
            text = text.Insert(text.Length - decimals, NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
        return (num.Sign < 0 ? "-" : "") + text + (index > 0 ? Units[index].ToString() : "");
    }

    //at most `count` digits, then " K", " M" ...
    public static string getUnitSpaceString(BigInteger num, int count)
    {
        int index = 0;
        // This stops as soon as the value fits in count digits and drops the remainder: 1,234,567
        // with count 4 divides to 1234 and gives "1234 K".
        for (BigInteger limit = BigInteger.Pow(10, count); BigInteger.Abs(num) >= limit && index < Units.Length - 1; index++)
            num /= 1000;
        return index > 0 ? num + " " + Units[index] : num.ToString();
    }

    //num in units of 1000^unit
    public static long getIntByUnit(BigInteger num, int unit)
    {
        // E.g. 5,678,000 with unit 2 gives 5,678,000 / 1,000,000 = 5.
        return (long)(num / BigInteger.Pow(1000, unit));
    }

    #endregion
}
