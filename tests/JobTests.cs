/*
 * Runs the game end to end through the host's typed commands and checks scenes, objects, saves,
 * ads and analytics after each step. Each test gets a fresh temporary save folder, points the game
 * at it and boots from scene 0. Every command goes through Run, which fails the test as soon as
 * the host answers anything but an empty string. Helpers look objects up by name in the live
 * scene, and reflection reaches a few private fields. Tests run one at a time, because the game
 * state they drive is static.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ByteDance.Union;
using Tianti;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the game, driven by the host's typed lines. Each test starts the game from
/// scene 0 with its own empty save folder.
/// </summary>
public class JobTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test writes to its own folder; the "mao"
    /// prefix is only the folder name.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory("mao").FullName;

    public JobTests()
    {
        // Set before Boot so files the game writes land where Saved and the File checks look.
        Application.persistentDataPath = folder;
        Host.Boot();
    }

    /// <summary>
    /// Deletes recursively, so save files and analytics.log go with the folder.
    /// </summary>
    public void Dispose() => Directory.Delete(folder, true);

    static GameManager Game => GameManager.gameManager;
    static string Scene => SceneManager.GetActiveScene().name;
    static Example Ads => Find("Main Camera").GetComponent<Example>();
    /// <summary>
    /// Returns null when no object has that name, which the Assert.Null checks rely on; At and
    /// Children throw instead.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name);
    static Vector3 At(string name) => Find(name).transform.position;
    /// <summary>
    /// Counts direct children only, by enumerating the Transform.
    /// </summary>
    static int Children(string name) => Find(name).transform.Cast<Transform>().Count();
    string Saved(string file) => File.ReadAllText(Path.Combine(folder, file));

    static void Run(params string[] lines)
    {
        // A non-empty reply is the host's error text. It appears in the assertion message, and no
        // later line runs.
        foreach (string line in lines) Assert.Equal("", Host.Run(line));
    }

    [Fact]
    public void HoldingStacksPiecesUnderTheHeadWhileRunning()
    {
        Run("tap GameManager SelectLevel 0");
        float x = At("mao").x;
        Run("hold 20");
        // Twenty held steps move mao two units right, checked to three decimals.
        Assert.Equal(x + 2, At("mao").x, 3);
        // Four pieces stack one unit apart, y from -3 up to 0, and no fifth piece exists yet.
        Assert.Equal(new[] { -3f, -2f, -1f, 0f }, new[] { "0", "1", "2", "3" }.Select(n => At(n).y));
        Assert.Null(Find("4"));
        Assert.Equal(1, At("tou").y);
        // Only the banner has been shown at this point.
        Assert.Equal(new object[] { "banner" }, Ads.shown);
    }

    [Fact]
    public void NoPieceOnceTheHeadReaches5Point5()
    {
        // Sixty held steps make pieces up to "8" and never a "9".
        Run("tap GameManager SelectLevel 0", "hold 60");
        Assert.NotNull(Find("8"));
        Assert.Null(Find("9"));
    }

    [Fact]
    public void WithoutTheAdScriptTheGameGoesOn()
    {
        // Takes the Example component out of the camera's private component list, so later lookups
        // no longer find it.
        Run("tap GameManager SelectLevel 0");
        ((System.Collections.Generic.List<Component>)typeof(GameObject).GetField("components", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(Find("Main Camera"))).Remove(Ads);
        Run("hold 1");
        Assert.NotNull(Find("0"));
        Run("hit tou dici", "step 100");
        Assert.Equal(0, Time.timeScale);
        // The save is deleted first so the Exists check proves the tap wrote it.
        File.Delete(Path.Combine(folder, "gamesave7.save"));
        Run("tap GameManager ShowRewardAd2");
        Assert.True(File.Exists(Path.Combine(folder, "gamesave7.save")));
    }

    [Fact]
    public void PiecesStayOnObstaclesCoinsCountAndTheFinishClears()
    {
        // After hitting pzt, piece 0 is parented to StackRoot rather than the player.
        Run("tap GameManager SelectLevel 0", "hold 1", "hit 0 pzt");
        Assert.Same(Find("StackRoot").transform, Find("0").transform.parent);
        // Piece 0 survives 1490 steps after the hit and is gone ten steps later.
        Run("step 1490");
        Assert.NotNull(Find("0"));
        Run("step 10", "hit tou jinbi");
        Assert.Null(Find("0"));
        Assert.Null(Find("jinbi"));
        Assert.Equal(1, Game.CoinsPerLevel);
        Run("hit tou zhondian");
        Assert.True(Game.isjs && Game.LevelCleared);
    }

    [Theory]
    [InlineData("pzt")]
    [InlineData("dici")]
    [InlineData("chujie")]
    public void TheHeadHittingAnObstacleSpikeOrBoundsFails(string other)
    {
        // Each of the three names ends the run (isjs) without a clear.
        Run("tap GameManager SelectLevel 0", "hit tou " + other);
        Assert.True(Game.isjs);
        Assert.False(Game.LevelCleared);
    }

    [Fact]
    public void AHitBelowTheSideNormalOrTooFarApartLeavesThePieceOnThePlayer()
    {
        // Neither a hit at -0.2 nor a hit with ydpzt detaches piece 0 from mao.
        Run("tap GameManager SelectLevel 0", "hold 1", "hit 0 pzt -0.2", "hit 0 ydpzt");
        Assert.Same(Find("mao").transform, Find("0").transform.parent);
    }

    [Fact]
    public void AFailedRunKnocksTheHeadBackThenOpensThePanel()
    {
        // One hit gives the fail sound, the effect, the swjl01 save and a leftward push on tou.
        Run("tap GameManager SelectLevel 0", "hit tou pzt");
        AudioSource sound = Find("mao").GetComponent<AudioSource>();
        Assert.True(sound.isPlaying && sound.clip.name == "shibai");
        Assert.NotNull(Find("shibaitx(Clone)"));
        Assert.True(File.Exists(Path.Combine(folder, "swjl01.save")));
        Assert.True(Find("tou").GetComponent<Rigidbody2D>().velocity.x < 0);
        // After 98 steps tou's angle is 198 and jiesuan is still absent; one more step opens it.
        Run("step 98");
        Assert.Equal(198, Find("tou").transform.localEulerAngles.z, 3);
        Assert.Null(Find("jiesuan"));
        Run("step 1");
        Assert.NotNull(Find("jiesuan"));
    }

    [Fact]
    public void AClearedNewestLevelShows100CoinsAndPauses()
    {
        // After 100 steps the clear shows x100 and the next-level button, and sets timeScale to 0.
        Run("tap GameManager SelectLevel 0", "hit tou zhondian", "step 100");
        Assert.Equal("chenggong", Find("mao").GetComponent<AudioSource>().clip.name);
        Assert.True(Find("lizi").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal("x100", Find("jbtext").GetComponent<Text>().text);
        Assert.Equal("chenggong", Find("lihui").GetComponent<Image>().sprite.name);
        Assert.NotNull(Find("xiayiguan"));
        Assert.Null(Find("chongwan"));
        Assert.Equal(0, Time.timeScale);
        // The interstitial still appears exactly once during 40 further steps while time is
        // paused.
        Run("step 40");
        Assert.Single(Ads.shown, "interstitial");
        Assert.EndsWith("onPassFail True\nonSubEnd 1\n", Saved("analytics.log"));
    }

    [Fact]
    public void AFailedRunOffersTheRewardAd()
    {
        Run("tap GameManager SelectLevel 0", "hit tou dici", "step 100");
        Assert.NotNull(Find("chongwan"));
        Assert.Null(Find("xiayiguan"));
        Assert.Equal("shibai", Find("lihui").GetComponent<Image>().sprite.name);
        Assert.Contains("reward", Ads.shown);
    }

    [Fact]
    public void AReplayedLevelGives20CoinsAndUnlocksNothing()
    {
        // With level 2 already unlocked, clearing level 0 is a replay: 20 coins, and UnlockedLevel
        // stays 2.
        Game.UnlockedLevel = 2;
        Run("tap GameManager SelectLevel 0", "hit tou zhondian", "step 100");
        Assert.Equal("x20", Find("jbtext").GetComponent<Text>().text);
        // Coins are counted only once GoToMainMenu is tapped.
        Run("tap GameManager GoToMainMenu");
        Assert.Equal((20, 2), (Game.jinbi, Game.UnlockedLevel));
    }

    [Fact]
    public void TheLevelStartsWithTheEquippedHeadAndBody()
    {
        Game.HeadIndex = 2;
        Game.BodyIndex = 1;
        // Level index 4 is reported as onSubStart 5, and its zhondian stands at x 140.
        Run("tap GameManager SelectLevel 4", "hold 1");
        Assert.Same(Find("toushi").transform, Find("maozi2(Clone)").transform.parent);
        Assert.Equal("yifu1(Clone)", Find("0").transform.Find("pifu").GetChild(0).name);
        Assert.Equal(140, At("zhondian").x);
        Assert.EndsWith("onSubStart 5\n", Saved("analytics.log"));
        // Selecting 16 leads to shouye instead of a level scene.
        Run("tap GameManager SelectLevel 16");
        Assert.Equal("shouye", Scene);
    }

    [Fact]
    public void EveryScreenIsReachedWithProgressKept()
    {
        // Order matters: NextLevel runs straight after SelectLevel 0, which leaves CurrentLevel
        // and UnlockedLevel both at 1.
        foreach (var (line, scene) in new[] { ("LoadHeadScene", "tousd"), ("LoadBodyScene", "pfsd"), ("LoadCraftScene", "wjjz"),
            ("RestartLevel", "wjjz"), ("GoToMainMenu", "shouye"), ("StartGame", "gqxz"), ("SelectLevel 0", "SampleScene"), ("NextLevel", "SampleScene") })
        {
            Run("tap GameManager " + line);
            Assert.Equal(scene, Scene);
        }
        Assert.Equal((1, 1), (Game.CurrentLevel, Game.UnlockedLevel));
        Run("tap GameManager ResetProgress");
        // ResetProgress writes UnlockedLevel 0 into the JSON save at once.
        Assert.Contains("\"UnlockedLevel\":0", Saved("gamesave7.save"));
    }

    [Fact]
    public void AFailedRunGrantsNothingOnTheWayToTheMenu()
    {
        // The coin from jinbi is dropped because the run failed, so the menu grants nothing.
        Run("tap GameManager SelectLevel 0", "hit tou jinbi", "hit tou pzt", "step 100", "tap GameManager GoToMainMenu");
        Assert.Equal((0, 0), (Game.jinbi, Game.UnlockedLevel));
    }

    [Fact]
    public void TheRewardAdUnlocksOnlyWhenItHasLoaded()
    {
        Run("tap GameManager SelectLevel 0");
        // With no loaded reward ad, the tap unlocks nothing; after LoadRewardAd the same tap
        // raises UnlockedLevel from 0 to 1.
        Ads.rewardAd = null;
        Run("tap GameManager ShowRewardAd2");
        Assert.Equal(0, Game.UnlockedLevel);
        Ads.LoadRewardAd();
        Run("tap GameManager ShowRewardAd2");
        Assert.Equal(1, Game.UnlockedLevel);
    }

    [Fact]
    public void SavedProgressComesBackInTheNextScene()
    {
        Game.jinbi = 250;
        Game.UnlockedLevel = 3;
        Game.OwnedHeads[1] = 2;
        Game.HeadIndex = 2;
        // Values set in memory must survive the scene change, either kept or saved and reloaded.
        Run("tap GameManager StartGame");
        Assert.Equal((250, 3, 2, 2), (Game.jinbi, Game.UnlockedLevel, Game.OwnedHeads[1], Game.HeadIndex));
    }

    [Fact]
    public void CorruptSavesLeaveTheValuesAsTheyWere()
    {
        Run("tap GameManager SelectLevel 0");
        // Invalid JSON in both save files must leave the in-memory values untouched by either
        // LoadGame.
        File.WriteAllText(Path.Combine(folder, "gamesave7.save"), "{ not json");
        File.WriteAllText(Path.Combine(folder, "swjl01.save"), "{ not json");
        Game.jinbi = 7;
        SaveManager.Instance.SaveCount = 3;
        Game.LoadGame();
        SaveManager.Instance.LoadGame();
        Assert.Equal((7, 3), (Game.jinbi, SaveManager.Instance.SaveCount));
    }

    [Theory]
    [InlineData("LoadHeadScene")]
    [InlineData("LoadBodyScene")]
    public void BuyingTakesThePriceAndEquips(string shop)
    {
        Game.jinbi = 250;
        // Buying item 2 with 250 coins leaves 50, so its price here is 200; item 0 starts owned.
        Run("tap GameManager " + shop, "tap shangdian onClick 2");
        Assert.Equal(new[] { "owned", "not-owned", "equipped", "not-owned" }, Enumerable.Range(0, 4).Select(i => Find("item" + i).GetComponent<Image>().sprite.name));
        // The jg price text is hidden once the item is equipped.
        Assert.False(Find("item2").transform.Find("jg").GetComponent<Text>().enabled);
        Assert.Equal(2, shop == "LoadHeadScene" ? Game.HeadIndex : Game.BodyIndex);
        Assert.Contains(2, shop == "LoadHeadScene" ? Game.OwnedHeads : Game.OwnedBodies);
        Assert.Equal("50", Find("jinbi").GetComponent<Text>().text);
    }

    [Fact]
    public void TooFewCoinsBuyNothingAndAnOwnedItemEquipsFree()
    {
        Game.jinbi = 250;
        // Item 3 cannot be bought with the 50 coins left, so HeadIndex stays 2.
        Run("tap GameManager LoadHeadScene", "tap shangdian onClick 2", "tap shangdian onClick 3");
        Assert.Equal((50, 2), (Game.jinbi, Game.HeadIndex));
        Assert.Equal("not-owned", Find("item3").GetComponent<Image>().sprite.name);
        // Item 0 is already owned, so equipping it costs nothing, and item 2 returns to "owned".
        Run("tap shangdian onClick 0");
        Assert.Equal((50, 0), (Game.jinbi, Game.HeadIndex));
        Assert.Equal("owned", Find("item2").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void LevelSelectLocksLaterLevelsAndTurnsPages()
    {
        // With UnlockedLevel 5, buttons up to guanqia6 are interactable and guanqia7 is locked.
        // The page begins at y 1560 and moves to 3120 after NextPage and 60 steps.
        Game.UnlockedLevel = 5;
        Run("tap GameManager StartGame");
        Assert.True(Find("guanqia6").GetComponent<Button>().interactable);
        Assert.False(Find("guanqia7").GetComponent<Button>().interactable);
        Assert.Equal(1560, Find("yemian").transform.localPosition.y);
        Run("tap fanye NextPage", "step 60");
        Assert.Equal(3120, Find("yemian").transform.localPosition.y);
    }

    [Fact]
    public void ThePageStaysWithin0To3()
    {
        // PreviousPage at page 0 stays at 0; four NextPage taps stop at 3.
        Run("tap GameManager StartGame", "tap fanye PreviousPage");
        Assert.Equal(0, Find("fanye").GetComponent<fanye>().PageIndex);
        Run("tap fanye NextPage", "tap fanye NextPage", "tap fanye NextPage", "tap fanye NextPage");
        Assert.Equal(3, Find("fanye").GetComponent<fanye>().PageIndex);
    }

    [Fact]
    public void EndlessModeSpawnsObstaclesAndScores()
    {
        // Endless mode has no qsd or jdt; its spawner keeps 20 units ahead of mao.
        Run("tap GameManager LoadCraftScene");
        Assert.Null(Find("qsd"));
        Assert.Null(Find("jdt"));
        Run("step 300");
        Assert.Equal(At("mao").x + 20, At("EnemySpawner").x, 3);
        Assert.True(Children("pzt") >= 3);
        EnemySpawner spawner = Find("EnemySpawner").GetComponent<EnemySpawner>();
        Assert.True(spawner.defen >= 2);
        Assert.Equal(spawner.defen.ToString(), Find("defen").GetComponent<Text>().text);
        // Ending the run directly: 101 steps later the score shows as coins, wjsw1.save exists and
        // an "@last" event is logged.
        Game.isjs = true;
        Run("step 101");
        Assert.Equal("x" + spawner.defen, Find("jbtext").GetComponent<Text>().text);
        Assert.True(File.Exists(Path.Combine(folder, "wjsw1.save")));
        Assert.Contains("onEvent @last", Saved("analytics.log"));
    }

    [Fact]
    public void AMovingObstacleSetsOffOnceThePlayerIsNear()
    {
        // ydpzt still sits at y 4 after 500 steps and reaches 0 within the next 100.
        Run("tap GameManager SelectLevel 0", "step 500");
        Assert.Equal(4, At("ydpzt").y);
        Run("step 100");
        Assert.Equal(0, At("ydpzt").y);
    }

    [Fact]
    public void AReturningObstacleGoesBackAndForth()
    {
        Run("tap GameManager SelectLevel 0");
        PatrolMover mover = Find("ydpzt").GetComponent<PatrolMover>();
        // With ShouldReturn set, IsTriggered is on after 41 steps and off again after 41 more.
        mover.ShouldReturn = true;
        Run("step 41");
        Assert.True(mover.IsTriggered);
        Run("step 41");
        Assert.False(mover.IsTriggered);
    }

    [Fact]
    public void EachFailSpotIsMarkedWhenTheLevelStartsAgain()
    {
        // The fail point is taken from tou's x, then the restart must place a swtu marker there.
        Run("tap GameManager SelectLevel 0", "step 5", "hit tou pzt");
        float x = At("tou").x;
        Run("step 100", "tap GameManager RestartLevel");
        Assert.Equal(x, At("swtu(Clone)").x);
        // Repeating the same five steps fails at the same x, so swjl then holds two markers, both
        // at x.
        Run("step 5", "hit tou pzt", "step 100", "tap GameManager RestartLevel");
        Assert.Equal(2, Children("swjl"));
        Assert.All(Find("swjl").transform.Cast<Transform>(), marker => Assert.Equal(x, marker.position.x));
    }

    [Fact]
    public void SomethingAboveTheHeadBlocksStacking()
    {
        // A pzt entering daodin sets dd and stops pieces from spawning; leaving it lets the next
        // hold make piece 0.
        Run("tap GameManager SelectLevel 0", "enter daodin pzt", "hold 10");
        Assert.True(Game.dd);
        Assert.Null(Find("0"));
        Run("exit daodin pzt", "hold 1");
        Assert.NotNull(Find("0"));
    }

    [Fact]
    public void TheHeadPiecesCoinsAndSpikesDoNotBlock()
    {
        // None of these four names sets dd when entering daodin.
        Run("tap GameManager SelectLevel 0", "hold 1", "enter daodin tou", "enter daodin 0", "enter daodin jinbi", "enter daodin dici");
        Assert.False(Game.dd);
    }

    [Fact]
    public void TheHintHidesOnceThePlayerIsNear()
    {
        // tishi is still present after 45 steps and gone after 50.
        Run("tap GameManager SelectLevel 0", "step 45");
        Assert.NotNull(Find("tishi"));
        Run("step 5");
        Assert.Null(Find("tishi"));
    }

    [Fact]
    public void TheProgressBarFollowsTheDistanceAndSnapsToTheEnd()
    {
        Run("tap GameManager SelectLevel 0", "step 100");
        // Expected value: mao's distance from qidian divided by the qidian-to-zhondian distance,
        // to two decimals.
        float expected = (At("mao") - At("qidian")).magnitude / (At("zhondian") - At("qidian")).magnitude;
        Assert.Equal(expected, Find("jdt").GetComponent<Slider>().value, 2);
        // Placing mao at x 98.1 must make the slider read exactly 1.
        Find("mao").transform.position = new Vector3(98.1f, -3);
        Run("step 1");
        Assert.Equal(1, Find("jdt").GetComponent<Slider>().value);
    }

    [Fact]
    public void TheCameraFollowsThePlayerAtItsOwnHeight()
    {
        Run("tap GameManager SelectLevel 0", "step 10", "hit tou zhondian", "step 1");
        // The camera takes mao's x with offset (0, 0, -10); changing pianyi to (0, 2, -10) lifts
        // it to y 2.
        Assert.Equal(new Vector3(At("mao").x, 0, -10), At("Main Camera"));
        Find("Main Camera").GetComponent<CameraFollow>().pianyi = new Vector3(0, 2, -10);
        Run("step 5");
        Assert.Equal(new Vector3(At("mao").x, 2, -10), At("Main Camera"));
    }

    [Fact]
    public void TheTileBehindJumpsAhead()
    {
        Run("tap GameManager SelectLevel 0");
        // With mao at x 160.5, one step moves beijing1 to x 240.8.
        Find("mao").transform.position = new Vector3(160.5f, -3);
        Run("step 1");
        Assert.Equal(240.8f, At("beijing1").x, 3);
    }

    [Fact]
    public void TheMenuFitsTheScreen()
    {
        // On a 1080 by 1920 screen the factor is max(1, 1.1875) = 1.1875, giving y ≈ -505.3 and
        // scale ≈ 0.842.
        float factor = Math.Max(1080f / Screen.width, 2280f / Screen.height);
        Assert.Equal(-600 / factor, Find("anniu").transform.localPosition.y, 3);
        Assert.Equal(1 / factor, Find("anniu").transform.localScale.x, 3);
    }

    [Fact]
    public void TheTitleSquashesBetween1Point2And0Point8()
    {
        // Runs in scene 0 as booted, with no command before the first reading.
        float before = Find("biaoti").transform.localScale.y;
        Run("step 5");
        float after = Find("biaoti").transform.localScale.y;
        Assert.NotEqual(before, after);
        // After five steps the scale has changed and stays within 0.8 to 1.2.
        Assert.InRange(after, 0.8f, 1.2f);
    }

    [Fact]
    public void TheFirstSceneStartsTheLoggerAndLevelsAreReported()
    {
        // Clears the private static started flag so the second Boot starts the logger again. The
        // log then holds exactly these three lines.
        typeof(AppLogger).GetField("started", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Host.Boot();
        Run("tap GameManager SelectLevel 0", "hit tou pzt", "step 100");
        Assert.Equal("onSubStart 1\nonPassFail False\nonSubEnd 1\n", Saved("analytics.log"));
    }

    [Fact]
    public void TheAdsAreLoadedWithTheScene()
    {
        // All three ads are loaded by booting scene 0 alone.
        Assert.NotNull(Ads.mBannerAd);
        Assert.NotNull(Ads.rewardAd);
        Assert.NotNull(Ads.mIntersititialAd);
    }

    [Fact]
    public void TheDislikeDialogHandsThePickedOptionToTheListener()
    {
        // The AndroidJavaObject records each call in calls. Index 0 is the dialog call and index 1
        // is the callback registration, whose argument wraps the listener.
        AndroidJavaObject ad = new AndroidJavaObject();
        AdDislike dislike = new AdDislike(ad);
        Listener listener = new Listener();
        dislike.ShowDislikeDialog();
        dislike.SetDislikeInteractionCallback(listener);
        Assert.Equal("showDislikeDialog", ad.calls[0].method);
        ((DislikeInteractionCallback)ad.calls[1].args[0]).onSelected(3, "seen it");
        Assert.Equal((3, "seen it"), listener.picked);
    }

    /// <summary>
    /// Keeps the last option passed to OnSelected so the test can compare it.
    /// </summary>
    class Listener : IDislikeInteractionListener
    {
        public (int, string) picked;

        public void OnSelected(int id, string value) => picked = (id, value);
    }
}
