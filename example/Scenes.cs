using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What each game's scene holds, as the engine would load it: the objects that the game's scripts
/// look up, and no more. The art is blank; armature and clip lengths are scene data.
/// </summary>
public static class Scenes
{
    public const int PieceLayer = 8, TargetLayer = 9, TouchLayer = 10;

    public static bool Build(string game)
    {
        Engine.Reset();
        switch (game)
        {
            case "prepare-gift":
                PrepareGift();
                return true;
            case "look-after-baby":
                LookAfterBaby();
                return true;
            case "parkour":
                Parkour();
                return true;
        }
        return false;
    }

    static GameObject Obj(string name, float x, float y, GameObject parent = null, string tag = "Untagged", int layer = 0)
    {
        var go = new GameObject(name) { tag = tag, layer = layer };
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        go.transform.position = new Vector2(x, y);
        return go;
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static BoxCollider2D Box(GameObject go, float width = 1, float height = 1)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    static UnityArmatureComponent Armature(GameObject go, params (string name, float length)[] animations)
    {
        UnityArmatureComponent armature = go.AddComponent<UnityArmatureComponent>();
        foreach (var (name, length) in animations)
        {
            armature.animationLengths[name] = length;
        }
        return armature;
    }

    static void Clip(GameObject go, string boolName, float length, string endEvent)
    {
        go.AddComponent<Animator>().clips[boolName] = (length, endEvent);
    }

    /// <summary>The camera, the event system and the small game's UI (success panel, light effect).</summary>
    static GameObject Common()
    {
        GameObject camera = Obj("Main Camera", 0, 0, tag: "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        Obj("EventSystem", 0, 0).AddComponent<UnityEngine.EventSystems.EventSystem>();
        UI_SmallGame ui = Obj("UI_SmallGame", 0, 0).AddComponent<UI_SmallGame>();
        ui.successPanel = Hidden(Obj("成功面板", 0, 0, ui.gameObject));
        ui.successPanel.AddComponent<Image>().size = new Vector2(19.2f, 10.8f);
        ui.efLight = Hidden(Obj("光效", 0, 0, ui.gameObject));
        return camera;
    }

    /// <summary>The cradle (three pieces with tips, then the quilt and the pillow), then the toy lamp.</summary>
    public static void PrepareGift()
    {
        Common();
        Manager_PrepareGift manager = Obj("Manager_PrepareGift", 0, 0).AddComponent<Manager_PrepareGift>();
        manager.bedHolder = Obj("摇床", 0, 0);
        Obj("床", 3, -1, manager.bedHolder, "床").AddComponent<BoxCollider2D>().size = new Vector2(5, 2);
        float[][] tips = { new[] { 1.5f, 1 }, new[] { 3f, 1.5f }, new[] { 4.5f, 1 } };
        manager.tips = new GameObject[tips.Length];
        manager.components = new GameObject[tips.Length];
        for (int i = 0; i < tips.Length; i++)
        {
            manager.tips[i] = Obj("提示" + (i + 1), tips[i][0], tips[i][1], manager.bedHolder);
            GameObject piece = Obj("摇床-" + (i + 1), -6, 0, manager.bedHolder, layer: PieceLayer);
            piece.AddComponent<SpriteRenderer>();
            Box(piece);
            Clip(piece, "isPlay", 0.5f, "EndAnim");
            Component_PrepareGift component = piece.AddComponent<Component_PrepareGift>();
            component.correspondingTip = manager.tips[i];
            component.mask = 1 << PieceLayer;
            manager.components[i] = piece;
        }
        var bedScak = new List<GameObject>();
        foreach (var (name, y, targetX) in new[] { ("摇床-5 被子", 2f, 2f), ("摇床-6 (1)枕头 (1)", -2f, 4f) })
        {
            GameObject piece = Obj(name, -6, y, manager.bedHolder, layer: PieceLayer);
            Box(piece);
            Component_PrepareGift component = piece.AddComponent<Component_PrepareGift>();
            component.targetPos = new Vector2(targetX, -0.5f);
            component.mask = 1 << PieceLayer;
            bedScak.Add(piece);
        }
        manager.bedScak = bedScak.ToArray();

        var toys = new List<GameObject> { Obj("灯座", 0, 0) };
        foreach (var (name, targetY) in new[] { ("把手", 2f), ("电池0-大 (2)", -1f), ("灯罩", 3f) })
        {
            GameObject part = Obj(name, 0, 0, layer: PieceLayer);
            Box(part);
            Clip(part, name == "把手" ? "isPlay" : "isPlayEndAnim", 0.5f, "EndAnim");
            FogToy_PrepareGift toy = part.AddComponent<FogToy_PrepareGift>();
            toy.targetPos = new Vector2(-3, targetY);
            toy.mask = 1 << PieceLayer;
            toys.Add(part);
        }
        FogToy_PrepareGift battery = toys[2].GetComponent<FogToy_PrepareGift>();
        battery.lampLidLights = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            battery.lampLidLights[i] = Hidden(Obj("灯光" + (i + 1), 0, 0));
            battery.lampLidLights[i].AddComponent<DefaultPos_PrepareGift>().defaultPos = new Vector2(-3.5f + i, 3.5f);
        }
        manager.toyComponents = toys.ToArray();
    }

    /// <summary>Three stages: make the formula, feed the baby and swat the mosquitoes, put on the diaper.</summary>
    public static void LookAfterBaby()
    {
        Common();
        TakeCareBaby_Manager stages = Obj("TakeCareBaby_Manager", 0, 0).AddComponent<TakeCareBaby_Manager>();
        GameObject formula = Obj("配奶粉", 0, 0), feeding = Hidden(Obj("喂奶", 0, 0)), diaper = Hidden(Obj("换尿布", 0, 0));
        stages.objGames = new[] { formula, feeding, diaper };

        Manager_LookAfterBaby manager = Obj("Manager_LookAfterBaby", 0, 0, formula).AddComponent<Manager_LookAfterBaby>();
        manager.mask = 1 << PieceLayer;
        manager.boyAnim = Armature(Obj("男孩", -7, 0, formula), ("Happy", 1));
        GameObject bottle = Obj("奶瓶", -3, -1.5f, formula, "奶瓶", PieceLayer);
        Box(bottle);
        Armature(bottle, ("Stp1", 0.5f), ("Stp2", 1), ("Stp3", 0.8f), ("Stp4", 1), ("Stp5", 1));
        GameObject water = Obj("水瓶", 0, -1.5f, formula, layer: PieceLayer);
        Box(water);
        GameObject powder = Obj("奶粉", 3, -1.5f, formula);
        Armature(powder, ("Bottle_cap", 0.5f), ("Powdered_milk", 0.8f), ("Cover_the_lid", 0.8f));
        GameObject scoop = Obj("勺子", 5, -1.5f, formula, layer: PieceLayer);
        Box(scoop);
        Clip(scoop, "isPlay", 0.5f, null);
        Hidden(Obj("勺中奶粉", 5, -1.5f, scoop));
        GameObject effect = Engine.MakePrefab(Obj("加粉末特效", 0, 0));
        effect.AddComponent<DestoryItself_LookAfterBaby>();
        foreach (var (item, position) in new[] { (water, new Vector2(0, -1.5f)), (scoop, new Vector2(5, -1.5f)) })
        {
            Item_LookAfterBaby drag = item.AddComponent<Item_LookAfterBaby>();
            drag.defaultPos = position;
            drag.mask = 1 << PieceLayer;
            drag.bottle = bottle;
            drag.powder = powder;
            drag.effect = effect;
        }
        bottle.AddComponent<ToShowNextItem_LookAfterBaby>().scoop = scoop;
        powder.AddComponent<ToShowNextItem_LookAfterBaby>().scoop = scoop;
        manager.fillPowerItems = new[] { bottle, water, powder, scoop };
        manager.scoop = scoop;

        UnityArmatureComponent baby = Armature(Obj("宝宝", -2, 0, feeding), ("Sleep", 1));
        GameObject mouth = Obj("宝宝嘴", -2, 0.5f, feeding, layer: TargetLayer);
        Box(mouth, 2, 2);
        GameObject milkObj = Obj("奶瓶喂奶", 4, -2, feeding, layer: PieceLayer);
        Box(milkObj);
        TakeCareBaby_Milk milk = milkObj.AddComponent<TakeCareBaby_Milk>();
        milk.bone = Armature(milkObj, ("Drink", 2));
        milk.baby = baby;
        milk.objDest = mouth;
        milk.mask = 1 << PieceLayer;
        milk.maskTarget = 1 << TargetLayer;
        stages.mosquitoes = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject mosquitoObj = Hidden(Obj("蚊子" + (i + 1), -6 + 6 * i, 3, feeding, layer: PieceLayer));
            Box(mosquitoObj);
            TakeCareBaby_Mosquito mosquito = mosquitoObj.AddComponent<TakeCareBaby_Mosquito>();
            mosquito.bone = Armature(mosquitoObj, ("Hit", 0.5f), ("Hit2", 0.5f), ("Die", 0.8f));
            mosquito.mask = 1 << PieceLayer;
            stages.mosquitoes[i] = mosquitoObj;
        }

        GameObject bottom = Obj("宝宝屁股", -2, -0.5f, diaper, layer: TargetLayer);
        Box(bottom, 2, 2);
        GameObject diaperObj = Obj("尿布", 5, -2, diaper, layer: PieceLayer);
        Box(diaperObj);
        TakeCareBaby_Diaper diaperItem = diaperObj.AddComponent<TakeCareBaby_Diaper>();
        diaperItem.bone = Armature(Obj("宝宝", -2, 0, diaper));
        diaperItem.mask = 1 << PieceLayer;
        diaperItem.maskTarget = 1 << TargetLayer;
    }

