/*
 * xUnit tests that play the example through Program.Start and Program.Do, checking the screen
 * lines returned and objects found by name. Tests run in one process and share static state, so
 * parallel runs are turned off. The constructor resets time scale, the statics of Begin and Item,
 * the billing answer and the saved ints before each test. The helpers build on each other: Menu
 * waits out the splash, Tutorial clicks through the pages and the gift box, and StartGame opens
 * the Game scene. Put, Until, Dive and Die steer the falling ball by turning the tower with drag
 * commands and waiting frame by frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the example's own scenes with its typed commands, from a fresh start.
public class JobTests
{
    public JobTests()
    {
        // The tests expect dying to set the scale to 0 and reviving to set it to 2, so a later
        // test would otherwise start slowed or frozen.
        Time.timeScale = 1;
        Begin.yincang = true;
        Item.pifuid = 0;
        AndroidJavaObject.paid = false;
        // Skins use the keys "0" to "7", and the stub's saved values persist for the whole run.
        for (int i = 0; i < 8; i++) PlayerPrefs.SetInt(i + "", 0);
        PlayerPrefs.SetInt("TotalCoins", 0);
    }

    static List<string> Do(params string[] commands) => commands.SelectMany(Program.Do).ToList();

    /// <summary>
    /// True only while the object is active in the hierarchy, since Find skips inactive objects.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    static List<string> Menu(string code = "1")
    {
        Program.Start(code);
        // Begin opens after 2 s; the extra 0.1 s makes the load and Begin's first lines part of
        // the returned list.
        return Do("wait 2.1");
    }

    static void Tutorial(string code = "1")
    {
        Menu(code);
        Do("click NextPageButtonOne", "click NextPageButtonTwo", "click NextPageButtonThree", "click gift_close");
    }

    static List<string> StartGame(string code = "1")
    {
        Tutorial(code);
        return Do("click start_btn");
    }

    static Transform Ball => GameObject.Find("Sphere").transform;
    /// <summary>
    /// The text last set on the score label, or 0 before any is set.
    /// </summary>
    static int Score => int.Parse(GameObject.Find("TotalScoreText").GetComponent<Text>().text ?? "0");

    // Turns the tower until the first segment of that kind in the ring below is under the ball.
    static void Put(char kind) => Do("drag " + 10 * Do("look")[0].IndexOf(kind));

    static List<string> Until(string line)
    {
        var lines = new List<string>();
        // Waits at most 500 frames, 10 s at scale 1, then fails if the line never came.
        for (int i = 0; i < 500 && !lines.Contains(line); i++) lines.AddRange(Do("wait 0.02"));
        Assert.Contains(line, lines);
        return lines;
    }

    // Keeps a gap under the falling ball until it has passed that many rings.
    static void Dive(int score)
    {
        for (int i = 0; Score < score; i++)
        {
            // Stops a run that never reaches the score after 1000 turns.
            Assert.True(i < 1000);
            Put('.');
        }
    }

    // Lands the ball on a blue segment within 2 s of its last contact; a ring may have its blue in the gap.
    static void Die()
    {
        StartGame();
        // Each round drops through a gap and waits for the score. If the ring below has blue it
        // stops there; otherwise it lands on solid ground, waits for the bounce sound and goes on.
        for (int score = 1; ; score++)
        {
            Put('.');
            Until("TotalScoreText: " + score);
            if (Do("look")[0].Contains('B')) break;
            Put('#');
            Until("Sphere plays");
        }
        Put('B');
        Until("Panel shown");
    }

    [Fact]
    public void SplashOpensBeginAfterTwoSeconds()
    {
        // Start returns only the splash's load line; the scene is not Begin at 1.9 s but is by
        // 2.02 s.
        Assert.Equal(new[] { "scene anquan" }, Program.Start("1"));
        Assert.DoesNotContain("scene Begin", Do("wait 1.9"));
        Assert.Contains("scene Begin", Do("wait 0.12"));
    }

    [Fact]
    public void TutorialPagesLeadToTheGiftBoxAndTheMainButtons()
    {
        Menu();
        Assert.True(Shown("FirstPage") && !Shown("start_btn"));
        // Each click hides one page and shows the next, writing exactly these two lines.
        Assert.Equal(new[] { "FirstPage hidden", "SecondPage shown" }, Do("click NextPageButtonOne"));
        Assert.Equal(new[] { "SecondPage hidden", "ThirdPage shown" }, Do("click NextPageButtonTwo"));
        Assert.Equal(new[] { "ThirdPage hidden", "Image_gift_buy shown" }, Do("click NextPageButtonThree"));
        Do("click gift_close");
        Assert.True(Shown("qiuxuanze_btn") && Shown("buyzuanshi") && Shown("start_btn") && !Shown("Image_gift_buy"));
    }

    [Fact]
    public void CoinsShowTheSavedBalance()
    {
        PlayerPrefs.SetInt("TotalCoins", 120);
        Assert.Contains("TotalCoinstext: 120", Menu());
    }

    [Fact]
    public void BuyingDiamondsAddsOnlyWhenPaid()
    {
        Tutorial();
        Do("click buyzuanshi");
        // Unpaid: the request is written, billing answers "0", the box stays and coins stay 0.
        Assert.Contains("doPay 1", Do("click buy"));
        Assert.True(Shown("Image_gift_buy"));
        Assert.Equal(0, PlayerPrefs.GetInt("TotalCoins", 0));

        AndroidJavaObject.paid = true;
        Assert.Contains("TotalCoinstext: 450", Do("click buy"));
        Assert.True(!Shown("Image_gift_buy") && Shown("start_btn"));
    }

    [Fact]
    public void SwitchOneChoosesBetweenBuyAndLingqu()
    {
        Menu("1");
        Do("click NextPageButtonOne", "click NextPageButtonTwo", "click NextPageButtonThree");
        Assert.True(Shown("buy") && !Shown("lingqu") && !Shown("tishi1"));

        // Menu restarts from the splash, now answering the switch with "0".
        Menu("0");
        Do("click NextPageButtonOne", "click NextPageButtonTwo", "click NextPageButtonThree");
        Assert.True(!Shown("buy") && Shown("lingqu") && Shown("tishi1"));
        Assert.Contains("doPay 1", Do("click lingqu"));
    }

    [Fact]
    public void SkinPanelListsEightSkinsOwnedOrLocked()
    {
        PlayerPrefs.SetInt("5", 1);
        Tutorial();
        Do("click qiuxuanze_btn");
        // Eight items named "0" to "7" are shown, and no ninth.
        Assert.True(Enumerable.Range(0, 8).All(i => Shown(i + "")) && !Shown("8"));
        Do("click 3");
        Assert.True(Shown("jiesuo_btn") && !Shown("shiyong_btn"));
        Do("click 5");
        Assert.True(!Shown("jiesuo_btn") && Shown("shiyong_btn"));
        Do("click btn");
        Assert.False(Shown("QiuPanel"));
    }

    [Fact]
    public void UnlockTakesHundredCoinsOrOpensTheBuyBox()
    {
        PlayerPrefs.SetInt("TotalCoins", 99);
        Tutorial();
        Do("click qiuxuanze_btn", "click 3");
        // 99 coins is too few, so the buy box opens and skin 3 stays locked; with 450, unlocking
        // leaves 350.
        Assert.Contains("Image_gift_buy shown", Do("click jiesuo_btn"));
        Assert.Equal(0, PlayerPrefs.GetInt("3", 0));

        PlayerPrefs.SetInt("TotalCoins", 450);
        Assert.Contains("TotalCoinstext: 350", Do("click jiesuo_btn"));
        Assert.Equal(1, PlayerPrefs.GetInt("3", 0));
        Assert.False(Shown("QiuPanel"));
        Do("click gift_close", "click qiuxuanze_btn", "click 3");
        Assert.True(Shown("shiyong_btn"));
    }

    [Fact]
    public void UsedSkinColoursTheNextBall()
    {
        PlayerPrefs.SetInt("3", 1);
        Tutorial();
        Do("click qiuxuanze_btn", "click 3", "click shiyong_btn");
        Assert.Equal(3, Item.pifuid);
        Do("click start_btn");
        // Skin 3 colours the new ball 80, 220, 200 over 255.
        Assert.True(Ball.GetComponent<Renderer>().material.color == new Color(80f / 255f, 220f / 255f, 200f / 255f, 1));
    }

    [Fact]
    public void BallModelTurnsAndScalesAboveThePointThree()
    {
        Tutorial();
        Do("click qiuxuanze_btn");
        var model = GameObject.Find("ball").transform;
        Do("touch 30 10");
        // A touch moved by (30, 10) turns the model to (10, 330, 0): y turns by -30, which wraps
        // to 330.
        Assert.Equal(new Vector3(10, 330, 0), model.localEulerAngles);
        Do("pinch 50");
        Assert.Equal(1.5f, model.localScale.x, 3);
        // After the pinch of 50 has scaled the model to 1.5, a pinch of -130 leaves it at 1.5.
        Do("pinch -130");
        Assert.Equal(1.5f, model.localScale.x, 3);
    }

    [Fact]
    public void StartLoadsTheGameAndAsksTheSwitch()
    {
        var lines = StartGame();
        // The switch is asked during the click. Its queued answer reaches Sphere in the next
        // frame, just after that frame has loaded the Game scene.
        Assert.Equal(new[] { "kaiguan2", "scene Game" }, lines.Take(2));
        Assert.True(Shown("Sphere"));
    }

    [Fact]
    public void SwitchTwoLabelsReviveOrShowsTishi2()
    {
        // Code "1" labels the revive button 2元; code "0" leaves it and shows tishi2.
        Assert.Contains("Text: 2元", StartGame("1"));
        Assert.False(Shown("tishi2"));
        Assert.DoesNotContain("Text: 2元", StartGame("0"));
        Assert.True(Shown("tishi2"));
    }

    [Fact]
    public void PlayBouncesTurnsAndFallsThroughGaps()
    {
        StartGame();
        var tower = GameObject.Find("Cylinder").transform;
        Assert.Equal(8, tower.childCount);
        // Rings 1 to 7 each have 9 gap segments, 90 degrees, and 2 blue ones; the first ring is
        // not checked.
        for (int i = 1; i < 8; i++)
        {
            var segments = Enumerable.Range(0, 36).Select(tower.GetChild(i).GetChild).ToList();
            Assert.Equal(9, segments.Count(s => s.GetComponent<Collider>().isTrigger));
            Assert.Equal(2, segments.Count(s => s.GetComponent<Renderer>().material.color == Color.blue));
        }
        Assert.Contains("Sphere plays", Do("wait 1"));
        string look = Do("look")[0];
        Do("drag 10");
        // One "drag 10" moves Look's string one place to the left.
        Assert.Equal(look.Substring(1) + look[0], Do("look")[0]);

        Put('.');
        Until("TotalScoreText: 1");
        // Passing a ring adds one to the tower, 8 to 9.
        Assert.Equal(9, tower.childCount);
        Put('#');
        Until("Sphere plays");
        Assert.Contains("stage hidden", Do("wait 1"));
        Assert.InRange(Camera.main.transform.position.y, -0.5f, 1);

        float angle = tower.localEulerAngles.y;
        Do("touch 50 0");
        // Here a touch of 50 to the right turns the tower 30 degrees.
        Assert.Equal((angle + 30) % 360, tower.localEulerAngles.y, 3);
    }

    [Fact]
    public void BlueSegmentStopsTheGame()
    {
        Die();
        float y = Ball.position.y;
        Do("wait 1");
        // With scale 0 each frame's deltaTime is 0, so gravity no longer moves the ball.
        Assert.True(Time.timeScale == 0 && Ball.position.y == y && Shown("Panel"));
    }

    [Fact]
    public void ReviveOnlyWhenPaid()
    {
        Die();
        float y = Ball.position.y;
        int score = Score;
        Assert.Contains("doPay 2", Do("click reviveButton"));
        Assert.True(Shown("Panel") && Time.timeScale == 0);

        AndroidJavaObject.paid = true;
        Assert.Contains("Panel hidden", Do("click reviveButton"));
        // Paid revive lifts the ball 2 to 2.5, doubles game speed and lets it pass through.
        Assert.InRange(Ball.position.y - y, 2, 2.5f);
        Assert.True(Time.timeScale == 2 && Ball.GetComponent<Collider>().isTrigger);
        // Passes through for 2 s, through the blue segment it died on too.
        float revived = Time.time;
        var lines = new List<string>();
        // At scale 2 each wait frame adds 0.04 s, so 2 s takes about 50 of the 100 frames allowed.
        for (int i = 0; i < 100 && Ball.GetComponent<Collider>().isTrigger; i++) lines.AddRange(Do("wait 0.02"));
        Assert.Equal(2, Time.time - revived, 1);
        Assert.Contains("TotalScoreText: " + (score + 1), lines);
        Assert.DoesNotContain("Panel shown", lines);
    }

    [Fact]
    public void RetryReturnsToTheMainButtons()
    {
        Die();
        var lines = Do("click chongshi_Btn");
        Assert.Contains("scene Begin", lines);
        Assert.True(Shown("start_btn") && !Shown("FirstPage"));
    }

    [Fact]
    public void AtScoreThirtyATapSinksTheBallAndAHoldDoesNot()
    {
        StartGame();
        Dive(30);
        Put('#');
        Until("Sphere plays");
        // Two bounces first, then a long hold that ends before the next bounce; the score is still
        // 30.
        Until("Sphere plays");
        Do("wait 0.3", "hold 1");
        Until("Sphere plays");
        Assert.Equal(30, Score);

        // The tap sinks the ball through the ring; its release turns collision back on at 31.
        Do("hold 0.1");
        Assert.Equal(31, Score);
        Assert.False(Ball.GetComponent<Collider>().isTrigger);
    }

    [Fact]
    public void LongFallPassesThroughForASecondAndBlueDoesNotKill()
    {
        StartGame();
        Dive(10);
        while (!Do("look")[0].Contains('B')) Dive(Score + 1);
        Put('B');
        Until("Sphere plays");
        // After falling ten rings, the ball lands on blue while still a trigger, so no Panel
        // shows. By 0.54 s later it collides again.
        Assert.True(Ball.GetComponent<Collider>().isTrigger && !Shown("Panel"));
        Do("wait 0.54");
        Assert.False(Ball.GetComponent<Collider>().isTrigger);
    }
}
