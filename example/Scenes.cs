// The scenes that the Unity editor would have saved, built in code: the objects, their components and
// the serialized fields a scene file sets (private [SerializeField] ones included), and what each
// Button's click and the gas button's event trigger call.
using System;
using System.Collections.Generic;
using System.Reflection;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs while Host.loading is true, so the AddComponent and SetActive calls below wake
/// nothing; LoadNow then awakes every behaviour active in the hierarchy, by which time all fields
/// set here are in place.
/// </summary>
public static class Scenes
{
    /// <summary>What the scene's event triggers call on pointer down and up, by object.</summary>
    public static readonly Dictionary<GameObject, (Action down, Action up)> pointerHooks = new Dictionary<GameObject, (Action, Action)>();

    public static void Register()
    {
        Application.version = "1.0";
        Host.scenes[0] = Splash;
        Host.scenes[1] = MainMenu;
        Host.scenes[2] = Level;
        // Indices 2 and 3 share one builder, so both load the same objects.
        Host.scenes[3] = Level;
        Host.scenes[4] = () => Add<Faker>(Obj("Faker"));
    }

    /// <summary>Sets a serialized field, private or not, as a scene file does.</summary>
    public static T Set<T>(T component, string field, object value)
    {
        // Walks up the base types, because GetField with NonPublic does not return private fields
        // declared in a base class.
        for (Type t = component.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) { f.SetValue(component, value); return component; }
        }
        // A wrong field name throws while the scene is built; LoadNow's finally still clears
        // Host.loading.
        throw new ArgumentException(component.GetType().Name + " has no field " + field);
    }

    static GameObject Obj(string name, Component parent = null, bool active = true)
    {
        var g = new GameObject(name);
        // A null parent makes a root, which the next scene load destroys unless kept; children go
        // with their root.
        g.transform.parent = parent?.transform;
        // An inactive object and everything under it are skipped by AwakeAll until a later
        // SetActive(true) wakes them.
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// fields are name and value pairs, e.g. Add&lt;Text&gt;(g, "text", "hi").
    /// </summary>
    static T Add<T>(GameObject g, params object[] fields) where T : Component, new()
    {
        T c = g.AddComponent<T>();
        // Set right after AddComponent; while loading, this still comes before Awake.
        for (int i = 0; i < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    static Text Label(string name, Component parent, string text = "") => Add<Text>(Obj(name, parent), "text", text);

    /// <summary>
    /// Panels start inactive, so their contents are neither awoken nor clickable until the panel is
    /// activated.
    /// </summary>
    static AnimatorPopUpScript Panel(string name, Component parent = null) => Add<AnimatorPopUpScript>(Obj(name, parent, false));

    /// <summary>
    /// The int of a click command reaches onClick; every call hooked in this file ignores it.
    /// </summary>
    static GameObject Btn(string name, Component parent, Action<int> onClick, bool active = true)
    {
        GameObject g = Obj(name, parent, active);
        Add<Button>(g, "onClick", onClick);
        return g;
    }

    static void Splash()
    {
        Add<AllInOne>(Obj("AllInOne"));
        var coins = Obj("CoinManager");
        // The HUD and the other CoinManager objects are children of its object, so when
        // CoinManager keeps that root, they survive scene loads with it.
        GameObject hud = Obj("CoinHUD", coins.transform, false);
        Add<CoinManager>(coins, "txtCoin", Label("txtCoin", hud.transform), "coinHUD", hud,
            "panelLoading", Obj("PanelLoading", coins.transform, false), "buttonVideo", Obj("ButtonVideo", coins.transform, false),
            "notEnoughCoin", Obj("NotEnoughCoin", coins.transform, false));
        Add<SoundAndMusicPower>(Obj("SoundAndMusicPower"));

        // LINK_JSON gives linkJson, which is empty when the variable is unset; each
        // LeaderboardEntry pairs a PlayerPrefs key with a board id.
        var manager = Add<AllinOneManager>(Obj("AllinOneManager"), "linkJson", Environment.GetEnvironmentVariable("LINK_JSON") ?? "",
            "admobIdBanerDefult", "banner-default", "admobIdFullBanerDefult", "interstitial-default", "unityADS_ID", "video-ads-id",
            "yearPass", 2030, "monthPass", 1, "dayPass", 1,
            "leaderboardIDs", new[] { Board("SINGLE", "board-single"), Board("ENDLESS", "board-endless"), Board("TOTAL", "board-total") });
        // The update panel and its three buttons start hidden; the manager gets the panel and both
        // labels by field.
        AnimatorPopUpScript update = Panel("PanelUpdate");
        Set(manager, "panelUpdate", update);
        Set(manager, "textTitle", Label("textTitle", update));
        Set(manager, "textContent", Label("textContent", update));
        Btn("btnLater", update, _ => manager.clickLater());
        Btn("btnSkip", update, _ => manager.clickSkipVS());
        Btn("btnUpdate", update, _ => manager.clickUpdateVS());
    }

    static LeaderboardEntry Board(string key, string id) => new LeaderboardEntry { key = key, id = id };

    static void MainMenu()
    {
        GameObject start = Obj("StartManager");
        // All four panels start inactive, PanelMain too, so no menu button can be clicked until
        // its panel is activated.
        AnimatorPopUpScript options = Panel("PanelOptions"), exit = Panel("PanelExit"), modes = Panel("PanelModes"), main = Panel("PanelMain");
        var menu = Add<StartManager>(start, "panelOptions", options, "panelExit", exit, "panelModes", modes, "panelMain", main);
        Btn("btnPlay", main, _ => menu.OnClickPlay());
        Btn("btnOptions", main, _ => menu.OnClickOptions());
        Btn("btnExit", main, _ => menu.OnClickExit());
        Btn("btnRating", main, _ => menu.OnClickRating());
        Btn("btnRanking", main, _ => menu.OnClickRanking());
        Btn("btnBackOptions", options, _ => menu.Onclick_backOptions());
        Btn("btnYes", exit, _ => menu.OnClick_YES_Exit());
        Btn("btnNo", exit, _ => menu.OnClick_NO_Exit());
        Btn("btnBackMode", modes, _ => menu.OnClickBackMode());
        Btn("btnEndless", modes, _ => menu.ClickEndlessMode());

        GameObject content = Obj("ModeContent", modes);
        // Three mode names and three prices, in the same order as btnMode0 to btnMode2 made below
        // under content; Forest, the second, is listed with 100.
        var modeManager = Add<ModeManager>(Obj("ModeManager"), "MODENAMES", new[] { "Desert", "Forest", "Snow" },
            "PRICES", new[] { 0, 100, 300 }, "content", content.transform);
        for (int i = 0; i < 3; i++)
        {
            GameObject g = Obj("btnMode" + i, content.transform);
            var product = Add<ProductCustom>(g, "textTitle", Label("txtMode" + i, g.transform), "previewImg", Add<Image>(Obj("preview" + i, g.transform)),
                "imgBlock", Add<Image>(Obj("block" + i, g.transform)), "goBlock", Obj("lock" + i, g.transform), "txtPrice", Label("txtPrice" + i, g.transform));
            // The cast gives the lambda a delegate type, which a params object[] argument needs.
            Add<Button>(g, "onClick", (Action<int>)(_ => product.OnClickButton()));
        }

        AnimatorPopUpScript daily = Panel("PanelDaily");
        var buttons = new ButtonGetCoinDaily[6];
        // Declared first so that the btnDaily lambda can capture the variable; it is read only on
        // a click, after the assignment.
        DailyManager dailyManager = null;
        // btnGetCoin gets the still-empty array; the loop below fills that same array, so the
        // manager sees all six buttons.
        dailyManager = Add<DailyManager>(Obj("DailyManager"), "winDaily", daily, "btnGetCoin", buttons,
            "daynames", new[] { "Day 1", "Day 2", "Day 3", "Day 4", "Day 5", "Day 6" }, "coinsget", new[] { 50, 100, 150, 200, 250, 500 },
            "sprs", Array.ConvertAll(new int[6], _ => new Sprite()), "buttonDaily", Btn("btnDaily", main, _ => dailyManager.OnclickShowDaily()));
        for (int i = 0; i < 6; i++)
        {
            GameObject g = Obj("btnDay" + (i + 1), daily);
            // Button i uses the key DAY(i+1); e.g. the first button, btnDay1, marks DAY1 in
            // PlayerPrefs once taken.
            ButtonGetCoinDaily b = buttons[i] = Add<ButtonGetCoinDaily>(g, "day", "DAY" + (i + 1), "dailyManager", dailyManager,
                "txtCoin", Label("txtCoinDay" + (i + 1), g.transform), "txtDay", Label("txtDay" + (i + 1), g.transform),
                "imgDay", Add<Image>(Obj("imgDay" + (i + 1), g.transform)), "goBlock", Obj("blockDay" + (i + 1), g.transform));
            // b is declared inside the loop, so each lambda calls its own button.
            Add<Button>(g, "onClick", (Action<int>)(_ => b.onClickBtn()));
        }
        Btn("btnCloseDaily", daily, _ => dailyManager.HideDaily());

        AnimatorPopUpScript watch = Panel("PanelWatchVideo");
        var video = Add<WatchVideoUnityADS>(Obj("WatchVideo"), "panelWatch", watch);
        Btn("btnWatchVideo", main, _ => video.showPanelWatchVideo());
        Btn("btnCloseVideo", watch, _ => video.HidePanelWatchVideo());
    }

    static void Level()
    {
        GameObject gameControl = Obj("GameControl");
        AnimatorPopUpScript buttonsUI = Panel("ButtonsUI"), buttonsControl = Panel("ButtonsControl"), toLevels = Panel("PanelToLevels"),
            editor = Panel("PanelEditor"), results = Panel("PanelScore");

        // BRAKE carries two SimpleButtons, Jump and Fire3, so one press holds both; btnGas presses
        // Fire2.
        GameObject brake = Obj("BRAKE", buttonsControl);
        Add<SimpleButton>(brake, "ButtonName", "Jump");
        Add<SimpleButton>(brake, "ButtonName", "Fire3");
        GameObject gas = Obj("btnGas", buttonsControl);
        Add<SimpleButton>(gas, "ButtonName", "Fire2");

        GameObject choice = Obj("VehicleChoice");
        var vehicles = Add<VehiclesManager>(Obj("VehiclesManager"), "btnNext", Obj("btnNext", choice.transform),
            "btnPrev", Obj("btnPrev", choice.transform), "btnPos", Obj("btnPos", choice.transform));

        GameObject cameraTrigger = Obj("TriggerCamera");
        // Tagged so that FindGameObjectWithTag("TRIGGERCAMERA") finds it while it is active.
        cameraTrigger.tag = "TRIGGERCAMERA";
        // The editor-mode buttons start inactive and call through GameControl.Instance rather than
        // game.
        var game = Add<GameControl>(gameControl, "BRAKE", brake, "btnVehicle", choice, "animEditorMode", editor, "vehicleManager", vehicles,
            "buttonsUI", buttonsUI, "buttonsControl", buttonsControl, "UIToLevels", toLevels,
            "btnEditorMode", Btn("btnEditorMode", buttonsUI, _ => GameControl.Instance.ShowEditorMode(), false),
            "btnExitMode", Btn("btnExitMode", editor, _ => GameControl.Instance.HideEditorMode(), false),
            "triggerCam", Add<TriggerCamera>(cameraTrigger));
        // The gas button's event trigger: pointer down calls OnPressGasOBake and up calls OnIdle,
        // run by the down and up commands after its SimpleButton.
        pointerHooks[gas] = (game.OnPressGasOBake, game.OnIdle);
        Btn("btnMenu", buttonsUI, _ => game.ShowUIToLevel());
        Btn("btnBrakeMode", buttonsUI, _ => game.BrakeMode());
        Btn("btnMoveBackMode", buttonsUI, _ => game.MoveBackMode());
        Btn("btnToMenu", toLevels, _ => game.ToMenu());
        Btn("btnToLevel", toLevels, _ => game.ToLevel());
        Btn("btnCloseToLevels", toLevels, _ => game.HideUIToLevel());

        var texts = new Text[6];
        for (int i = 0; i < 6; i++) texts[i] = Label("txtEnd" + i, results);
        // txtScore has no parent, so it is a root of its own; the six end texts sit under the
        // results panel.
        Add<ScoreManager>(Obj("ScoreManager"), "txtScore", Label("txtScore", null, ""), "textsEndgame", texts, "scoreEndgame", results,
            "score1_boneBreaking", 10, "score1_partBody", 5, "score1_airTime", 20);
        Btn("btnRetry", results, _ => game.OnClickRetry());
        Btn("btnReplay", results, _ => game.OnClickReplay());
        Btn("btnLevels", results, _ => game.ShowUIToLevel());
        Btn("btnReplayEndless", results, _ => game.ReplayEndless());

        GameObject car = Obj("Car");
        Rigidbody2D body = Add<Rigidbody2D>(car);
        var vehicle = Add<VehicleControl>(car, "clipVehicle", new AudioClip(), "dustPos", Obj("Dust", car.transform).transform);
        Add<WheelJointCarMovement>(car, "centerOfMass", Obj("CenterOfMass", car.transform).transform);
        foreach (string wheel in new[] { "RearWheel", "FrontWheel" })
        {
            GameObject w = Obj(wheel, car.transform);
            // Both WheelJoint2Ds sit on the car and link to a wheel's body; the rear one is added
            // first, so GetComponents lists rear, then front.
            Add<WheelJoint2D>(car, "connectedBody", Add<Rigidbody2D>(w));
            Set(car.GetComponent<WheelJointCarMovement>(), wheel == "RearWheel" ? "rearWheel" : "frontWheel", w.transform);
        }
        Btn("btnReset", buttonsUI, _ => vehicle._OnResetCar());
        // EditorControl's Start hands this body's transform to
        // GameControl.Instance.ActiveEditorMode on the first frame after load.
        Add<EditorControl>(Obj("EditorControl"), "vehicle", body);

        GameObject pool = Obj("EffectPool");
        // Three inactive effects: the pool activates the first inactive child on each call, so a
        // fourth call, with none deactivated, finds none and does nothing.
        for (int i = 0; i < 3; i++) Obj("Effect" + i, pool.transform, false);
        GameObject bullet = Obj("Bullet");
        // SETUP runs while the scene is still being built, before any Awake of this level.
        Add<BulletScript>(bullet, "rg2d", Add<Rigidbody2D>(bullet)).SETUP(new Vector3(1, 0, 0), Add<CreateObjectPooling>(pool), true);

        GameObject holder = Obj("CrateHolder");
        GameObject crate = Obj("Crate", holder.transform);
        Add<ObjectBreak>(crate, "fixedJoint2D", Add<FixedJoint2D>(crate), "effectBreak", Obj("BreakEffect", crate.transform, false));
    }
}
