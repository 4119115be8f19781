// The levels, built as their scenes would be: GameObjects with the game's components and every field they read.
using System;
using System.Collections.Generic;
using System.Linq;
using EVP;
using UnityEngine;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;

public static class Levels
{
    /// <summary>
    /// Each key is a level name that EngineHost can load. The LoadLevelOnClickAsync buttons built
    /// below name the same keys: "Menu" in Select, and the four mode names in Menu. The three
    /// driving modes share Game and differ only in its GameType argument.
    /// </summary>
    public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
    {
        ["Menu"] = Menu,
        ["LimitedFuel"] = () => Game(GameType.LimitedFuel),
        ["CollectedItem"] = () => Game(GameType.CollectedItem),
        ["Checkpoints"] = () => Game(GameType.Checkpoints),
        ["Taxi"] = Taxi
    };

    // Buttons under a screen while it shows: a lock screen covers the select screen's Play button.
    public static readonly Dictionary<string, string[]> coveredBy = new Dictionary<string, string[]>
    {
        ["Select Load"] = new[] { "ShopLockScreen", "VideoLockScreen" }
    };

    /// <summary>
    /// Hands every builder to EngineHost under its key. Player.Main calls this before its first
    /// EngineHost.LoadLevel, so that "Menu" is known when it loads.
    /// </summary>
    public static void Register()
    {
        foreach (var level in builders)
            EngineHost.RegisterLevel(level.Key, level.Value);
    }

    /// <summary>
    /// Activity is set before the caller adds any component, so a hidden screen gets its components
    /// while it is already inactive.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        // A null parent leaves the object at the root. Passing false keeps its local position,
        // rotation and scale unchanged.
        g.transform.SetParent(parent?.transform, false);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Sets the world position with y always 0, which is the top face of Game's ground box.
    /// </summary>
    static GameObject At(GameObject g, float x, float z)
    {
        g.transform.position = new Vector3(x, 0, z);
        return g;
    }

