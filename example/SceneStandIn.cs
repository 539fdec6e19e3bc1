// Stand-in for the Unity scene and prefab files (no Unity here): builds the prefabs whose inspector values the
// scripts read and can't default, registers them with Resources, and sets which physics layers meet.
//
// The factory, bottom to top (world units, MapRoot at the origin):
//   y -3.1   conveyor floor (GarbageCollect/Floor, layer 12; GarbageCollect itself at y -2.8, MapRoot moves it with
//            the crusher size): small pieces land on it below GarbageCollectPoint, so ProductsBall drives them right
//            past x 2.5, where they pay.
//   y  0     crusher disc (DPlateing, radius 1.25, teeth reach 1.75): marks the parts passing it; they split at
//            _DPlateingDivisionPoint (1.5 from the data) or at the latest at y -1.1.
//   y  3.6   top of the press bed (MotionClip/Bed, layer 11, x -3.3..3.3): only cars (layer 8) meet it; parts (9) and
//            pieces (10) fall through. A car (radius 0.5) rests at y 4.1, under the clip point.
//   y  4.17  clip point (MotionClip); the jaws (layer 14 triggers, 5.2 x 2 around their centres at x -/+(2.6 .. 4.6)) reach
//            the middle only as they close: a car resting in the middle breaks in the last ~15% of the closing stroke,
//            one further out earlier; so the tutorial's car (landing within ~0.5 of the middle) waits under the jaws
//            that the tutorial stops at about two thirds open.
//   y >10    the vehicles' outputs (ProjectOutPosList/OutPos0..11), one a vehicle, sides alternating, each higher up
//            the tall factory where DropCameraScroll shows it; cars set off towards the middle at 2 units/s.
using UnityEngine;
using UnityEngine.UI;

public static class SceneStandIn
{
    public const int BigLayer = 8, NormalLayer = 9, SmallLayer = 10, BedLayer = 11, FloorLayer = 12, ClipLayer = 14;

    // One output a vehicle: a little above where DropCameraScroll puts the camera for it (MapRoot.BuyOrUpgrateItemBall).
    static readonly float[] OutputHeights = { 10.5f, 12f, 14.7f, 17.4f, 20.4f, 23.5f, 26.9f, 30.8f, 35f, 40f, 46.1f, 55.6f };

    static bool s_Registered;

    public static void Register()
    {
        if (s_Registered)
        {
            return;
        }

        s_Registered = true;
        Physics2D.IgnoreLayerCollision(NormalLayer, BedLayer);
        Physics2D.IgnoreLayerCollision(SmallLayer, BedLayer);
        Product("BigProject", ProductsBallType.Bingger, 0.5f, BigLayer);
        Product("NormalProject", ProductsBallType.Normal, 0.25f, NormalLayer);
        Product("SmallProject", ProductsBallType.Smaller, 0.12f, SmallLayer);
        MapRootPrefab();
        MainPanel();
        BatteryPanel();
        SettingPlane();
    }

    // Registered first: what is added afterwards sits under the hidden prefab root and never wakes.
    static GameObject Prefab(string path, string name)
    {
        GameObject go = new GameObject(name);
        Resources.Register(path, go);
        return go;
    }

    static Transform Child(Transform parent, string path, float x, float y, int layer = 0)
    {
        Transform t = parent.Find(path);
        t.localPosition = new Vector3(x, y, 0f);
        t.gameObject.layer = layer;
        return t;
    }

    static void Box(Transform t, float width, float height, bool isTrigger)
    {
        BoxCollider2D box = t.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = isTrigger;
    }

    static void Product(string name, ProductsBallType type, float radius, int layer)
    {
        GameObject go = Prefab("Prefabs/SawPlate/" + name, name);
        go.layer = layer;
        ProductsBall ball = type == ProductsBallType.Normal ? go.AddComponent<NorProductsBall>() : go.AddComponent<ProductsBall>();
        ball._productsBallType = type;
        go.AddComponent<Rigidbody2D>();
        Child(go.transform, "Collider", 0f, 0f, layer).gameObject.AddComponent<CircleCollider2D>().radius = radius;
        Child(go.transform, "Sprite", 0f, 0f, layer).gameObject.AddComponent<SpriteRenderer>();
        if (type != ProductsBallType.Bingger)
        {
            Child(go.transform, "Buff04", 0f, 0f, layer).gameObject.SetActive(false);
        }
    }

