/*
 * Drives the game through text commands handed to Host, one test per behaviour, and checks scene
 * objects, saved preferences, Player state and whatever the run writes to the console. The
 * constructor gives each test a fresh temporary prefs file, sends console output into a
 * StringWriter and starts the host on that file. Run clears that writer before each batch, so a
 * test sees only what its own commands printed. Game loads MainGame once the defaults exist, and
 * Ready waits out the countdown as well. Parallel runs are turned off because the console writer,
 * the billing flag and the scene state are shared statics.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the game, through the example's scenes and the stand-in's loop, then the rules they rest on.
public class JobTests : IDisposable
{
    readonly string prefs = Path.GetTempFileName();
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        // GetTempFileName creates the file empty; deleting it makes the host start as on a first
        // launch, with no saved prefs.
        File.Delete(prefs);
        Console.SetOut(output);
        Host.Start(prefs);
    }

    public void Dispose()
    {
        // The paid flag is static and outlives this test instance, so a paid test would otherwise
        // leak into the next one.
        Billing.AnswerPaid(false);
        File.Delete(prefs);
    }

    string Run(params string[] commands)
    {
        // Without this the returned text would also hold the output of earlier Run calls in the
        // same test.
        output.GetStringBuilder().Clear();
        foreach (var command in commands) Host.Run(command);
        return output.ToString();
    }

    static GameObject Find(string name) => GameObject.Find(name);

    // MainGame, loaded after the first frame has seeded the defaults; hurdles can be made to pass high above everything.
    GameManager Game(int tutorial = 1, bool untouched = true)
    {
        Run("wait 0.02");
        // Set after the seeding frame, because seeding writes Tutorial=0; 1 skips the tutorial and
        // goes straight to the countdown.
        PlayerPrefs.SetInt("Tutorial", tutorial);
        SceneManager.LoadScene("MainGame");
        Run("wait 0.02");
        var game = Find("GameManager").GetComponent<GameManager>();
        // Passing untouched as false keeps the spawn points at road height for tests that need
        // hurdles the car can hit or pass through.
        if (untouched) foreach (var point in game.SpawnPoints) point.transform.position += new Vector3(0, 100, 0);
        return game;
    }

    GameManager Ready(bool untouched = true)
    {
        var game = Game(1, untouched);
        // 4.1 seconds covers the 3, 2, 1, Go countdown, after which Pause and the accelerator are
        // enabled.
        Run("wait 4.1");
        return game;
    }

    [Fact]
    public void SplashThenLoadingThenMenuOnTime()
    {
        // Splash lasts about 6 s and Loading1 about 2 s: 5.98 still shows Splash, 6.02 shows
        // Loading1, 8.00 still Loading1 and 8.04 MainMenu, which is why other tests wait 8.1 to
        // reach the menu.
        Run("wait 5.98");
        Assert.Equal("Splash", Player.scene);
        Run("wait 0.04");
        Assert.Equal("Loading1", Player.scene);
        Run("wait 1.98");
        Assert.Equal("Loading1", Player.scene);
        Run("wait 0.04");
        Assert.Equal("MainMenu", Player.scene);
    }

    [Fact]
    public void FirstLaunchSeedsDefaultsOnceAndLaterCopiesRemoveThemselves()
    {
        Run("wait 0.02");
        // The seeded keys are written in this order on the first frame; the second start on the
        // same file must keep HighScore at 9 rather than reseed it to 0.
        Assert.Equal(new[] { "settingsDone00124=24179", "HighScore=0", "Tutorial=0", "TotalDistance=0" }, File.ReadAllLines(prefs));
        PlayerPrefs.SetInt("HighScore", 9);
        PlayerPrefs.Save();
        Host.Start(prefs);
        Run("wait 8.1");
        Assert.Equal(9, PlayerPrefs.GetInt("HighScore"));
        // After the second start exactly one GlobalGameObject may exist.
        Assert.Single(GameObject.all, g => g.name == "GlobalGameObject");
    }

    [Fact]
    public void ButtonsPlayTheirSoundFromTheOneSoundManager()
    {
        Run("wait 8.1");
        Assert.Contains("Sound: ButtonSound", Run("click Play"));
        Assert.Single(GameObject.all, g => g.name == "SoundManager");
    }

    [Fact]
    public void MenuShowsSavedStatsAndMoves()
    {
        Run("wait 0.02");
        PlayerPrefs.SetInt("HighScore", 7);
        PlayerPrefs.SetFloat("TotalDistance", 3.256f);
        // Prefs are changed after seeding but before the menu loads at about 8.04 s, so the menu
        // must show these values.
        Assert.Contains("Cross-promotion icon shown", Run("wait 8.1"));
        Assert.Equal(" 7", Find("HighScore").GetComponent<Text>().text);
        // The distance is shown with two decimals and a leading space: 3.256 becomes " 3.26".
        Assert.Equal(" 3.26", Find("TotalDistance").GetComponent<Text>().text);
        var menu = Find("MainMenuUIManager").GetComponent<MainMenuUIManager>();
        // A negative texture offset and a non-zero wheel rotation show that the menu scene
        // animates on its own.
        Assert.All(menu.Land, m => Assert.True(m.mainTextureOffset.y < 0));
        Assert.All(menu.Wheels, w => Assert.NotEqual(0, w.transform.rotation.x));
    }

    [Fact]
    public void EscapeOpensTheQuitPopupCancelClosesItOkQuits()
    {
        Run("wait 8.1");
        // The key is held across a frame before release; opening the quit popup also requests an
        // interstitial.
        Assert.Contains("Ad: interstitial", Run("down Escape", "wait 0.02", "up Escape"));
        Assert.NotNull(Find("PopForQuit"));
        Run("click Cancel");
        Assert.Null(Find("PopForQuit"));
        Assert.Contains("QUIT", Run("down Escape", "wait 0.02", "click OK"));
        Assert.True(Player.quit);
    }

    [Fact]
    public void PlayFadesThroughLoading2IntoTheGame()
    {
        Run("wait 8.1");
        var said = Run("click Play", "wait 0.02");
        Assert.Contains("Cross-promotion icon hidden", said);
        Assert.Contains("Ad: interstitial", said);
        Assert.Equal("Loading2", Player.scene);
        Run("wait 2.02");
        Assert.Equal("MainGame", Player.scene);
    }

    [Fact]
    public void RateUsPrivacyAndMoreAppsReachTheAdsInappManager()
    {
        Run("wait 8.1");
        // RemoveEmptyEntries drops the trailing newline, so the three clicks must print exactly
        // these lines in this order and nothing else.
        Assert.Equal(new[] { "Open: rate us", "Open: privacy policy", "Open: more apps" },
            Run("click RateUs", "click Privacy", "click More").Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void RemoveAdsAndRestoreWaitForTheStoreAndStayUnpaid()
    {
        // Billing answers one second after each request, so the products message needs longer than
        // the 8.1 s used to reach the menu.
        Assert.Contains("Totally 1 billing products information were received.", Run("wait 9.2"));
        Run("click RemoveAds", "wait 0.5");
        // 0.5 s after the click the store has not answered yet; by 1.1 s the unpaid FAILED answer
        // has closed the message.
        Assert.Equal("Please wait while processing your purchase...", GUI.shown);
        Run("wait 0.6");
        Assert.Null(GUI.shown);
        Run("click Restore", "wait 0.5");
        Assert.NotNull(GUI.shown);
        Run("wait 0.6");
        Assert.Null(GUI.shown);
        // An unpaid purchase fails and the restore gets an empty array, so neither may store the
        // purchase key.
        Assert.False(PlayerPrefs.HasKey("inAppPurchased"));
    }

    [Fact]
    public void PaidPurchaseOrRestoreRemovesTheAds()
    {
        Run("wait 8.1");
        // From here Billing answers PURCHASED or RESTORED with SUCCESS; Dispose sets it back.
        Billing.AnswerPaid(true);
        Assert.Contains("Ad: banner hidden", Run("click RemoveAds", "wait 1.1"));
        Assert.Equal(1, PlayerPrefs.GetInt("inAppPurchased"));
        // Cleared so the restore has to store the key again on its own.
        PlayerPrefs.SetInt("inAppPurchased", 0);
        Assert.Contains("Ad: banner hidden", Run("click Restore", "wait 1.1"));
        Assert.Equal(1, PlayerPrefs.GetInt("inAppPurchased"));
        // Once paid, opening the quit popup must not request any ad.
        Assert.DoesNotContain("Ad:", Run("down Escape", "wait 0.02"));
    }

    [Fact]
    public void FirstRunTutorialLeadsIntoTheCountdown()
    {
        // Tutorial 0 shows the tutorial first; the countdown's "3" must not appear until both OK
        // clicks close it and store Tutorial=1.
        Game(tutorial: 0);
        Run("wait 0.1");
        Assert.NotNull(Find("AcceleratorContainer"));
        Assert.NotNull(Find("Arrow"));
        Assert.Null(Find("3"));
        Run("click OK");
        Assert.NotNull(Find("TiltContainer"));
        Assert.NotNull(Find("Mobile"));
        Assert.Null(Find("AcceleratorContainer"));
        Run("click OK");
        Assert.Null(Find("Tutorial"));
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        Assert.NotNull(Find("3"));
    }

    [Fact]
    public void CountdownShowsEachStepThenStartsTheRun()
    {
        var game = Game();
        Run("wait 0.5");
        Assert.NotNull(Find("3"));
        Assert.Contains("Pause is locked", Run("click Pause"));
        Run("wait 1");
        Assert.Null(Find("3"));
        Assert.NotNull(Find("2"));
        // 0.5 + 1 + 2.6 = 4.1 s after loading, the countdown is over and only the first hurdle has
        // been spawned.
        Run("wait 2.6");
        Assert.Null(Find("Go"));
        Assert.True(game.Pause.interactable && game.Accelerator.interactable);
        Assert.Single(GameObject.all, g => g.name.EndsWith("(Clone)"));
    }

    [Fact]
    public void PedalOrWSpeedsUpAndLettingGoStopsTheRun()
    {
        var game = Ready();
        Run("down W", "wait 2");
        // Two seconds of W bring scrollSpeed to about 0.01, and the Testing text follows
        // TotalDistance with two decimals.
        Assert.InRange(game.scrollSpeed, 0.009f, 0.011f);
        var distance = PlayerPrefs.GetFloat("TotalDistance");
        Assert.Equal(" " + distance.ToString("F2"), game.Testing.text);
        Assert.True(distance > 0 && game.Land[0].mainTextureOffset.y < 0);
        Run("up W", "wait 2.5");
        // After letting go the speed drops below zero and the distance must stop changing.
        Assert.True(game.scrollSpeed < 0);
        var stopped = game.Testing.text;
        Run("wait 0.5");
        Assert.Equal(stopped, game.Testing.text);
        Run("press Accelerator", "wait 1");
        Assert.True(game.scrollSpeed > 0);
    }

    [Fact]
    public void ScoreAPointEachTenSecondsOnTopOfTheStoredHighScore()
    {
        var game = Game();
        PlayerPrefs.SetInt("HighScore", 5);
        // The countdown is waited out before W; a point needs ten seconds of driving, so 9.9 s
        // gives 0 and 10.1 s gives 1, stored as 5 + 1 = 6.
        Run("wait 4.1", "down W", "wait 9.9");
        Assert.Equal(0, game.ScoreInt);
        Run("wait 0.2");
        Assert.Equal(" 1", game.Score.text);
        Assert.Equal(6, PlayerPrefs.GetInt("HighScore"));
    }

    [Fact]
    public void AtFiftySecondsHurdlesAndSteeringGetFaster()
    {
        var game = Ready();
        // Speed is 0.4 at 49.8 s of driving and 0.6 at 50.2 s, when the car's steering speed
        // becomes 10.5.
        Run("down W", "wait 49.8");
        Assert.Equal(0.4f, game.Speed);
        Run("wait 0.4");
        Assert.Equal(0.6f, game.Speed, 4);
        Assert.Equal(10.5f, game.GetComponent<CarMovement>().speed);
    }

    [Fact]
    public void HurdlesSpawnEveryTwoSecondsMoveInAndGoAtEndPoint()
    {
        var game = Ready(untouched: false);
        game.Car.transform.position = new Vector3(5, 0, 0);
        var first = GameObject.all.Single(g => g.name.EndsWith("(Clone)"));
        Assert.Contains(game.SpawnPoints, p => p.transform.position.x == first.transform.position.x);
        // After 2.1 s a second hurdle appears at a different point with a different name, and it
        // is farther along z because the first has already moved in.
        Run("down W", "wait 2.1");
        var second = GameObject.all.Last(g => g.name.EndsWith("(Clone)"));
        Assert.NotEqual(first.name, second.name);
        Assert.NotEqual(first.transform.position.x, second.transform.position.x);
        Assert.True(first.transform.position.z < second.transform.position.z);
        Run("wait 6");
        // Unity's bool conversion is false for a destroyed object, so this checks the first hurdle
        // is gone after 8.1 s.
        Assert.False(first);
    }

    [Fact]
    public void SpawnNeverRepeatsTheLastPointOrKind()
    {
        var game = Game();
        for (int i = 0; i < 50; i++)
        {
            // HurdleGenerator is called directly; each call must choose a current and current1
            // different from the previous ones.
            int kind = game.current, point = game.current1;
            game.HurdleGenerator();
            Assert.NotEqual(kind, game.current);
            Assert.NotEqual(point, game.current1);
        }
    }

    [Fact]
    public void KeysSteerTheCarWithinTheRoad()
    {
        var car = Ready().Car.transform;
        Run("down W", "down D", "wait 0.5");
        // 0.5 s of D moves the car 5 units; after 2 more seconds it stops near 11.7, and 3 s of A
        // stops it near -13.2, so the two road edges differ.
        Assert.Equal(5, car.position.x, 3);
        Run("wait 2");
        Assert.InRange(car.position.x, 11.6f, 11.81f);
        Run("up D", "down A", "wait 3");
        Assert.InRange(car.position.x, -13.31f, -13.1f);
    }

    [Fact]
    public void TiltPastTheDeadZoneSteersAndNothingSteersWhileStopped()
    {
        var car = Ready().Car.transform;
        // Tilt and D both do nothing while the car stands still.
        Run("tilt 0.5", "down D", "wait 0.5", "up D");
        Assert.Equal(0, car.position.x);
        // 0.19 is inside the dead zone, 0.2 steers as far as the D key in 0.5 s, and -0.2 brings
        // it back to 0.
        Run("down W", "tilt 0.19", "wait 0.5");
        Assert.Equal(0, car.position.x);
        Run("tilt 0.2", "wait 0.5");
        Assert.Equal(5, car.position.x, 3);
        Run("tilt -0.2", "wait 0.5");
        Assert.Equal(0, car.position.x, 3);
    }

    [Fact]
    public void HurdleThroughTheBonusTriggerAddsTwoOnlyWhileMoving()
    {
        var game = Ready(untouched: false);
        // A hurdle passing while stopped scores nothing; one passing while W is held adds 2 and
        // shows a popup that is gone 2 s later.
        UnityEngine.Object.Instantiate(game.Hurdles[0], new Vector3(10, 0, 6), Quaternion.identity);
        Run("wait 0.5");
        Assert.Equal(0, game.ScoreInt);
        UnityEngine.Object.Instantiate(game.Hurdles[0], new Vector3(-10, 0, 10), Quaternion.identity);
        Run("down W", "wait 0.5");
        Assert.Equal(2, game.ScoreInt);
        Assert.NotNull(Find("BonusPopup"));
        Run("wait 1.5");
        Assert.Null(Find("BonusPopup"));
    }

    [Fact]
    public void CrashStopsTheRunShakesTheCameraThenGameEnd()
    {
        var game = Ready(untouched: false);
        var camera = Find("Main Camera").GetComponent<CameraShake>();
        var rest = camera.transform.localPosition;
        Run("down W", "down D", "wait 0.1");
        // A hurdle 4 units ahead of the car must register a collision within 0.1 s and move the
        // camera off its rest.
        UnityEngine.Object.Instantiate(game.Hurdles[0], game.Car.transform.position + new Vector3(0, 0, 4), Quaternion.identity);
        Run("wait 0.1");
        Assert.True(game.IsCarCollide);
        Assert.NotEqual(rest, camera.transform.localPosition);
        var (x, distance) = (game.Car.transform.position.x, game.Testing.text);
        Run("wait 0.6");
        // 0.6 s later the car's x and the distance are frozen, scrollSpeed is -1 and the scene is
        // unchanged; 0.2 s after that the shake is 0 and GameEnd is loaded.
        Assert.Equal((x, distance, -1f), (game.Car.transform.position.x, game.Testing.text, game.scrollSpeed));
        Assert.Equal("MainGame", Player.scene);
        Run("wait 0.2");
        Assert.Equal(0, camera.shakeAmount);
        Assert.Equal("GameEnd", Player.scene);
    }

    [Fact]
    public void CameraFollowsTheCarAndShakesAboutItsRest()
    {
        var car = Ready().Car.transform;
        var rig = Find("CameraRig").transform;
        var shake = Find("Main Camera").GetComponent<CameraShake>();
        Run("down W", "down D", "wait 0.5");
        // The rig keeps the car's x, stays 10 units behind it in z and about 5 units up.
        Assert.Equal((car.position.x, car.position.z - 10), (rig.position.x, rig.position.z));
        Assert.Equal(5, rig.position.y, 2);
        var rest = shake.transform.localPosition;
        shake.shakeAmount = 0.7f;
        Run("wait 0.02");
        // A shake amount of 0.7 moves the camera by a non-zero offset of at most 0.7 from rest; 0
        // puts it back exactly.
        Assert.InRange((shake.transform.localPosition - rest).magnitude, 1e-6f, 0.7f);
        shake.shakeAmount = 0;
        Run("wait 0.02");
        Assert.Equal(rest, shake.transform.localPosition);
    }

    [Fact]
    public void PauseFreezesTheRunAndResumeRerunsTheCountdown()
    {
        var game = Ready();
        Run("down W", "wait 1");
        Assert.Contains("Ad: interstitial", Run("click Pause"));
        var time = Time.time;
        Run("wait 1");
        // While paused Time.time does not advance and scrollSpeed holds at -1.
        Assert.Equal((time, -1f), (Time.time, game.scrollSpeed));
        Assert.NotNull(Find("PauseContainer"));
        Run("up W", "click Resume");
        // Resume restores timeScale to 1, sets scrollSpeed to 0.0001 and reruns the countdown with
        // Pause and the accelerator disabled until it ends 4.1 s later.
        Assert.Equal((1f, 0.0001f), (Time.timeScale, game.scrollSpeed));
        Assert.NotNull(Find("3"));
        Assert.False(game.Pause.interactable || game.Accelerator.interactable);
        Run("wait 4.1");
        Assert.True(game.Pause.interactable);
    }

    [Fact]
    public void PauseMenuReplayAndMainMenuRestoreTime()
    {
        Ready();
        Run("click Pause", "click Replay", "wait 0.02");
        Assert.Equal((1f, "Loading2"), (Time.timeScale, Player.scene));
        // 2.02 s through Loading2 and 4.1 s of countdown before pausing again, this time for
        // MainMenu.
        Run("wait 2.02", "wait 4.1", "click Pause", "click MainMenu", "wait 0.02");
        Assert.Equal((1f, "MainMenu"), (Time.timeScale, Player.scene));
    }

    [Fact]
    public void GameOverAsksForAnAdAndLeadsBackToTheGameOrTheMenu()
    {
        Run("wait 0.02");
        PlayerPrefs.SetInt("Tutorial", 1);
        SceneManager.LoadScene("GameEnd");
        // GameEnd is loaded directly and requests an interstitial within 0.04 s; Replay goes
        // through Loading2 and, with Tutorial at 1, straight into the countdown.
        Assert.Contains("Ad: interstitial", Run("wait 0.04"));
        Run("click Replay", "wait 0.02");
        Assert.Equal("Loading2", Player.scene);
        Run("wait 2.1");
        Assert.NotNull(Find("3"));
        SceneManager.LoadScene("GameEnd");
        Run("wait 0.04");
        Assert.Contains("Ad: interstitial", Run("click MainMenu", "wait 0.02"));
        Assert.Equal("MainMenu", Player.scene);
    }

    [Fact]
    public void OnlyThePlayerTouchingTheMidColliderIsLogged()
    {
        var game = Game(untouched: false);
        // At start the car touches the mid collider and is logged; moved to x=5, a hurdle passing
        // through the middle must not be logged.
        Assert.Contains("Mid Collider", Run("wait 0.04"));
        game.Car.transform.position = new Vector3(5, 0, 0);
        UnityEngine.Object.Instantiate(game.Hurdles[0], new Vector3(0, 0, 3), Quaternion.identity);
        Assert.DoesNotContain("Mid Collider", Run("wait 0.5"));
    }
}
