/*
 * Drives the race scenes through the shared test helpers: each test writes PlayerPrefs keys, loads
 * Menu or a level, steps frames of 0.1 seconds, then reads scene objects, UI text, saved keys and
 * the lines the ad code prints. The keys lapID and lap2ID hold the current race of Level1 and
 * Level2, and LevelComplete marks a won cup. The tests check how the scene manager reads and
 * rewrites these keys. Keys are written before Load so that the scene loaded next sees them.
 */
using System.Linq;
using GoogleMobileAds.Api;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RaceTests : GameTest
{
    [Fact]
    public void TheMenuShowsTheSavedCashAndStartsTheAds()
    {
        // The cash key is written in the setUp hook, which runs after StartMenu resets the engine
        // and before the Menu's first frame draws the cash text.
        StartMenu(menu => PlayerPrefs.SetInt("Cash", 350));
        Assert.Equal("Cash : 350$", Text("cashText"));
        // The cash text is already right after the first frame, but the ad checks need one more
        // frame.
        Frames(1);

        Assert.True(Field<BannerView>(Ads, "bannerView").loaded);
        Assert.True(Field<InterstitialAd>(Ads, "interstitial").IsLoaded());
        Assert.Contains("HandleRewardBasedVideoLoaded event received.", Printed());
        Assert.True(Advertisement.IsReady());
        Assert.True(HZInterstitialAd.IsAvailable());
    }

    [Fact]
    public void TheFirstRaceClearsTheCupAndSpawnsThePlayerWithItsOpponents()
    {
        // lapp3 is set to 1 so the test can see the race start clear it back to 0.
        PlayerPrefs.SetInt("lapp3", 1);
        Load("Level1");
        Frames(1);

        Assert.Equal("Laps : 1 / 4", Text("lapsDetail"));
        Assert.Equal(0, PlayerPrefs.GetInt("lapp3"));
        Assert.True(Scene.raceComp.activeSelf);
        // With no saved race, Level1 uses race one's pair of opponents, laps_Car0 and laps_Car1.
        Assert.Equal(new[] { "laps_Car0", "laps_Car1" }, Scene.opponentCar_GO.Select(car => car.name));
        Assert.Equal(Scene.PlayerCar_Pos[0].transform.position, Scene.playerGO.transform.position);
        // The camera starts at the spawned player's position.
        Assert.Equal(Scene.playerGO.transform.position, GameObject.Find("camera").transform.position);
    }

    /// <summary>
    /// Race 3 takes index 2 of PlayerCar_Pos and of levels_GO. In Level1 its opponents are
    /// laps_Car4 and laps_Car5, while Level2's third race has none.
    /// </summary>
    [Theory]
    [InlineData("Level1", "lapID", new[] { "laps_Car4", "laps_Car5" })]
    [InlineData("Level2", "lap2ID", new string[0])]
    public void TheThirdRaceTurnsOnItsOwnCarsAndLevelObjectAndSpawnsAtItsPoint(string level, string raceKey, string[] opponents)
    {
        PlayerPrefs.SetInt(raceKey, 3);
        Load(level);

        Assert.Equal(opponents, Scene.opponentCar_GO.Select(car => car.name));
        Assert.Equal(new[] { false, false, true, false }, Scene.levels_GO.Select(go => go.activeSelf));
        Assert.Equal(Scene.PlayerCar_Pos[2].transform.position, Scene.playerGO.transform.position);
    }

    /// <summary>
    /// Row one: a won cup (LevelComplete 1) with lapID 4 resets lapID to 0 and clears lapp4, and BG
    /// 1 mutes the music. Row two: without a won cup, lapID stays 4, lapp4 stays 1 and BG 0 leaves
    /// the music on.
    /// </summary>
    [Theory]
    [InlineData(1, 1, 0, true)]
    [InlineData(0, 0, 4, false)]
    public void AWonCupIsResetAtStartAndTheMusicFollowsBG(int levelComplete, int bg, int lapID, bool muted)
    {
        PlayerPrefs.SetInt("LevelComplete", levelComplete);
        PlayerPrefs.SetInt("lapID", 4);
        PlayerPrefs.SetInt("lapp4", 1);
        PlayerPrefs.SetInt("BG", bg);
        Load("Level1");

        Assert.Equal(lapID, PlayerPrefs.GetInt("lapID"));
        Assert.Equal(lapID == 0 ? 0 : 1, PlayerPrefs.GetInt("lapp4"));
        Assert.Equal(muted, Scene.bgMusic.mute);
    }

    [Fact]
    public void ThePositionFollowsTheCarsAndTheSidePanelNamesThemEverySecond()
    {
        // The side panel shows the player's own name as set here; the opponents' names carry a
        // leading space.
        PlayerPrefs.SetString("Player Name", "ME");
        Load("Level1");
        Frames(1);
        Assert.Equal("Position : 3/3", Text("playerPosText"));

        // Moving the player to z=1 takes first place. Twenty frames are two seconds, so the side
        // panel, refreshed once a second, catches up.
        Move("PlayerCar(Clone)", 0, 0, 1);
        Frames(20);
        Assert.Equal("Position : 1/3", Text("playerPosText"));
        Assert.Equal(new[] { "ME", " JOHN", " MIKE" }, Scene.sidePositionPanelText.Select(text => text.text));

        // Moving laps_Car1, shown as MIKE, to the origin puts it ahead of the player. Ten frames
        // give the panel one more refresh.
        Move("laps_Car1", 0, 0, 0);
        Frames(10);
        Assert.Equal(new[] { " MIKE", "ME", " JOHN" }, Scene.sidePositionPanelText.Select(text => text.text));
    }

    [Fact]
    public void EscapePausesAndResumesTimeSoundAndAdsButNotAfterTheFinish()
    {
        Load("Level1");
        // Clears what was printed so far, so the later read holds only the pause's ad lines.
        Printed();
        Engine.Press(KeyCode.Escape);
        Frames(1);

        Assert.True(Scene.pauseDialog.activeSelf);
        Assert.False(Scene.gamePlayGUI.activeSelf);
        Assert.Equal((0f, 0f), (Time.timeScale, AudioListener.volume));
        string ads = Printed();
        Assert.Contains("Unity Ads video", ads);
        Assert.Contains("AdMob banner", ads);

        // A second PauseFun call from the paused state resumes time and sound and hides the
        // banner.
        Scene.PauseFun();
        Assert.False(Scene.pauseDialog.activeSelf);
        Assert.True(Scene.gamePlayGUI.activeSelf);
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
        Assert.False(Field<BannerView>(Ads, "bannerView").shown);

        // Once the race is finished, PauseFun no longer opens the pause dialog.
        Scene.lapCompelte();
        Scene.PauseFun();
        Assert.False(Scene.pauseDialog.activeSelf);
    }

    [Fact]
    public void RestartReloadsTheRaceAndMenuReturnsToTheMenu()
    {
        Load("Level1");
        // After the restart this reference points to a destroyed object, which Unity's bool
        // conversion treats as false; that proves the scene was reloaded.
        MYSceneManager first = Scene;
        // Pausing first sets timeScale to 0, so reading 1 after the restart shows that restart
        // sets time back.
        Scene.PauseFun();
        Scene.restartBtnClick();
        Frames(1);

        Assert.False(first);
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Scene.pauseDialog.activeSelf);

        Scene.menuBtnClick();
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void GameOverStopsTheRaceAndShowsTheFailScreenWithAds()
    {
        Load("Level1");
        // Clears earlier output, so only the game-over ad lines are checked.
        Printed();
        Scene.gameFailFun();

        Assert.True(Scene.gameOverGUI.activeSelf);
        Assert.False(Scene.gamePlayGUI.activeSelf);
        Assert.Equal((0f, 0f), (Time.timeScale, AudioListener.volume));
        Assert.True(MYSceneManager.levelFailBool);
        string ads = Printed();
        Assert.Contains("Heyzap interstitial", ads);
        Assert.Contains("AdMob banner", ads);

        // Two Escape presses after game over open neither the pause dialog nor the gameplay UI,
        // and time stays stopped.
        Engine.Press(KeyCode.Escape);
        Frames(1);
        Engine.Press(KeyCode.Escape);
        Frames(1);
        Assert.False(Scene.pauseDialog.activeSelf || Scene.gamePlayGUI.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void TheFinishPaysOnceSavesTheResultAndStopsTheField()
    {
        Load("Level1");
        // Puts the player ahead for one frame, so it holds first place when the finish is called.
        Move("PlayerCar(Clone)", 0, 0, 1);
        Frames(1);
        // The finish is called twice to show that the 200 pay is added only once.
        Scene.lapCompelte();
        Scene.lapCompelte();

        Assert.Equal(200, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("Cash : 200$", Text("cashText"));
        Assert.Equal("Race 1 Complete", Text("raceCompText"));
        Assert.Equal("PlayerPos : 1/ 3", Text("lapCompPlayerPosText"));
        Assert.True(Scene.lapCompleteGoUI.activeSelf);
        Assert.Null(GameObject.Find("mapCamera"));
        // Race 1's result is saved as player 1st and the AI cars 2nd and 3rd, with the lapp1 flag
        // set.
        Assert.Equal((1, 2, 3, 1), (PlayerPrefs.GetInt("Lap1playerPos"), PlayerPrefs.GetInt("Lap1AIcar1"), PlayerPrefs.GetInt("Lap1AIcar2"), PlayerPrefs.GetInt("lapp1")));
        Assert.False(Scene.playerGO.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.All(Scene.opponentCar_GO, car =>
        {
            Assert.False(car.GetComponent<RCC_AICarController>().enabled);
            Assert.False(car.GetComponent<RCC_CarControllerV3>().canControl);
            Assert.Equal(RigidbodyConstraints.FreezeAll, car.GetComponent<Rigidbody>().constraints);
        });
    }

    /// <summary>
    /// Level1's race 4 pays 500, and Level2's races 3 and 4 pay 220 each. Only Level2's race 4 sets
    /// Level2Complete.
    /// </summary>
    [Theory]
    [InlineData("Level1", "lapID", 4, 500, 0)]
    [InlineData("Level2", "lap2ID", 3, 220, 0)]
    [InlineData("Level2", "lap2ID", 4, 220, 1)]
    public void TheFinishPaysByLevelAndRaceAndLevel2sLastRaceCompletesIt(string level, string raceKey, int race, int pay, int level2Complete)
    {
        PlayerPrefs.SetInt("LevelComplete", 1);
        PlayerPrefs.SetInt(raceKey, race);
        Load(level);
        Scene.lapCompelte();

        Assert.Equal(pay, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("Cash : " + pay + "$", Text("cashText"));
        Assert.Equal(level2Complete, PlayerPrefs.GetInt("Level2Complete"));
    }

    [Theory]
    [InlineData(2, 0, true, true)]
    [InlineData(2, 1, true, false)]
    [InlineData(1, 0, false, false)]
    public void TheCupIsWonWithThreeWinsOfFourAndTheSantaComesTheFirstTime(int winsBefore, int istTime, bool won, bool santa)
    {
        // Writes races 1 to 3: the first winsBefore races as wins (1) and the rest as seconds (2).
        // With winsBefore 2, Lap1 and Lap2 are 1 and Lap3 is 2, so winning race 4 makes three wins
        // and the cup. With 1, there are only two wins and the cup is lost.
        for (int race = 1; race <= 3; race++)
            PlayerPrefs.SetInt("Lap" + race + "playerPos", race <= winsBefore ? 1 : 2);
        // istTime 0 lets the santa appear. A won cup sets it to 1, so row two wins without a
        // santa.
        PlayerPrefs.SetInt("istTime", istTime);
        PlayerPrefs.SetInt("lapID", 4);
        Load("Level1");
        Move("PlayerCar(Clone)", 0, 0, 1);
        Frames(1);
        Scene.lapCompelte();

        Assert.Equal(won ? 1 : 0, PlayerPrefs.GetInt("LevelComplete"));
        Assert.Equal(won ? "You Win!!!!!!!!!!" : "You Lose  ! You need to Win atleast 3 Race", Text("finalRecordText0"));
        Assert.Equal((santa, santa), (Scene.santaClickMe.activeSelf, Scene.extraCamera.activeSelf));
        Assert.Equal(won ? 1 : 0, PlayerPrefs.GetInt("istTime"));
    }

    /// <summary>
    /// Saved 0 becomes 2. Saved 4 stays 4 without a won cup but becomes 0 after one. Level2's saved
    /// 2 becomes 3. Each row ends back in the Menu.
    /// </summary>
    [Theory]
    [InlineData("Level1", "lapID", 0, 0, 2)]
    [InlineData("Level1", "lapID", 4, 0, 4)]
    [InlineData("Level1", "lapID", 4, 1, 0)]
    [InlineData("Level2", "lap2ID", 2, 0, 3)]
    public void NextSavesTheFollowingRaceUpToFourAndAfterAWonCupANewCup(string level, string raceKey, int saved, int levelComplete, int next)
    {
        PlayerPrefs.SetInt("LevelComplete", levelComplete);
        PlayerPrefs.SetInt(raceKey, saved);
        Load(level);
        Scene.nextBTnClick();

        Assert.Equal(next, PlayerPrefs.GetInt(raceKey));
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void TheCarNearestThePosManagerIsFirst()
    {
        Load("Level1");
        // laps_Car1 at z=2, the player at z=5 and laps_Car0 at x=8. Places gives the player's
        // place and then each opponent's place in list order.
        Move("laps_Car1", 0, 0, 2);
        Move("PlayerCar(Clone)", 0, 0, 5);
        Move("laps_Car0", 8, 0, 0);
        (int, int, int) Places() => (posManager.playerPos, Scene.opponentCar_GO[0].GetComponent<computerCarPos>().computerCarNumber,
            Scene.opponentCar_GO[1].GetComponent<computerCarPos>().computerCarNumber);
        Frames(1);
        Assert.Equal((2, 3, 1), Places());

        // At z=6 the player is 1 away, laps_Car1 is 4 away and laps_Car0 is 10 away, so the order
        // becomes player, laps_Car1, laps_Car0.
        Move("posManager", 0, 0, 6);
        Frames(1);
        Assert.Equal((1, 3, 2), Places());
    }

    [Fact]
    public void TheGiftPays200AfterOneSecondThenHidesItsEffects()
    {
        PlayerPrefs.SetInt("Cash", 300);
        Load("Level1");
        Scene.santaClickMe.SetActive(true);
        BonusSanta santa = Scene.santaClickMe.GetComponent<BonusSanta>();
        santa.giftButtonClick();
        Assert.True(santa.flaresParticle.activeSelf);
        Assert.False(santa.handGo.activeSelf || santa.twinkleParticle.activeSelf);

        // Nine frames are 0.9 seconds: the cash is still 300 and the santa's upper part has risen
        // above y=4. The tenth frame pays the 200.
        Frames(9);
        Assert.Equal(300, PlayerPrefs.GetInt("Cash"));
        Assert.True(santa.upperPart.transform.position.y > 4);
        Frames(1);
        Assert.Equal(500, PlayerPrefs.GetInt("Cash"));
        Assert.True(santa.cashGo.activeSelf && santa.cashText.activeSelf);

        Frames(20);
        Assert.False(santa.flaresParticle.activeSelf || santa.giftGo.activeSelf);
    }
}
