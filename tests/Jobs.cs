/*
 * Runs the built game through Play, one test per job, and checks the outcome by reading objects,
 * sprites, texts, saved preferences and Play.Printed. Play takes input as command strings such as
 * "wait 120", "tap x y", "down x y", "move x y", "up" and "key escape", along with the helpers
 * Drag, Drags, ToMap and ScrollToTop. Each test opens Play in a using block, either from the
 * splash with new Play() or straight at a stage with Play.Stage, whose extra arguments are
 * preference lines such as "int\tSaved\t1". Objects are found by name through GameObject.Find,
 * which sees only active objects, so an Assert.Null there means the object is hidden or destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test for each job of the game (design.md J1-J20), run as the host runs it.</summary>
public class Jobs
{
    [Fact]
    public void J01_FirstTapOpensStage01OrTheSavedBonusStage()
    {
        using (var play = new Play())
        {
            // A tap at the centre after the first wait starts play.
            play.Run("wait 120", "tap 0 0", "wait 100");
            Assert.Equal("01", Play.Find<MainPuzzle>("MainPuzzle").StageNumber);
            // Null here means the splash is inactive or destroyed, since Find skips both.
            Assert.Null(GameObject.Find("SplashScreen"));
        }
        using (Play.Stage("B2"))
            Assert.Equal("B2", Play.Find<BonusPuzzle>("BonusPuzzle").StageNumber);
    }

    [Fact]
    public void J02_SceneSwitchShrinksTheSplashGrowsThePuzzleAndBringsTheMenu()
    {
        using var play = new Play();
        play.Run("wait 120", "tap 0 0", "wait 20");
        // Partway through the switch, the splash's x scale lies between 0.1 and 0.9.
        float splash = GameObject.Find("SplashScreen").transform.localScale.x;
        Assert.InRange(splash, 0.1f, 0.9f);
        play.Run("wait 30");
        Assert.InRange(GameObject.Find("MainPuzzle").transform.localScale.x, 0.1f, 0.9f);
        // The menu stays hidden until the puzzle has finished growing.
        Assert.Null(GameObject.Find("Menu"));
        play.Run("wait 50");
        Assert.Equal(1, GameObject.Find("MainPuzzle").transform.localScale.x);
        Assert.NotNull(GameObject.Find("Menu"));
    }

    [Fact]
    public void J03_StageFileBuildsFramesPiecesCountsLabelAndHint()
    {
        using var play = Play.Stage("18");
        // Stage 18 builds 24 frame children and 5 pieces under the Puzzles container.
        Assert.Equal(24, GameObject.Find("Frames").transform.Cast<Transform>().Count());
        Assert.Equal(5, GameObject.Find("Puzzles").transform.Cast<Transform>().Count());
        Assert.Equal("3", Play.Sprite("PerfectMove01").sprite.name);
        Assert.Equal("0", Play.Sprite("CurrentMove02").sprite.name);
        // With no best saved, BestMove01 shows NoBest, the extra sprite at index 10 of
        // Digits("NoBest").
        Assert.Equal("NoBest", Play.Sprite("BestMove01").sprite.name);
        // Label1 and Label2 spell the stage number 18 one digit at a time.
        Assert.Equal(new[] { "1", "8" }, new[] { "Label1", "Label2" }.Select(l => Play.Sprite(l).sprite.name));
        Assert.Equal("THE MULTI-COLOUR SQUARE LINKS TO ANY COLOUR AND TAKES IT", Play.Text("Text"));
    }

    [Fact]
    public void J04_DroppedPieceLinksAndPressingALinkedPieceDragsTheGroup()
    {
        using var play = Play.Stage("01");
        // Drag takes the start x and y, then the end x and y.
        play.Drag(-4, 4, 4, -2);
        Assert.True(GameObject.Find("[5,5]").GetComponent<PuzzleObject>().isLinked);
        Assert.Equal(1, Play.Find<MainPuzzle>("MainPuzzle").CurrentMove);
        play.Drag(4, -4, -4, -2);
        // After the second drag the linked pair has moved together, keeping [1,1] two units above
        // [5,5].
        Play.At("[1,1]", -4, 0);
        Play.At("[5,5]", -4, -2);
        Assert.Equal(2, Play.Find<MainPuzzle>("MainPuzzle").CurrentMove);
        // The pressed member stays under the pointer while its group follows.
        play.Run("down -4 -2", "move 0 -3");
        // The pointer at (0, -3) puts [5,5] there and [1,1] at (0, -1), keeping the same two-unit
        // gap as before.
        Play.At("[5,5]", 0, -3);
        Play.At("[1,1]", 0, -1);
    }

    [Fact]
    public void J05_OrangeAndPurpleTakeTurns()
    {
        using var play = Play.Stage("15");
        play.Drag(2, 6, -6, 2);
        play.Drag(2, -2, -6, -4);
        play.Drag(-6, -4, -2, 2);
        // Only two of the first three drags count as moves.
        Assert.Equal(2, Play.Find<MainPuzzle>("MainPuzzle").CurrentMove);
        play.Drag(-2, -2, 2, 6);
        play.Drag(-6, -4, -2, 2);
        // Two more drags bring the count to 4.
        Assert.Equal(4, Play.Find<MainPuzzle>("MainPuzzle").CurrentMove);
    }

    [Fact]
    public void J06_MultiColourPieceShowsTheColoursThenTakesItsGroupsColour()
    {
        using var play = Play.Stage("18");
        PuzzleObject multi = GameObject.Find("[1,1]").GetComponent<PuzzleObject>();
        Color[] sub = multi.PuzzleSubColor;
        // with { a = 1 } makes the check ignore alpha, so only the colour channels are compared.
        Assert.Equal(sub[3], Play.Sprite("[1,1]").color with { a = 1 });
        Assert.Equal(sub[1], multi.transform.Cast<Transform>().First(t => t.name == "MultiDot02").GetComponent<SpriteRenderer>().color with { a = 1 });
        // A drag that starts and ends on the same cell.
        play.Drag(0, -2, 0, -2);
        play.Drag(0, -2, -4, 2);
        Assert.Equal(1, multi.Status);
        Assert.Equal(multi.PuzzleColor[1], Play.Sprite("[1,1]").color with { a = 1 });
    }

    [Fact]
    public void J07_WinSavesBestAndPerfectShowsSignComplimentNextAndReports()
    {
        // Stores 2 for stages 02 to 20 (Range(2, 19) yields 2 through 20, formatted with two
        // digits) and stores 1 under Saved.
        using var play = Play.Stage("01", Enumerable.Range(2, 19).Select(n => $"int\t{n:00}\t2").Append("int\tSaved\t1").ToArray());
        // Stage 01's three linking moves, each to a cell beside the group.
        play.Drags(-4, 4, 4, -2, 4, -2, -4, 0, -4, 0, 2, 4);
        // Three moves win, and the count is stored under both "01" and "BestMove01".
        Assert.Equal(3, PlayerPrefs.GetInt("01"));
        Assert.Equal(3, PlayerPrefs.GetInt("BestMove01"));
        Assert.Equal("WELL DONE!", Play.Text("Text"));
        play.Run("wait 120");
        // After the wait, the perfect sign has a positive x scale and the Next button is active.
        Assert.True(GameObject.Find("PerfectSign").transform.localScale.x > 0);
        Assert.NotNull(GameObject.Find("Next"));
        // Play.Printed collects the lines the game prints, including its score and achievement
        // reports.
        Assert.Contains("ReportScore 65 YOUR_LEADERBOARD_ID", play.Printed);
        Assert.Contains("ReportProgress ACHIEVEMENT_ID_SOLVE_20 100", play.Printed);
    }

    [Fact]
    public void J08_BackButtonUndoesTheLastMove()
    {
        using var play = Play.Stage("01");
        play.Drag(-4, 4, 4, -2);
        // (7, -14) is where Scene places BackButton.
        play.Run("tap 7 -14", "wait 60");
        var puzzle = Play.Find<MainPuzzle>("MainPuzzle");
        Assert.Equal(0, puzzle.CurrentMove);
        // The undo restores the map: cell [1,1] goes back to 1 and [4,5] back to 0.
        Assert.Equal(1, puzzle.Map[1, 1]);
        Assert.Equal(0, puzzle.Map[4, 5]);
        Assert.False(GameObject.Find("[5,5]").GetComponent<PuzzleObject>().isLinked);
        // [1,1] is back at its starting point (-4, 4).
        Play.At("[1,1]", -4, 4);
    }

    [Fact]
    public void J09_TutorialHintFollowsTheMoveCount()
    {
        using var play = Play.Stage("01");
        Assert.StartsWith("THIS IS WHERE IT ALL STARTED.", Play.Text("Text"));
        play.Drag(-4, 4, 4, -2);
        // The hint changes as soon as the move count reaches 1.
        Assert.StartsWith("GREAT! THE OTHER 2 SQUARES", Play.Text("Text"));
    }

    [Fact]
    public void J10_NextButtonOpensTheNextStage()
    {
        using var play = Play.Stage("09");
        play.Drags(2, 2, 2, -2, -4, 4, -4, 0);
        // (0, -14) is the Next button's place, under Bottom at the root's origin.
        play.Run("wait 150", "tap 0 -14", "wait 10");
        Assert.Equal("10", Play.Find<MainPuzzle>("MainPuzzle").StageNumber);
    }

    [Fact]
    public void J11_BonusStageLinksPerGridSwitchesGridsAndWins()
    {
        using var play = Play.Stage("B1");
        var bonus = Play.Find<BonusPuzzle>("BonusPuzzle");
        Assert.Equal(2, bonus.PuzzleNo);
        play.Drag(-2, 4, 0, -2);
        // (6, -11) is the bonus NextButton, and the tap moves to grid 1.
        play.Run("tap 6 -11", "wait 60");
        Assert.Equal(1, bonus.CurrentMap);
        play.Drag(-4, -2, 0, 4);
        Assert.Equal(3, PlayerPrefs.GetInt("B1"));
        // c % 7 and c / 7 walk a 7 by 7 grid, so c = 10 gives cell [3, 1]; every value of Maps[2]
        // must lie between -3 and 3.
        Assert.All(Enumerable.Range(0, 49), c => Assert.InRange(bonus.Maps[2][c % 7, c / 7], -3, 3));
        // The pressed member stays under the pointer while its group follows.
        play.Run("down -2 4", "move -2 0");
        // The member is looked up under Puzzles01 rather than with GameObject.Find, which would
        // return the first active object with that name.
        Transform member = GameObject.Find("Puzzles01").transform.Cast<Transform>().First(t => t.name == "[2,1]");
        // Checked to two decimal places.
        Assert.Equal(0, Vector3.Distance(new Vector3(-2, 0), member.position), 2);
    }

    [Fact]
    public void J12_LevelMapShowsEveryStageItsStateAndCountsAndScrolls()
    {
        using var play = Play.Stage("02", "int\tSaved\t1", "int\t01\t3", "int\t02\t1");
        play.ToMap();
        var map = GameObject.Find("PuzzleMap");
        // 115 stage buttons, counted as the PuzzleSelection components under the map.
        Assert.Equal(115, map.GetComponentsInChildren<PuzzleSelection>().Length);
        Assert.Equal("Perfect", Play.Sprite("01").sprite.name);
        Assert.Equal("Locked", Play.Sprite("03").sprite.name);
        Assert.Equal("1", Play.Text("CompleteNo"));
        // The current mark lines up with stage 02's button.
        Assert.Equal(GameObject.Find("02").transform.position.x, GameObject.Find("CurrentMark").transform.position.x);
        // After a two-unit pull and release, the map keeps moving: its y drops between two
        // readings taken five waits apart.
        play.Run("down 8 0", "move 8 -2", "up", "wait 5");
        float moving = map.transform.position.y;
        play.Run("wait 5");
        Assert.True(map.transform.position.y < moving);
        play.Run("wait 300");
        // Once enough time passes it rests at MinY, to two decimal places.
        Assert.Equal(map.GetComponent<PuzzleMap>().MinY, map.transform.position.y, 2);
    }

    [Fact]
    public void J13_StageButtonTapOpensHoldPreviewsLockedShowsTheLimitDialog()
    {
        using var play = Play.Stage("01");
        play.ToMap();
        // Holding at (-2.5, -10) shows the preview five units above that point.
        play.Run("down -2.5 -10", "wait 35");
        Play.At("Preview", -2.5f, -5);
        Assert.Equal(2, Play.Find<Preview>("Preview").Map[4, 1]);
        play.Run("up", "wait 5");
        // On release the preview returns to its parked place at (100, 200) from Scene.
        Play.At("Preview", 100, 200);
        play.Run("tap -2.5 -10", "wait 90");
        Assert.Equal("02", Play.Find<MainPuzzle>("MainPuzzle").StageNumber);
        play.ToMap();
        play.ScrollToTop();
        // A tap on a locked stage opens the limit dialog and its text.
        play.Run("tap -5 -13", "wait 5");
        Assert.StartsWith("THESE PUZZLES ARE A BIT HARDER", Play.Text("Text"));
        // (0, 0) lies inside the dialog's radius-5 collider, and this tap closes the dialog.
        play.Run("tap 0 0", "wait 5");
        Assert.Null(GameObject.Find("LimitDialog"));
    }

    [Fact]
    public void J14_MenuOpensClosesTogglesSettingsAndEscapeQuitsWhenOpen()
    {
        using var play = Play.Stage("01");
        // (-7, -14) is the menu root's origin, where every menu button starts.
        play.Run("tap -7 -14", "wait 40");
        Assert.Null(GameObject.Find("MainPuzzle"));
        play.Run("tap -7 -14", "wait 30");
        Assert.NotNull(GameObject.Find("MainPuzzle"));
        // Escape with the menu closed hides the puzzle again.
        play.Run("key escape", "wait 100");
        Assert.Null(GameObject.Find("MainPuzzle"));
        // Seven taps at x -7 at different heights; afterwards Sound and Music read -1 and
        // BlindMode reads 1.
        play.Run("tap -7 -11", "tap -7 -8", "tap -7 -5", "tap -7 7", "tap -7 1", "tap -7 4", "tap -7 10");
        Assert.Equal(new[] { -1, -1, 1 }, new[] { "Sound", "Music", "BlindMode" }.Select(PlayerPrefs.GetInt));
        Assert.Contains("ShowLeaderboardUI", play.Printed);
        Assert.Contains("OpenURL market://details?id=com.zalretec.unite.best.free.puzzle.game", play.Printed);
        Assert.Contains("OpenURL market://search?q=pub:ZalreTec", play.Printed);
        // Newlines are turned into \n so that the check for this line ending still holds where
        // Environment.NewLine is \r\n.
        Assert.Contains("OpenURL market://details?id=com.zalretec.unite\n", play.Printed.Replace(Environment.NewLine, "\n"));
        // Quit has not been requested yet; the escape that follows, with the menu open, requests
        // it.
        Assert.False(Application.quitRequested);
        play.Run("key escape");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void J15_BlindModeShowsEachColoursSymbolInBothPuzzles()
    {
        using (Play.Stage("18", "int\tBlindMode\t1"))
        {
            Transform blind = GameObject.Find("[5,2]").GetComponent<PuzzleObject>().Blind;
            Assert.True(blind.gameObject.activeInHierarchy);
            // Cell [5,2] in stage 18 shows Symbol3 on its Blind child.
            Assert.Equal("Symbol3", blind.GetComponent<SpriteRenderer>().sprite.name);
        }
        using (Play.Stage("B1", "int\tBlindMode\t1"))
            Assert.True(GameObject.Find("[2,1]").GetComponent<BonusObject>().Blind.gameObject.activeInHierarchy);
        using (Play.Stage("B1"))
            Assert.Null(GameObject.Find("Blind"));
    }

    [Fact]
    public void J16_RatePromptRateOpensTheStoreAndStopsFurtherPrompts()
    {
        using var play = Play.Stage("09");
        // StageCount is set to 19 before the win.
        PlayerPrefs.SetInt("StageCount", 19);
        play.Drags(2, 2, 2, -2, -4, 4, -4, 0);
        play.Run("wait 150", "tap 0 -14", "wait 90");
        Assert.NotNull(GameObject.Find("RateScene"));
        Assert.Null(GameObject.Find("Menu"));
        // (0, 2) is the Rate button, and Later sits at (0, -2).
        play.Run("tap 0 2", "wait 90");
        Assert.Equal(1, PlayerPrefs.GetInt("rate"));
        Assert.Contains("OpenURL market://details?id=com.zalretec.unite.best.free.puzzle.game", play.Printed);
        Assert.Equal("10", Play.Find<MainPuzzle>("MainPuzzle").StageNumber);
    }

    [Fact]
    public void J17_BuyPromptHidesTheMenuAndLaterGoesToTheMap()
    {
        using var play = Play.Stage("01");
        // Switches scenes by a direct call instead of through input.
        ScenesManagement.SwitchScene("MainPuzzle", "BuyScene");
        play.Run("wait 90");
        Assert.Null(GameObject.Find("Menu"));
        // (0, -2) is BuyScene's Later button.
        play.Run("tap 0 -2", "wait 90");
        Assert.NotNull(GameObject.Find("PuzzleMap"));
    }

    [Fact]
    public void J18_MusicLoopsAndEffectsPlay()
    {
        using var play = Play.Stage("01");
        // Sources come in GetComponentsInChildren order; index 0 plays on loop, index 3 starts
        // when pieces link, and index 1 starts on a menu tap.
        AudioSource[] sources = GameObject.Find("SoundManager").GetComponentsInChildren<AudioSource>();
        Assert.True(sources[0].isPlaying && sources[0].loop);
        Assert.False(sources[3].isPlaying);
        play.Drag(-4, 4, 4, -2);
        Assert.True(sources[3].isPlaying);
        play.Run("tap -7 -14");
        Assert.True(sources[1].isPlaying);
    }

    [Fact]
    public void J19_HelpFadesInThenOutAndButtonsTintWhilePressed()
    {
        using var play = new Play();
        play.Run("wait 120", "tap 0 0", "wait 65");
        // CenterFrame's alpha is still mid-fade here, and it reaches 1 after the next wait.
        Assert.InRange(Play.Sprite("CenterFrame").color.a, 0.1f, 0.9f);
        play.Run("wait 60");
        Assert.True(Play.Sprite("CenterFrame").color.a >= 1);
        play.ToMap();
        play.Run("tap 7.5 14", "wait 50");
        // Explain's alpha is near 0.5, to one decimal place, as it fades in from the 0 that Scene
        // gave it.
        Assert.Equal(0.5f, Play.Sprite("Explain").color.a, 1);
        play.Run("wait 170");
        Assert.True(Play.Sprite("Explain").color.a >= 1);
        play.Run("wait 110");
        Assert.True(Play.Sprite("Explain").color.a <= 0);
        // Pressing Start turns its sprite gray, the PressedColor that Scene gave ButtonPress, and
        // releasing it turns the sprite white again.
        play.Run("wait 1000", "tap -2.5 -10", "wait 100", "down -7 -14");
        Assert.Equal(Color.gray, Play.Sprite("Start").color);
        play.Run("up");
        Assert.Equal(Color.white, Play.Sprite("Start").color);
    }

    [Fact]
    public void J20_BatchAndPluginTypesAnswerTheirPublicCalls()
    {
        // Plain constructor and method calls; no Play is opened and no scene is built.
        Assert.True(new Batch.Application("app", true).HasScheme());
        Assert.False(new Batch.Application("app", true).HasBundleId());
        Assert.False(new Batch.CodeErrorInfo(Batch.CodeErrorInfoType.SERVER_ERROR, new List<Batch.Application>()).HasMissingApplications());
        Assert.True(new Batch.CodeErrorInfo(Batch.CodeErrorInfoType.OFFER_CAPPED, new List<Batch.Application> { new Batch.Application() }).HasMissingApplications());
        Assert.True(new Batch.Feature("f", null, null, 0).IsLifetime());
        Assert.False(new Batch.Feature("f", "bundle", "v", 3600).IsLifetime());
        Assert.True(new Batch.Feature("f", "bundle", "v", 3600).IsInBundle());
        // A null first argument throws ArgumentNullException.
        Assert.Throws<ArgumentNullException>(() => new Batch.Resource(null, "bundle", 2));
        Assert.Equal(3, (int)(Batch.AndroidNotificationType.Sound | Batch.AndroidNotificationType.Vibrate));
        Assert.Equal("0.9.11", GooglePlayGames.PluginVersion.VersionString);
        Assert.Equal("no", new GoogleMobileAds.Api.AdFailedToLoadEventArgs { Message = "no" }.Message);
        var client = new GooglePlayGames.Native.UnsupportedAppStateClient("not on this device");
        // The message given to the client comes back as the exception's message.
        Assert.Equal("not on this device", Assert.Throws<NotImplementedException>(() => client.LoadState(0, null)).Message);
        Assert.Throws<NotImplementedException>(() => client.UpdateState(0, new byte[0], null));
        Assert.Throws<ArgumentNullException>(() => new GooglePlayGames.Native.UnsupportedAppStateClient(null));
    }
}