    /// <summary>The run: the pill, its prefabs, the holders, the Texts and the popups.</summary>
    public static void Parkour()
    {
        GameObject camera = Common();
        Manager_Parkour manager = Obj("Manager_Parkour", 0, 0).AddComponent<Manager_Parkour>();
        manager.camera = camera;
        GameObject touch = Obj("触摸区", 0, 0, camera, layer: TouchLayer);
        manager.boxColliderTouch = Box(touch, 19.2f, 10.8f);
        manager.playerDefaultPos = new Vector2(-6, 1.7f);

        GameObject player = Obj("药丸", 0, 0, tag: "药丸");
        Box(player);
        Player_Parkour pill = player.AddComponent<Player_Parkour>();
        pill.playerAnim_Pill = Armature(player, ("Hit", 0.5f), ("Die", 1));
        pill.mask = 1 << TouchLayer;
        manager.playerPrefab = Engine.MakePrefab(player);
        manager.barrierPrefabs = new[] { ("石头", 1f, 0f), ("木桩", 1.5f, 0.25f) }.Select(b =>
        {
            GameObject barrier = Obj(b.Item1, 0, 0, tag: "障碍物");
            Box(barrier, 1, b.Item2);
            return new BarrierData { pref = Engine.MakePrefab(barrier), offset = new Vector2(0, b.Item3) };
        }).ToArray();
        GameObject star = Obj("小星星", 0, 0, tag: "小星星");
        Box(star);
        manager.starPrefab = Engine.MakePrefab(star);
        GameObject ring = Obj("防护圈", 0, 0);
        Box(ring);
        ProtectRing_Parkour protect = ring.AddComponent<ProtectRing_Parkour>();
        protect.ringAnim_Pill = Armature(ring, ("Hit", 0.5f), ("Die", 0.5f));
        manager.protectRing = Engine.MakePrefab(ring);
        manager.mapPrefab = Engine.MakePrefab(Obj("地图", 0, 0));
        manager.explosionEffect = Engine.MakePrefab(Obj("爆炸", 0, 0));

        manager.barrierHolder = Obj("障碍物", 0, 0).transform;
        manager.mapHolder = Obj("地图", 0, 0).transform;
        Obj("地图", 0, 0, manager.mapHolder.gameObject);
        manager.timeText = Label("时间", -8);
        manager.chanceText = Label("机会", 0);
        manager.starNumText = Label("星星", 8);
        manager.replyPopup = Obj("重玩弹窗", 0, 0);
        manager.replyPopup.AddComponent<Image>().size = new Vector2(19.2f, 10.8f);
        manager.replyPopup.AddComponent<Button>().onClick.AddListener(manager.ReplayGame);
        manager.startGamePopup = Obj("开始弹窗", 0, 0);
        manager.startGamePopup.AddComponent<Image>().size = new Vector2(19.2f, 10.8f);
    }

    static Text Label(string name, float x)
    {
        Text text = Obj(name, x, 5).AddComponent<Text>();
        text.size = new Vector2(2, 0.8f);
        return text;
    }
}