    /// <summary>
    /// Add calls set before it returns, so a lambda that captures a loop variable sees that pass's
    /// value.
    /// </summary>
    static T Add<T>(GameObject g, Action<T> set = null) where T : Component
    {
        var c = g.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    static UILabel Label(string name, GameObject parent, string text, bool active = true) => Add<UILabel>(Obj(name, parent, active), l => l.text = text);

    /// <summary>
    /// A button is only a labelled object. Player's click and press commands send it OnClick or
    /// OnPress, and its text tells the user which command to type.
    /// </summary>
    static GameObject Button(string name, GameObject parent, string text, bool active = true) => Label(name, parent, text, active).gameObject;

    static UI2DSprite Image(string name, GameObject parent, string sprite, bool active = true) => Add<UI2DSprite>(Obj(name, parent, active), s => s.sprite2D = Sprite(sprite));

    /// <summary>
    /// The sprite carries only a name. Show prints that name, so here a name stands for an image.
    /// </summary>
    static Sprite Sprite(string name) => new Sprite { name = name };

    // The sound of that name from Assets/Resources/Sounds, or null.
    public static AudioClip Clip(string name) => Resources.LoadAll("Sounds").Cast<AudioClip>().FirstOrDefault(c => c.name == name);

    /// <summary>
    /// Every camera built here is tagged MainCamera, including both of CheckAspectRatio's cameras.
    /// </summary>
    static GameObject Cam(string name, GameObject parent, bool active = true)
    {
        var g = Obj(name, parent, active, "MainCamera");
        g.AddComponent<Camera>();
        return g;
    }

    /// <summary>
    /// The box is 6 by 3 by 6, centred on the object at (x, 0, z). For example, a zone at (0, 20)
    /// spans x -3..3 and z 17..23.
    /// </summary>
    static GameObject Trigger(string name, GameObject parent, float x, float z, bool active = true)
    {
        var g = At(Obj(name, parent, active), x, z);
        Add<BoxCollider>(g, b => b.size = new Vector3(6, 3, 6));
        return g;
    }

    /// <summary>
    /// Cars start inactive and stay so until a script enables one; for example, TaxiGame.Open
    /// enables the chosen taxi. Game tags its car "Player" and Taxi tags its cars "Car".
    /// </summary>
    static GameObject Car(string name, GameObject parent, string tag)
    {
        var car = Obj(name, parent, false, tag);
        Add<VehicleController>(car);
        Add<VehicleStandardInput>(car);
        Add<VehicleAudio>(car);
        Add<BoxCollider>(car, b => b.size = new Vector3(2, 1.5f, 4));
        return car;
    }

    // The cars on sale: the first is free, the second unlocks by video, the others are bought. Menu and game levels share their keys.
    static RewardedVideoController Shop(GameObject[] items, bool globalLock)
    {
        // A single ListOfList holds every item, and it becomes the controller's only entry in
        // lockItems.
        var list = new ListOfList();
        for (int i = 0; i < items.Length; i++)
        {
            var item = Add<LockItem>(items[i], l =>
            {
                // With four items, i = 0 and i = 1 get Simple and i = 2 and i = 3 get Shop. Only i
                // = 0 starts unlocked, so that item is free, the second unlocks by video and the
                // rest are bought.
                l.typeLock = i < 2 ? TypeOfLock.Simple : TypeOfLock.Shop;
                l.lockOnStart = i > 0;
                // With a global lock the items share the ShopUI lock screens. Otherwise each item
                // gets its own hidden lock button as a child, named for example "Car1Lock".
                l.useGlobalLock = globalLock;
                l.localLockUI = globalLock ? null : Button(items[i].name + "Lock", items[i], "locked: call " + items[i].name + " ShowLockDialog", false);
            });
            list.listItems.Add(new ListItem { lockItem = item });
        }
        // Every level that calls Shop gets its own AdMob object.
        Add<AdMob>(Obj("AdMob"));
        var ui = Obj("ShopUI");
        // The dialogs start hidden. ShopLockScreen and the VideoLockScreen below are the names in
        // coveredBy, so "call Select Load" is refused while either one is active.
        var shopLock = Button("ShopLockScreen", ui, "Locked: call RewardedVideo ShowShopLockDialog", false);
        var buy = Button("BuyDialog", ui, "Buy? call RewardedVideo ShopLockDialogYes", false);
        var reward = Button("RewardDialog", ui, "Take the reward? call RewardedVideo RewardDialogYes", false);
        return Add<RewardedVideoController>(Obj("RewardedVideo"), r =>
        {
            // Only Taxi passes no items. It still gets a controller, so TaxiGame can call
            // AddCurrency on it.
            r.noLockItems = items.Length == 0;
            r.lockItems.Add(list);
            // A chained assignment sets both flags to true.
            r.autogenerateShopPrices = r.useCustomCurrency = true;
            r.currency = 3000;
            r.multiplierLabel = Label("Multiplier", Obj("MultiplierPanel", ui, false), "");
            r.currencyLabel = Label("Currency", ui, "");
            // The price labels sit inside their dialogs, so they show and hide with them.
            r.currentLockItemPriceLabel = Label("Price", shopLock, "");
            r.buyPriceLabel = Label("BuyPrice", buy, "");
            r.rewardAmountLabel = Label("RewardAmount", reward, "");
            r.simpleLockUI = Button("VideoLockScreen", ui, "Locked: call RewardedVideo ShowSimpleLockDialog", false);
            r.simpleLockDialogUI = Button("VideoLockDialog", ui, "Watch a video? call RewardedVideo SimpleLockDialogYes", false);
            r.shopLockUI = shopLock;
            r.shopLockDialogUI = buy;
            r.rewardDialogUI = reward;
            // Clip gives null when Sounds has no clip of that name.
            r.successSound = Clip("Success");
            r.denySound = Clip("Deny");
        });
    }

    // The select, game and end screens, with VRSelect over count select items.
    static VRSelect Select(string item, int count, string endText)
    {
        // The select screen starts visible and the end screen starts hidden.
        var select = Obj("SelectScreen");
        var end = Obj("EndScreen", null, false);
        Label("GameOver", end, endText);
        Add<LoadLevelOnClickAsync>(Button("MenuButton", end, "click MenuButton"), b => b.levelName = "Menu");
        return Add<VRSelect>(Obj("Select"), s =>
        {
            // Items are numbered from 1. For example, "Car", 4 gives hidden buttons "Car1".."Car4"
            // with the texts "Car 1".."Car 4". Game passes these same objects to Shop, so each car
            // you can choose is also a lock item.
            s.selectItems = Enumerable.Range(1, count).Select(i => Button(item + i, select, item + " " + i, false)).ToArray();
            s.selectContainer = select;
            // GameScreen is created active, next to the select screen.
            s.gameContainer = Obj("GameScreen");
            s.endGameContainer = end;
            // The controls screen starts hidden. Game adds its help text to this object.
            s.ControlsChooser = Obj("ControlsScreen", null, false);
        });
    }

    static void Menu()
    {
        Add<GameSettings>(Obj("GameSettings"));
        var loading = Obj("Loading");
        var loadingScreen = Obj("LoadingScreen", loading);
        // The loading screen is a child of the object that carries LoadingScreen.
        Add<LoadingScreen>(loading, l => { l.dontDestroy = true; l.loadingScreen = loadingScreen; l.loadingLabel = Label("LoadingLabel", loadingScreen, ""); });
        var menuScreen = Obj("MenuScreen");
        Label("Title", menuScreen, "Main menu: call Menu Play");
        // Show reports this texture's WebCamTexture, if it has one, together with the device name.
        // Player.Main registers the devices "Back" and "Front".
        Add<WebCamHandler>(Add<UITexture>(Obj("CameraView", menuScreen)).gameObject);
        var sounds = Obj("Sounds");
        // The array elements are evaluated left to right. GetComponent therefore runs before
        // AddComponent and cannot return the source that AddComponent adds next.
        Add<SoundPlayer>(sounds, s => s.sources = new[] { s.oneShotSoundsSource = sounds.GetComponent<AudioSource>(), s.loopSoundSource = sounds.AddComponent<AudioSource>() });
        var choose = Obj("ChooseLevelScreen", null, false);
        // These names must match the keys in builders, because each one becomes the levelName of a
        // load button.
        string[] levels = { "LimitedFuel", "CollectedItem", "Checkpoints", "Taxi" };
        var modes = levels.Select(l => Button(l + "Mode", choose, "Mode: " + l, false)).ToArray();
        foreach (var level in levels)
            Add<LoadLevelOnClickAsync>(Button(level, choose, "click " + level), b => b.levelName = level);
        Add<Menu>(Obj("Menu"), m => { m.ChooseLevel = choose; m.MenuLevel = menuScreen; m.Modes = modes; });
        Add<FullScreenOption>(Obj("FullScreenOption"));
        // Both cameras sit at the root.
        Add<CheckAspectRatio>(Obj("AspectRatio"), a => { a.CameraHD = Cam("CameraHD", null); a.CameraTablet = Cam("CameraTablet", null); });
        Add<OpenUrl>(Button("OpenUrl", menuScreen, "Rate the game"), o => o.andoidURL = "market://details?id=com.example.driving");
        var controls = Obj("ControlsScreen", null, false);
        Label("ControlsHelp", controls, "call ControlsChooser SelectAcceleration or SelectSimpleControls");
        Add<ControlsChooser>(Obj("ControlsChooser"), c => c.controlsContainer = controls);
        var shop = Obj("ShopScreen");
        // Builds four shop buttons, "Car1".."Car4", with globalLock false, so each button carries
        // its own lock button.
        Shop(Enumerable.Range(1, 4).Select(i => Button("Car" + i, shop, "Car " + i)).ToArray(), false);
        // Builds one button per reward type, named "FreeReward" and "VideoReward". The wait is 600
        // seconds, ten minutes. The timer label is the button's own label, so TimeBasedItem.Awake
        // keeps "Free coins" or "Video coins" as the text to show when the reward is ready.
        foreach (var type in new[] { TypeOfReward.Free, TypeOfReward.Video })
            Add<TimeBasedItem>(Button(type + "Reward", shop, type + " coins"), t => { t.rewardType = type; t.waitTime = 600; t.timerLabel = t.GetComponent<UILabel>(); });
    }

    static void Game(GameType type)
    {
        var audio = Obj("Audio");
        Add<VRAudioPlayer>(audio, a =>
        {
            // Here too the existing source is read before the second one is added.
            a.oneShotSoundsSource = audio.GetComponent<AudioSource>();
            a.loopSoundSource = audio.AddComponent<AudioSource>();
            a.sources = new[] { a.oneShotSoundsSource, a.loopSoundSource };
        });
        // Four cars to choose from. This matches the four bodies and the four cockpit views below.
        var select = Select("Car", 4, "Round over");
        // Uses the global lock, so the select items share the ShopUI lock and video screens
        // instead of having their own.
        Shop(select.selectItems, true);
        var (game, end, controls) = (select.gameContainer, select.endGameContainer, select.ControlsChooser);
        // The Select helper created this controls screen hidden.
        Label("ControlsHelp", controls, "call GameUI SelectAcceleration or SelectSimpleControls");
        var confetti = Obj("Confetti", end);
        Add<ParticleSystemRenderer>(Add<ParticleSystem>(confetti).gameObject);
        Add<ParticleNoTimeScale>(confetti);
        Add<ScoreTextScript>(Label("ScoreText", game, "Good luck!").gameObject);

        // Scene3D starts inactive, so everything under it waits until a script shows it.
        var scene3D = Obj("Scene3D", null, false);
        var car = Car("Car", scene3D, "Player");
        // Bodies "Body1".."Body4" hide under the car, one for each car you can choose.
        var bodies = Enumerable.Range(1, 4).Select(i => Obj("Body" + i, car, false)).ToArray();
        var rig = Obj("CameraRig", scene3D);
        Add<AutoCam>(rig);
        var ground = Obj("Ground", scene3D);
        // The box's top face is at y = 0. It spans x -100..100 and z -50..150, which covers every
        // checkpoint and waypoint placed here.
        Add<BoxCollider>(ground, b => { b.center = new Vector3(0, -0.5f, 50); b.size = new Vector3(200, 1, 200); });
        // Only the Checkpoints mode gets checkpoints. It gets three hidden triggers, at (0, 40),
        // (30, 80) and (0, 120), each with a "Board" child. The other modes get an empty array.
        var checkpoints = type != GameType.Checkpoints ? new GameObject[0] : new[] { (0f, 40f), (30f, 80f), (0f, 120f) }.Select((p, i) =>
        {
            var c = Trigger("Checkpoint" + (i + 1), scene3D, p.Item1, p.Item2, false);
            Add<Checkpoint>(c, k => k.billBoardObject = Obj("Board" + (i + 1), c));
            return c;
        }).ToArray();
        // The pickup modes build a root "PickUp" object, whose Item child is a trigger at the
        // origin, and hand it to EngineHost.Prefab. Spawner then receives it as prefabPickUpItem.
        if (type != GameType.Checkpoints)
        {
            var prefab = Obj("PickUp");
            var item = Trigger("Item", prefab, 0, 0);
            var spawn = Add<PickUpItemsSpawn>(prefab, s => { s.itemModel = item; s.timeToRespawn = 5; });
            Add<PickUpItem>(item, p =>
            {
                p.ItemSpawn = spawn;
                p.itemSprite = item.AddComponent<SpriteRenderer>();
                // LimitedFuel shows a jerrycan. CollectedItem shows either a coin or a star.
                p.pickUpItemViews = (type == GameType.LimitedFuel ? new[] { "Jerrycan" } : new[] { "Coin", "Star" }).Select(Sprite).ToArray();
                p.isMoved = p.isRotate = true;
                p.speedRotation = p.speedMove = p.maxHeight = 1;
                p.minHeight = -1;
            });
            EngineHost.Prefab(prefab);
            Add<Spawner>(Obj("Spawner", scene3D), s => { s.parent = Obj("PickUps", scene3D); s.prefabPickUpItem = prefab; s.sizeX = s.sizeZ = 60; s.step = 10; s.positionY = 10; });
        }

        // The bot is also handed to EngineHost.Prefab for Traffic. Its tracker gets no circuit
        // here, and the stub tracker's Update does nothing while it has none.
        var bot = Obj("Bot");
        Add<WaypointProgressTracker>(bot);
        Add<Traffic>(Obj("Traffic"), t => { t.isEnable = true; t.botsPrefabs = new[] { EngineHost.Prefab(bot) }; });
        var route = Obj("Route", scene3D);
        // Four waypoints mark the corners of a rectangle: (-20, 20), (-20, 100), (40, 100) and
        // (40, 20). A tracker visits them in this order and then wraps back to the first.
        var points = new[] { (-20f, 20f), (-20f, 100f), (40f, 100f), (40f, 20f) }.Select((p, i) =>
        {
            var w = At(Obj("Waypoint" + (i + 1), route), p.Item1, p.Item2);
            w.AddComponent<MeshRenderer>();
            w.AddComponent<Waypoint>();
            return w.transform;
        }).ToArray();
        Add<WaypointCircuit>(route, c => c.waypoints = points);
        // Bots spawn at the first waypoint.
        Add<WaypointRoute>(route, r => { r.spawnPoints = new[] { points[0] }; r.itemPerRoute = 2; r.itemSpawnDelay = 5; });

        var simple = Obj("SimpleControls", game);
        // Gas and Brake give the "Vertical" axis +1 and -1; Left and Right give "Horizontal" -1
        // and +1. VehicleStandardInput reads these same two axis names.
        foreach (var (name, axis, value) in new[] { ("Gas", "Vertical", 1f), ("Brake", "Vertical", -1f), ("Left", "Horizontal", -1f), ("Right", "Horizontal", 1f) })
            Add<AxisTouchButtonNGUI>(Button(name, simple, "press " + name), b => { b.axisName = axis; b.axisValue = value; });
        var gear = Label("Gear", game, "P");
        var distance = Obj("DistancePanel", game);
        var itemsPanel = Obj("ItemsPanel", game);
        var checkpointPanel = Obj("CheckpointPanel", game);
        Add<GameUIController>(Obj("GameUI"), g =>
        {
            g.controlsContainer = controls;
            g.accelerometerControls = Button("AccelerometerControls", game, "Tilt to steer", false);
            g.simpleControls = simple;
            g.gearLabel = gear;
            g.distanceLabel = Label("Distance", distance, "0");
            g.speedometerSprite = Image("Needle", game, "Needle").transform;
        });
        Add<Speedometer>(Obj("Dash", game), s =>
        {
            s.Car = car.GetComponent<VehicleController>();
            s.speedometerAngles = new Vector2(132, -132);
            s.SpeedometerArrow = Image("DashNeedle", game, "Needle").transform;
            s.Gear = Label("DashGear", game, "P");
        });
        var wheel = Image("SteeringWheel", game, "SteeringWheel");
        Add<Rudder>(Obj("Rudder", game), r => { r.rudder = wheel; r.smooth = 10; });
        // The lever starts on the "LeverOff" sprite. VRGame.leverOff gets that same sprite, and
        // leverOn gets a new sprite named "LeverOn".
        var lever = Image("Lever", game, "LeverOff");
        Add<Lever>(lever.gameObject);
        var countdown = Image("Countdown", game, "", false);
        // There is only one score label, so BestScore.UpdateCurrentScore works here only with
        // index 0. The record label sits on the end screen.
        Add<BestScore>(Obj("BestScore"), b => { b.scoreLabels = new[] { Label("Score", game, "0") }; b.recordLabel = Label("Record", end, ""); });
        Add<TutorialMasterController>(Obj("Tutorial"), t => t.tutorials = new[] { Button("TutorialScreen", game, "Turn the key: call VRGame Engine", false) });

        Add<VRGame>(Obj("VRGame"), g =>
        {
            g.is2dMode = g.isOneCarController = g.isCountdown = true;
            g.gameType = type;
            g.distanceContainer = distance;
            g.collectedItemContainer = itemsPanel;
            g.checkpointContainer = checkpointPanel;
            g.checkpoints = checkpoints;
            // The arrow hides under the car. Show prints its y turn only while it is active.
            g.ArrowPointer = Obj("Arrow", car, false).transform;
            g.distanceLabel = Label("CheckpointDistance", checkpointPanel, "");
            g.timerIncreaseLabel = Label("Timer", checkpointPanel, "00:00");
            g.scene3D = scene3D;
            g.viewsCarInside = Enumerable.Range(1, 4).Select(i => Button("Inside" + i, game, "Cockpit of car " + i, false)).ToArray();
            g.bodies = bodies;
            // Both cameras sit under the AutoCam rig. The outside camera starts active and the
            // cockpit camera starts hidden.
            g.vehicleCamera = Cam("VehicleCamera", rig);
            g.insideCamera = Cam("InsideCamera", rig, false);
            g.resetButton = Button("ResetButton", game, "call VRGame ResetCar", false);
            g.carDummy = car;
            g.leverOff = lever.sprite2D;
            g.leverOn = Sprite("LeverOn");
            g.fuelSlider = Add<UISlider>(Obj("Fuel", distance));
            g.fuelValue = 1;
            g.factorFuelDecrease = 1;
            g.jerrycanValue = 0.3f;
            g.jerrycanValueRandom = 0.05f;
            g.helpFactorFuelSlider = 0.05f;
            // Only the Checkpoints mode gets the increasing timer, which fits BestScore treating a
            // lower Checkpoints score as the better one.
            g.isIncraseTimer = type == GameType.Checkpoints;
            g.timerDecreaseLabel = Label("TimeLeft", itemsPanel, "");
            g.timeToGameOver = 60;
            g.timerCountdown = 4;
            g.countdownSprite = countdown;
            // The tween runs on unscaled time from scale 2 to the stub's default target of 1 over
            // 0.5 seconds. For example, after 0.25 seconds the factor is 0.5 and the scale is 1.5.
            g.countdownScale = Add<TweenScale>(countdown.gameObject, t => { t.from = new Vector3(2, 2, 2); t.duration = 0.5f; });
            // There are four countdown images, the same number as timerCountdown.
            g.countdown = new[] { "3", "2", "1", "Go" }.Select(Sprite).ToArray();
            g.countDownSounds = new[] { Clip("CountdownGo"), Clip("CountdownBeep") };
            g.pickUpItemSound = Clip("PickUp");
            g.startEngine = Clip("StartEngine");
            g.cityNoise = Clip("CityNoise");
        });
    }

    static void Taxi()
    {
        var select = Select("Taxi", 2, "You ran over a passenger");
        select.New = true;
        Label("TaxiHelp", select.gameContainer, "Drive into a pick-up zone, then to the destination");
        var scene3D = Obj("Scene3D", null, false);
        // One inactive taxi for each select item, "TaxiCar1" and "TaxiCar2". TaxiGame.Open(index)
        // enables cars[index] and sets the time scale back to 1.
        var cars = select.selectItems.Select((_, i) => Car("TaxiCar" + (i + 1), scene3D, "Car")).ToArray();
        // Each tuple gives an order id, the zone position and the destination z. For order 1 the
        // zone is at (0, 20), the passenger at (3, 20) and the hidden destination at (0, 80). A
        // ride completes once the car comes within completeDistance (5) of the destination.
        foreach (var (id, x, z, toZ) in new[] { (1, 0f, 20f, 80f), (2, -30f, 40f, -20f) })
        {
            var order = Obj("Order" + id, scene3D);
            var passenger = Trigger("Passenger" + id, order, x + 3, z);
            passenger.AddComponent<Passenger>();
            Label("Waiting" + id, passenger, "A passenger waits");
            var zone = Trigger("PassZone" + id, order, x, z);
            zone.AddComponent<PassZone>();
            var destination = Trigger("Destination" + id, order, x, toZ, false);
            Label("Drop" + id, destination, "Drop the passenger here");
            Add<Order>(order, o => { o.id = id; o.Pass = passenger; o.PassZone = zone; o.Destination = destination; });
        }
        Shop(new GameObject[0], false);
        // TaxiGame.Awake sets the time scale to 0, so the round stays paused until Open.
        Add<TaxiGame>(Obj("TaxiGame"), t => { t.cars = cars; t.scene3D = scene3D; });
    }
}
