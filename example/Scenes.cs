/*
 * Builds the Menu scene and one shared level layout in code, then registers them with Engine in
 * build order. Menu is index 0, and Level1 and Level2 are 1 and 2 with the same content. Each
 * builder only creates objects and fills the managers' public fields. Engine.Load runs the builder
 * with waking held back and then wakes every active object, so no Awake sees a half-filled scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code in place of the scene files: each object is named after the
/// field that it fills. The finish, where posManager stands, is at the origin.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.AddScene("Menu", BuildMenu);
        Engine.AddScene("Level1", BuildLevel);
        Engine.AddScene("Level2", BuildLevel);
    }

    /// <summary>
    /// An object made inactive here is not woken by Load; its components get Awake only when
    /// SetActive(true) is later called on it.
    /// </summary>
    static GameObject Make(string name, bool active = true, string tag = null)
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.SetActive(active);
        return go;
    }

    static Text MakeText(string name) => Make(name).AddComponent<Text>();

    static void BuildMenu()
    {
        // Each load of Menu makes a new AdsManager object, beside any object that survived the
        // previous load.
        Make("AdsManager").AddComponent<AdsManager>();
        MenuManager menu = Make("MenuManager").AddComponent<MenuManager>();
        menu.loading_text = MakeText("loading_text");
        menu.cashText = MakeText("cashText");
        menu.admobBannerID = "admob-banner";
        menu.admobInterstitialID = "admob-interstitial";
        menu.admobRewardedVideoID = "admob-rewarded";
        menu.unityAdsID = "unity-game";
        menu.heyzapID = "heyzap-publisher";
    }

    static void BuildLevel()
    {
        // Built first so that the places are worked out before MYSceneManager shows them.
        Make("posManager").AddComponent<posManager>();
        MYSceneManager scene = Make("MYSceneManager").AddComponent<MYSceneManager>();
        scene.lapsDetail = MakeText("lapsDetail");
        scene.playerPosText = MakeText("playerPosText");
        scene.raceCompText = MakeText("raceCompText");
        scene.lapCompPlayerPosText = MakeText("lapCompPlayerPosText");
        scene.cashText = MakeText("cashText");
        scene.sidePositionPanelText = Enumerable.Range(0, 3).Select(i => MakeText("sidePositionPanelText" + i)).ToArray();
        scene.finalRecordText = new[] { MakeText("finalRecordText0") };
        scene.lapCompleteGoUI = Make("lapCompleteGoUI", false);
        scene.gameOverGUI = Make("gameOverGUI", false);
        scene.pauseDialog = Make("pauseDialog", false);
        scene.gamePlayGUI = Make("gamePlayGUI");
        scene.rallyCom = Make("rallyCom", false);
        scene.raceComp = Make("raceComp", false);
        scene.extraCamera = Make("extraCamera", false);
        scene.santaClickMe = Make("santaClickMe", false);

        BonusSanta santa = scene.santaClickMe.AddComponent<BonusSanta>();
        santa.upperPart = Make("upperPart");
        santa.giftGo = Make("giftGo");
        santa.handGo = Make("handGo");
        santa.twinkleParticle = Make("twinkleParticle");
        santa.flaresParticle = Make("flaresParticle", false);
        santa.cashGo = Make("cashGo", false);
        santa.cashText = Make("santaCashText", false);

        // Two opponents a race, ahead of the player's spawn points.
        scene.laps_Car = Enumerable.Range(0, 8).Select(i =>
        {
            // The opponents start inactive, so the tag lookups in posManager skip them until they
            // are turned on.
            GameObject car = Make("laps_Car" + i, false, "computerCAr");
            // Even cars stand at (0, 0, 45) and odd ones at (1, 0, 48). That is 45 and about 48.01
            // from the origin, both nearer than any spawn point at z 50.
            car.transform.position = new Vector3(i % 2, 0, 45 + 3 * (i % 2));
            car.AddComponent<computerCarPos>();
            car.AddComponent<RCC_AICarController>();
            car.AddComponent<RCC_CarControllerV3>();
            car.AddComponent<Rigidbody>();
            return car;
        }).ToArray();
        scene.levels_GO = Enumerable.Range(0, 4).Select(i => Make("levels_GO" + i, false)).ToArray();

        GameObject playerCar = Make("PlayerCar", true, "Player");
        playerCar.AddComponent<RCC_CarControllerV3>();
        // MakePrefab drops the car from the scene list, so Load's waking loop and GameObject.Find
        // skip it and its controller never wakes. Copies made by Instantiate keep the Player tag.
        scene.PlayerCar_GO = new[] { Engine.MakePrefab(playerCar) };
        scene.PlayerCar_Pos = Enumerable.Range(0, 4).Select(i =>
        {
            GameObject spawn = Make("PlayerCar_Pos" + i);
            // Spawn i stands at (i, 0, 50), so spawn 0 is exactly 50 from the finish and the
            // others slightly farther.
            spawn.transform.position = new Vector3(i, 0, 50);
            return spawn;
        }).ToArray();

        scene.record = new int[3];
        scene.bgMusic = Make("bgMusic").AddComponent<AudioSource>();
        Make("camera").AddComponent<RCC_Camera>();
        Make("mapCamera");
    }
}
