/*
 * Declares the shapes that the data file and the save are read into and written from with
 * System.Text.Json, fields included. They cover table rows (World* classes), per-game state
 * (Current* and OptionData) and language tables. Sprites are never stored: JsonIgnore properties
 * load them from Resources by name on every read. BigIntegerConverter lets large money values
 * travel as bare JSON numbers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

public enum GatherType
{
    Coin,
    Gem,
}

public enum ProductsBallType
{
    Bingger,
    Normal,
    Smaller,
}

//一行列表数据 (vehicle, part, shop, settings, boost rows)
public struct OptionData
{
    /// <summary>
    /// OptionData is a struct, so an item read from a List&lt;OptionData&gt; is a copy; a change
    /// must be written back with list[i] = item.
    /// </summary>
    public int _indexID;
    public string _mStrID;
    public string _mlebel;          //label (a language key for parts, vehicles)
    public string _mScnedLabel;
    public string _mButtonText;
    public string _munitStr;
    public string _mspriteName;
    public BigInteger _mlebelBtntext; //price (money; diamonds for boost rows)
    public BigInteger _mlebelPrice;   //vehicle worth
    public float _mlebelData;       //shown value of a part
    public float _mPartData;
    public int _mPromotionLevel;
    public bool isLock;
    public bool IsUpgrades;
    public bool isNeedGery;
    public bool isMAX;
    public bool isVedioState;

    /// <summary>
    /// Each read does a fresh Resources.Load by _mspriteName.
    /// </summary>
    [JsonIgnore]
    public Sprite _msprite
    {
        get { return Resources.Load<Sprite>(_mspriteName); }
    }
}

public struct CurrentBallData
{
    public int _indexID;
    public BigInteger CostBase;
    public BigInteger WorthBase;

    [JsonIgnore] public Sprite _mspriteBig { get { return Part("_Big"); } }
    [JsonIgnore] public Sprite _msprite0 { get { return Part("_0"); } }
    [JsonIgnore] public Sprite _msprite1 { get { return Part("_1"); } }
    [JsonIgnore] public Sprite _msprite2 { get { return Part("_2"); } }
    [JsonIgnore] public Sprite _mspriteSmall { get { return Part("_Small"); } }

    /// <summary>
    /// The name is the vehicle's table Sprite plus a suffix, e.g. row Sprite "Car" gives "Car_Big"
    /// or "Car_0"; an _indexID beyond the table throws.
    /// </summary>
    Sprite Part(string suffix)
    {
        return Resources.Load<Sprite>(GameDataUtils._worldBallDatas[_indexID].Sprite + suffix);
    }
}

public struct CurrentPartData
{
    public string _StrID;
    public BigInteger CostBase;
    public float _mPartData;
    public float _mlebelData;
}

//0 random gift, 1 permanent boost, 2 battery, 3 SP buff, 4 truck, 5 truck x4
public struct BaseBuff
{
    public string StrID;
    public int Multi;
    public long duration;
    public int mlevel;
    public bool isPermanent;
}

public class WorldBallData
{
    public string Name;
    public string Sprite;
    public BigInteger CostBase;
    public BigInteger WorthBase;
    public float CostFactor;  //x1000 (MultiplyBigInteger)
    public float WorthFactor; //x1000
}

public class WorldPartsData
{
    public string _StrID;
    public string Sprite;
    public string Unit;
    public BigInteger CostBase;
    public float CostFactor;  //x1000
    /// <summary>
    /// NewGame copies PartData into _mPartData and LabelData into _mlebelData as the level-zero
    /// values.
    /// </summary>
    public float PartData;    //start value
    public float Inter;       //step per level
    public float DataMax;     //OutputEfficiency approaches it
    public float LabelData;   //start of the shown value
    public float TextInter;
    public int LvMax;
}

public class DashboardData
{
    public int Duration;
    public float Multiple;
}

public class RandomContent
{
    public float StartTime;
    public float FadeTime;
    public float InterValTime;
    public float MultiTime_4;
    public float MultiTime_8;
}

public class RandomContentSP
{
    public float StartTime;
    public float StartTimeMult;
    public float InterValTime;
    public float SpOutPutData;
    public float SpOutPutTime;
    public float LubricantTime;
    public float FirepowerTime;
    public float RareMetalsTime;
    public Dictionary<string, float> AllWeight; //order: Buff01..Buff04
}

//Title, Content: language keys
public struct RandomContentText
{
    public string StrID;
    public string Title;
    public string Content;
}

public class Accelerate
{
    public int _MaxClick;
    public float _MaxKeepTime;
    public float _ReduceTime;
    public float _PressLimitMultiple;
}

public class AchievementBuriedPoint
{
    public long _CurshedNum;
    public long _TapAndBreak;
    public long _GatherIncome;
    public long _TimeInApp;
    public BigInteger _LifeTimeCash;
    public BigInteger _BoostTime;
}

public struct AchievementOptionData
{
    public string _StrID;
    public bool isMAX;
    public bool canGather;
}

public struct CurrentAchievementsData
{
    public string _StrID;
    public int _mLevel;
    public long _targetNum; //LifeTimeCash: in thousands
}

public class WorldAchievementsData
{
    /// <summary>
    /// NewGame takes TargetNum[0] as each achievement's first target, so every entry needs at least
    /// one value.
    /// </summary>
    public long[] TargetNum;
    public int[] ReworldNum; //diamonds per level
}

public struct TruckItemData
{
    public string type; //Gem, CarLevel, 4MultiTruck
    public int count;
}

public class TruckAwardData
{
    public List<TruckItemData> truckItems;
}

public class GiftsItemsData
{
    public int GemNumb;
    public int FastCash; //days of income
    public int Boost;
    public string Prices;
    public string ShowPrices;
}

public class MineGiftData
{
    public List<GiftsItemsData> items;
}

public class LanguageInfor
{
    /// <summary>
    /// A key missing from Texts is shown as the key itself by GetUnitLanguageStr.
    /// </summary>
    public Dictionary<string, string> Texts;
    public Dictionary<string, string> Upgrades; //part names by OptionData._mlebel
}

//BigInteger as a plain JSON number
public class BigIntegerConverter : JsonConverter<BigInteger>
{
    public override BigInteger Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // Parses the token's raw UTF-8 text as an integer in invariant culture, so digits beyond
        // long's range survive, e.g. 12345678901234567890.
        return BigInteger.Parse(Encoding.UTF8.GetString(reader.ValueSpan), CultureInfo.InvariantCulture);
    }

    public override void Write(Utf8JsonWriter writer, BigInteger value, JsonSerializerOptions options)
    {
        // WriteRawValue puts the digits in unquoted, the same form Read parses.
        writer.WriteRawValue(value.ToString(CultureInfo.InvariantCulture));
    }
}