    static void MapRootPrefab()
    {
        GameObject root = Prefab("Prefabs/MapRoot", "MapRoot");
        root.AddComponent<MapRoot>().GarbageCollectSpeed = 3f;
        Transform t = root.transform;
        Child(t, "shouzhi", 0f, 0f).gameObject.AddComponent<Animation>();

        // The press at the clip point's height: MotionClip moves the jaws (local y 0, as its SetTranObj puts them)
        // between x -/+2.6 (closed, curve 0) and -/+4.6 (open, curve 1).
        Transform press = Child(t, "MotionClip", 0f, 4.17f);
        press.gameObject.AddComponent<MotionClip>()._curves = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        Box(Child(press, "Bed", 0f, -0.77f, BedLayer), 6.6f, 0.4f, false);
        Transform jaw = Child(press, "ClipPlane", -4.6f, 0f, ClipLayer);
        Box(jaw, 5.2f, 2f, true);
        Child(jaw, "ClipPoint", 0f, 0f);
        Transform jaw1 = Child(press, "ClipPlane (1)", 4.6f, 0f, ClipLayer);
        jaw1.localScale = new Vector3(-1f, -1f, -1f);
        Box(jaw1, 5.2f, 2f, true);

        // Outputs: the first vehicle's car (the tutorial's) falls 6 units in ~1.14 s, so it starts 2.3 off the middle.
        ProjectOutPosList outList = Child(t, "ProjectOutPosList", 0f, 0f).gameObject.AddComponent<ProjectOutPosList>();
        outList.OutPutPos = new Transform[OutputHeights.Length];
        outList.outSpriteAnimator = new Animator[OutputHeights.Length];
        for (int i = 0; i < OutputHeights.Length; i++)
        {
            float x = i == 0 ? -2.3f : (i % 2 == 0 ? -2.6f : 2.6f);
            Transform output = Child(outList.transform, "OutPos" + i, x, OutputHeights[i]);
            outList.OutPutPos[i] = output;
            outList.outSpriteAnimator[i] = output.gameObject.AddComponent<Animator>();
        }

        // The crusher, with the data's starting values (MapRoot sets them again at start).
        DPlateing disc = Child(t, "DPlateing", 0f, 0f).gameObject.AddComponent<DPlateing>();
        disc.Speed = 0.8f;
        disc.Radio = 1.25f;
        disc.teethNum = 4;
        disc.teethSize = 1f;
        disc._DPlateingDivisionPoint = 1.5f;
        disc.mTriggerLayer = NormalLayer;

        Transform garbage = Child(t, "GarbageCollect", 0f, -2.8f);
        garbage.gameObject.AddComponent<BallsCollector>();
        Box(Child(garbage, "Floor", 0f, -0.5f, FloorLayer), 8f, 0.4f, false);

        // Where piled cars (on the bed) and piled parts (over the crusher) are counted.
        Transform warning = Child(t, "WarningLines", 0f, 0f);
        warning.gameObject.AddComponent<WarningLines>();
        Child(warning, "WarningPoint0", 0f, 4.1f);
        Child(warning, "WarningPoint1", 0f, 2.2f);

        Transform gift = Child(t, "WorldBallList/BigProjectSpecific", 0f, 8f);
        gift.gameObject.AddComponent<ProjectSpecific>();
        CircleCollider2D giftCollider = gift.gameObject.AddComponent<CircleCollider2D>();
        giftCollider.isTrigger = true;
        gift.gameObject.SetActive(false);
    }

    // UIMainFactory takes its buff views with GetComponentsInChildren, so they must exist; so do its counters' effects.
    static void MainPanel()
    {
        Transform t = Prefab("UI/UIMainFactory", "UIMainFactory").transform;
        for (int i = 0; i < 4; i++)
        {
            t.Find("MultipleList/Buff" + i).gameObject.AddComponent<UI_BuffView>();
        }

        t.Find("UITop/TopPanle/GemCount/Panel_Count/ICON_Gem/Effect").gameObject.AddComponent<SingleParticleSysCtrl>();
        t.Find("UITop/TopPanle/Text_CurrentMoney/Effect").gameObject.AddComponent<SingleParticleSysCtrl>();
        // shown only while the battery buff lasts / an achievement can be gathered (the HUD swaps them)
        t.Find("Battery/Window2").gameObject.SetActive(false);
        t.Find("Achievements/Window/status1").gameObject.SetActive(false);
        // level mode's bar, shown only by OnLevelMode
        t.Find("UITop/UILevelUp").gameObject.SetActive(false);
        // the random SP icon, shown only by AppearSpBUff
        t.Find("RandomEventSP").gameObject.SetActive(false);
    }

    // UIBattery's three diamonds (8, 10 and 20 at 1, 4 and 7 hours) are inspector fields.
    static void BatteryPanel()
    {
        GameObject root = Prefab("UI/UIBattery", "UIBattery");
        UIBattery battery = root.AddComponent<UIBattery>();
        battery.diamondAnim = new Animation[3];
        battery.diamondText = new Text[3];
        string[] counts = { "8", "10", "20" };
        for (int i = 0; i < 3; i++)
        {
            Transform diamond = root.transform.Find("Panel/Center/Diamond" + i);
            battery.diamondAnim[i] = diamond.gameObject.AddComponent<Animation>();
            diamond.gameObject.AddComponent<Image>();
            battery.diamondText[i] = diamond.Find("Text").gameObject.AddComponent<Text>();
            battery.diamondText[i].text = counts[i];
        }
    }

    // Nine language toggles, in UI_SettingPlane's order, in one group (turning one on turns the others off).
    static void SettingPlane()
    {
        Transform root = Prefab("UI/UI_SettingPlane", "UI_SettingPlane").transform;
        // the sound-off icon, shown only once sound is off (Onshow, OnclickMusic)
        root.Find("Panel_Setting/Button_Sound/Icon_1").gameObject.SetActive(false);
        Transform area = root.Find("Panel_Language/SelectArea");
        ToggleGroup group = area.gameObject.AddComponent<ToggleGroup>();
        string[] languages = { "EN", "CN", "FR", "JP", "DE", "KR", "NED", "AR", "RU" };
        for (int i = 0; i < languages.Length; i++)
        {
            area.Find("Toggle_" + languages[i]).gameObject.AddComponent<Toggle>().group = group;
        }
    }
}
