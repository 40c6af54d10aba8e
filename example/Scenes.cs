// The six scenes, built as the scene files would hold them: the objects with the names, tags and wired
// fields that the scripts look up. Lanes run at x -10, 0 and 10; hurdles come from z 120 toward the car at 0.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

/// <summary>
/// Each registered action builds one scene when Player loads it by name; objects made here without
/// a parent are roots, which the next scene load kills unless they were marked persistent.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        NPSettings.Billing.Products = new[] { new BillingProduct { ProductIdentifier = "remove_ads" } };
        // Splash and MainMenu both call Globals, and each call creates a new GlobalGameObject and
        // SoundManager.
        Player.scenes["Splash"] = () => { Obj("SplashManager").AddComponent<SplashManager>(); Globals(); };
        Player.scenes["Loading1"] = () => Obj("LoadingManager").AddComponent<LoadingManager>();
        Player.scenes["MainMenu"] = MainMenu;
        Player.scenes["Loading2"] = () => Obj("LoadingManager2").AddComponent<LoadingManager2>();
        Player.scenes["MainGame"] = MainGame;
        Player.scenes["GameEnd"] = GameEnd;
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are offsets from the parent; an object
    /// made inactive is hidden from GameObject.Find and from show until it is activated.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Only onClick is wired, so press and release do nothing on such a button.
    /// </summary>
    static Button Btn(string name, Action click, GameObject parent = null)
    {
        var button = Obj(name, parent).AddComponent<Button>();
        button.onClick = click;
        return button;
    }

    /// <summary>
    /// Sizes are full widths, and two boxes overlap when each axis distance is under half their
    /// summed sizes: the car (3, 2, 5) and a hurdle (4, 2, 2) touch when |dx| &lt; 3.5, |dy| &lt; 2
    /// and |dz| &lt; 3.5.
    /// </summary>
    static void Box(GameObject g, float x, float y, float z, bool trigger = false)
    {
        var box = g.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
    }

    static Material[] Ground() => new[] { new Material { name = "Ground" }, new Material { name = "Road" } };

    static void Globals()
    {
        Obj("GlobalGameObject").AddComponent<GlobalGameObject>();
        var sound = Obj("SoundManager");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>().ButtonSound = new AudioClip { name = "ButtonSound" };
    }

    static void MainMenu()
    {
        var menu = Obj("MainMenuUIManager").AddComponent<MainMenuUIManager>();
        menu.Land = Ground();
        menu.Wheels = Enumerable.Range(1, 4).Select(i => Obj("Wheel" + i)).ToArray();
        menu.CarSpeed = 360;
        menu.highScore = Obj("HighScore").AddComponent<Text>();
        menu.totalDistance = Obj("TotalDistance").AddComponent<Text>();
        // PopForQuit starts inactive, so its OK and Cancel buttons cannot be found until it is
        // shown.
        menu.PopForQuit = Obj("PopForQuit", active: false);
        Btn("OK", menu.OkPressed, menu.PopForQuit);
        Btn("Cancel", menu.CancelPressed, menu.PopForQuit);
        Btn("Play", menu.OnClickPlayButton);
        Btn("RateUs", menu.OnClickRateUsButton);
        Btn("Privacy", menu.OnClickPrivacyButton);
        Btn("More", menu.OnClickMoreButton);
        Btn("RemoveAds", menu.removeAdsClicked);
        Btn("Restore", menu.restorePurchaseClicked);
        Obj("AdsInappManager").AddComponent<AdsInappManager>();
        Obj("CrossPromotion").AddComponent<CrossPromotion>();
        Globals();
    }

    static void GameEnd()
    {
        var over = Obj("GameOverUIManager").AddComponent<GameOverUIManager>();
        Btn("Replay", over.ReplayButtonClicked);
        Btn("MainMenu", over.MainMenuButtonClicked);
        Obj("AdsInappManager").AddComponent<AdsInappManager>();
    }

    static void MainGame()
    {
        var manager = Obj("GameManager");
        var game = manager.AddComponent<GameManager>();
        var steering = manager.AddComponent<CarMovement>();
        var ui = manager.AddComponent<MainGameUIManager>();

        var car = Obj("Car");
        car.tag = "Player";
        Box(car, 3, 2, 5);
        car.AddComponent<CollisionOnCar>().GameManager = manager;
        var popup = Obj("BonusPopup", active: false);
        popup.AddComponent<Animation>();
        // The bonus triggers are children of the car at x -8 and 8, so they move with it; a hurdle
        // in the next lane at x 10 lies 2 from BonusRight, under the half-sum 4, so it sets off
        // that trigger while |dz| < 2, yet it stays 10 from the car, beyond 3.5.
        foreach (var side in new[] { -8, 8 })
        {
            var bonus = Obj(side < 0 ? "BonusLeft" : "BonusRight", car, side);
            Box(bonus, 4, 2, 2, true);
            var points = bonus.AddComponent<BonusPoints>();
            points.GameManager = manager;
            points.bonus = popup;
        }

        var rig = Obj("CameraRig");
        rig.AddComponent<SmoothFollow>().target = car.transform;
        var camera = Obj("Main Camera", rig, 0, 1, 0);
        var shake = camera.AddComponent<CameraShake>();
        shake.camTransform = camera.transform;
        shake.shakeAmount = 0;

        var road = Obj("Road");
        var mid = Obj("MidCollider", road);
        // MidCollider sits at the road's origin, as does the car, so as built here their boxes
        // overlap (half-sums 2, 2 and 3).
        Box(mid, 1, 2, 1, true);
        mid.AddComponent<CollisionDetection>().Plane = road;
        // EndPoint lies 15 behind the car and spans 100 across, wider than all three lanes.
        Box(Obj("EndPoint", z: -15), 100, 10, 2);

        game.Car = car;
        game.Land = Ground();
        game.Score = Obj("Score").AddComponent<Text>();
        game.Testing = Obj("Distance").AddComponent<Text>();
        game.ReadyState = Obj("ReadyState");
        foreach (var step in new[] { "3", "2", "1", "Go" }) Obj(step, game.ReadyState, active: false);
        game.SpawnPoints = new[] { -10, 0, 10 }.Select(x => Obj("SpawnPoint", x: x, z: 120)).ToArray();
        // The hurdles are inactive templates; a copy that Instantiate makes with no parent comes
        // out active, so only the copies run PlaneMoving and collide.
        game.Hurdles = new[] { "Barrier", "Cone", "Tyres" }.Select(name =>
        {
            var hurdle = Obj(name, active: false);
            hurdle.tag = "hurdle";
            Box(hurdle, 4, 2, 2);
            hurdle.AddComponent<PlaneMoving>();
            return hurdle;
        }).ToArray();

        steering.Car = car;
        steering.Canvas = Obj("Canvas");
        steering.speed = 10;
        game.Pause = ui.Pause = Btn("Pause", ui.PauseButtonClicked);
        // The accelerator has no onClick, so click does nothing on it, while press and release
        // call GameManager's pointer handlers.
        game.Accelerator = ui.Accelerator = Btn("Accelerator", null);
        game.Accelerator.onPointerDown = game.OnPointerDown;
        game.Accelerator.onPointerUp = game.OnPointerUp;
        ui.PauseContainer = Obj("PauseContainer", active: false);
        Btn("Resume", ui.ResumeButtonClicked, ui.PauseContainer);
        Btn("Replay", ui.ReplayButtonClicked, ui.PauseContainer);
        Btn("MainMenu", ui.MainMenuButtonClicked, ui.PauseContainer);
        // The tutorial panels sit under an inactive Tutorial, so each needs both itself and
        // Tutorial active before its OK button can be found; when both OK buttons are active,
        // click OK reaches the accelerator one, which was made first.
        ui.Tutorial = Obj("Tutorial", active: false);
        ui.AcceleratorContainer = Obj("AcceleratorContainer", ui.Tutorial, active: false);
        Btn("OK", ui.AcceleratorOkPressed, ui.AcceleratorContainer);
        ui.Arrow = Obj("Arrow", ui.Tutorial, active: false);
        ui.TiltContainer = Obj("TiltContainer", ui.Tutorial, active: false);
        Btn("OK", ui.TiltOkPressed, ui.TiltContainer);
        ui.Mobile = Obj("Mobile", ui.Tutorial, active: false);
        Obj("AdsInappManager").AddComponent<AdsInappManager>();
    }
}
