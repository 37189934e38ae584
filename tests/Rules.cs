/*
 * Exercises the game's progression and puzzle rules end to end: each test starts a Play session
 * from a list of saved preferences, drives input through drags and scripted taps and waits, then
 * checks PlayerPrefs, scene objects, grid cells or printed output. The helpers Saved and Stages
 * build those preference lists as tab-separated "int", key and value lines, so a test can begin
 * with any number of stages already won (2) or won perfectly (3). A Play is disposed at the end of
 * each using block, so several sessions run one after another within one test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on, related cases grouped.</summary>
public class Rules
{
    /// <summary>
    /// Appends a "Saved" entry set to 1 to the given entries and returns them as a new array.
    /// </summary>
    static string[] Saved(params string[] prefs) => prefs.Append("int\tSaved\t1").ToArray();

    /// <summary>
    /// Builds one entry per stage from `from` to `to` inclusive, with the number padded to two
    /// digits: Stages(1, 3, 2) gives "int\t01\t2", "int\t02\t2" and "int\t03\t2", while 100 stays
    /// "100". Stages(61, 79, 2) yields 19 entries.
    /// </summary>
    static string[] Stages(int from, int to, int state) => Enumerable.Range(from, to - from + 1).Select(n => $"int\t{n:00}\t{state}").ToArray();

    /// <summary>
    /// Looks the MainPuzzle component up again on every access, so each session reads the object it
    /// created rather than one from an earlier block.
    /// </summary>
    static MainPuzzle Main => global::Play.Find<MainPuzzle>("MainPuzzle");

    [Fact]
    public void UnlockThresholdsFollowWinsAndPerfects()
    {
        // With 49 stages won, stage 66 stays locked (0); the next block adds a fiftieth win.
        using (new Play(Saved(Stages(1, 49, 2))))
            Assert.Equal(0, PlayerPrefs.GetInt("66"));
        // Fifty wins open 66 and 80 but not 81.
        using (new Play(Saved(Stages(1, 50, 2))))
            Assert.Equal(new[] { 1, 1, 0 }, new[] { "66", "80", "81" }.Select(PlayerPrefs.GetInt));
        // Sixty-five wins open 81 and 100, but B1 stays locked because none of those wins is
        // perfect.
        using (new Play(Saved(Stages(1, 65, 2))))
            Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { "66", "81", "100", "B1" }.Select(PlayerPrefs.GetInt));
        // Sixty perfect stages plus nineteen more wins open B1 but not X1.
        using (new Play(Saved(Stages(1, 60, 3).Concat(Stages(61, 79, 2)).ToArray())))
            Assert.Equal(new[] { 1, 0 }, new[] { "B1", "X1" }.Select(PlayerPrefs.GetInt));
        // Extending the wins to 85 opens both B9 and X6.
        using (new Play(Saved(Stages(1, 60, 3).Concat(Stages(61, 85, 2)).ToArray())))
            Assert.Equal(new[] { 1, 1 }, new[] { "B9", "X6" }.Select(PlayerPrefs.GetInt));
    }

    [Fact]
    public void StagesUnlockedOnThisVisitShowAsOpen()
    {
        // Stages 02 to 50 are already won, so solving 01 here is the fiftieth win and unlocks 66
        // during this same visit.
        using var play = global::Play.Stage("01", Saved(Stages(2, 50, 2)));
        // Each drag takes four numbers, a start x and y then an end x and y, so these twelve make
        // three drags.
        play.Drags(-4, 4, 4, -2, 4, -2, -4, 0, -4, 0, 2, 4);
        play.Run("wait 30");
        play.ToMap();
        Assert.Equal("Open", global::Play.Sprite("66").sprite.name);
        // CompleteNo counts the fifty won stages once the map is shown.
        Assert.Equal("50", global::Play.Text("CompleteNo"));
    }

    [Fact]
    public void WinSavesTheBestOnlyWhenFirstLowerOrPerfect()
    {
        // Stage 02 in three moves, one more than its perfect two.
        float[] slow = { 4, 0, 4, -2, 4, -2, 2, 0, 0, -2, 0, 4 };
        // With nothing saved, a non-perfect win stores state 2, a best of 3 and no perfect flag.
        using (var play = global::Play.Stage("02"))
        {
            play.Drags(slow);
            Assert.Equal(new[] { 2, 3, 0 }, new[] { "02", "BestMove02", "PerfectMove02" }.Select(PlayerPrefs.GetInt));
            Assert.False(global::Play.Find<MoveCount>("MoveCount").isPerfect);
        }
        // A saved perfect state of 3 and a best of 2 both survive a slower replay.
        using (var play = global::Play.Stage("02", Saved("int\tBestMove02\t2", "int\t02\t3")))
        {
            play.Drags(slow);
            Assert.Equal(new[] { 3, 2 }, new[] { "02", "BestMove02" }.Select(PlayerPrefs.GetInt));
        }
        using (var play = global::Play.Stage("02", Saved("int\tBestMove02\t3", "int\t02\t2")))
        {
            // Two drags solve stage 02 in its perfect count, raising the state to 3 and lowering
            // the best from 3 to 2.
            play.Drags(0, 2, 2, 0, 2, 4, 0, 0);
            Assert.Equal(new[] { 3, 2, 1 }, new[] { "02", "BestMove02", "PerfectMove02" }.Select(PlayerPrefs.GetInt));
        }
    }

    [Fact]
    public void RefusedDropsRestoreTheBoardAndOneDropCanLinkTwo()
    {
        using (var play = global::Play.Stage("01"))
        {
            // A drop at (0, 0) is refused, so no move is counted and cell [1,1] keeps its 1.
            play.Drags(-4, 4, 0, 0);
            Assert.Equal(0, Main.CurrentMove);
            Assert.Equal(1, Main.Map[1, 1]);
            // The refused piece goes back to where it was dragged from.
            global::Play.At("[1,1]", -4, 4);
            // The first drag is accepted, while the second ends over cell [5,6], which reads -1,
            // and is refused.
            play.Drags(-4, 4, 4, -2, 4, -2, 4, -4);
            Assert.Equal(1, Main.CurrentMove);
            // Adding 1 to Map[5,6] turns its expected -1 into 0, so the three values fit one
            // array.
            Assert.Equal(new[] { 1, 1, 0 }, new[] { Main.Map[5, 4], Main.Map[5, 5], Main.Map[5, 6] + 1 });
            global::Play.At("[1,1]", 4, -2);
        }
        using (var play = global::Play.Stage("02"))
        {
            // One drag links two pieces into the group at LinkedPuzzle[1] yet counts as a single
            // move.
            play.Drags(0, 2, 2, 0);
            Assert.Equal(2, Main.LinkedPuzzle[1].Count);
            Assert.Equal(1, Main.CurrentMove);
        }
    }

    [Fact]
    public void UndoRestoresTheGroupsMoveInTheMainPuzzleAndOneGridInTheBonus()
    {
        using (var play = global::Play.Stage("01"))
        {
            play.Drags(-4, 4, 4, -2, 4, -2, -4, 0);
            // The tap at (7, -14) is the undo; it takes back the second drag, leaving CurrentMove
            // at 1.
            play.Run("tap 7 -14", "wait 60");
            Assert.Equal(1, Main.CurrentMove);
            Assert.Equal(new[] { 1, 1, 0 }, new[] { Main.Map[5, 4], Main.Map[5, 5], Main.Map[1, 4] });
            global::Play.At("[5,5]", 4, -4);
            // After the undo the piece at [1,5] is no longer linked to anything.
            Assert.False(GameObject.Find("[1,5]").GetComponent<PuzzleObject>().isLinked);
        }
        using (var play = global::Play.Stage("B1"))
        {
            var bonus = global::Play.Find<BonusPuzzle>("BonusPuzzle");
            play.Drags(-2, 4, 0, -2);
            // Undoing while grid 1 is selected leaves grid 0's moved cell [3,4] untouched.
            play.Run("tap 6 -11", "wait 60", "tap 7 -14", "wait 5");
            Assert.Equal(1, bonus.Maps[0][3, 4]);
            // After the tap at (-6, -11) selects grid 0 again, the same undo moves its piece back
            // from [3,4] to [2,1].
            play.Run("tap -6 -11", "wait 60", "tap 7 -14", "wait 60");
            Assert.Equal(new[] { 1, 0 }, new[] { bonus.Maps[0][2, 1], bonus.Maps[0][3, 4] });
            global::Play.At("[2,1]", -2, 4);
        }
    }

    [Fact]
    public void BonusWinsOnlyWhenNoCellIsCoveredTwiceAndThePreviewShowsTheSum()
    {
        using var play = global::Play.Stage("B1");
        var bonus = global::Play.Find<BonusPuzzle>("BonusPuzzle");
        // Grid 2 holds 4 at [1,4], and its preview cell uses the MultiDot sprite for it.
        Assert.Equal(4, bonus.Maps[2][1, 4]);
        Assert.Equal("MultiDot", GameObject.Find("MiniPuzzles02").transform.Cast<Transform>().First(t => t.name == "[1,4]").GetComponent<SpriteRenderer>().sprite.name);
        // Grid 0's group is refused where a member would fall in a hole, then grid 1 links so
        // that it still covers grid 0's group.
        play.Drags(2, -2, -2, -2, -2, -2, -2, -4);
        // After the refusal, grid 0's group stays on cells [1,4] and [2,4].
        Assert.Equal(new[] { 1, 1 }, new[] { bonus.Maps[0][1, 4], bonus.Maps[0][2, 4] });
        play.Run("tap 6 -11", "wait 60");
        play.Drags(-2, 4, -4, 0);
        // The board is filled but one cell is covered twice, so B1 is not marked as won.
        Assert.Equal(0, PlayerPrefs.GetInt("B1"));
        // Grid 0's preview still holds exactly three children after the links.
        Assert.Equal(3, GameObject.Find("MiniPuzzles00").transform.Cast<Transform>().Count());
    }

    [Fact]
    public void BonusAchievementAfterAllNineBonusStages()
    {
        // Stages 1 to 60 are perfect and B1 to B8 are solved, so solving B9 completes all nine
        // bonus stages.
        string[] solved = Stages(1, 60, 3).Concat(Enumerable.Range(1, 8).Select(n => $"int\tB{n}\t3")).ToArray();
        using var play = global::Play.Stage("B9", Saved(solved));
        play.Run("tap 6 -11", "wait 60");
        play.Drags(0, -4, -4, -2);
        play.Run("tap 6 -11", "wait 60");
        play.Drags(0, -4, -2, -2);
        Assert.Equal(3, PlayerPrefs.GetInt("B9"));
        // The achievement report is checked through Play.Printed, the lines the session printed.
        Assert.Contains("ReportProgress ACHIEVEMENT_ID_COMPLETE_BONUS", play.Printed);
    }

    [Fact]
    public void Stage77InFifteenMovesReportsItsAchievement()
    {
        using var play = global::Play.Stage("77");
        play.Drags(-4, -6, 4, -2, 4, -2, 0, 4, 0, 4, 4, 6, 6, 2, 2, 6, 2, 6, -2, 2, -2, 2, 4, -4, 6, -6, 6, 2, 6, 2, -4, -6,
            -4, -6, 2, 0, 2, -6, -6, -4, -6, -4, 4, -2, 2, -2, -6, 2, 6, -4, -4, 0, -6, 2, -4, -4, -4, 0, 6, 4);
        Assert.Equal(3, PlayerPrefs.GetInt("77"));
        Assert.Contains("ReportProgress ACHIEVEMENT_ID_SOLVE_77_IN_15 100", play.Printed);
    }

    [Theory]
    [InlineData("92", "93", new float[] { 0, 4, -4, 0, -4, 0, 6, 6, 0, -2, 0, 4, 0, 4, -4, -4, 2, 6, 2, 2, 2, 2, 0, 4 })]
    [InlineData("X3", "X4", new float[] { -4, -2, 2, 0, 2, 0, 6, -4, 2, -4, -6, -4, -6, -4, 2, 6, -4, 2, 2, -4, 2, -2, 2, 0, 2, -4, -6, -4, 2, 0, -2, 2 })]
    [InlineData("100", null, new float[] { 6, -6, 0, 4, 0, 4, -4, -6, -4, 4, 2, 6, 2, 6, -6, 0, 6, 0, -2, 2 })]
    [InlineData("X6", null, new float[] { 7, 0, -1, 2, 3, -2, 1, -4 })]
    public void NextButtonFollowsTheStageOrderAndLeavesAfterTheLast(string stage, string next, float[] solution)
    {
        using var play = global::Play.Stage(stage);
        play.Drags(solution);
        // The waits let the win sequence finish before the tap at (0, -14) presses Next.
        play.Run("wait 150", "tap 0 -14", "wait 90");
        // A null next stage means the session must land on the map instead of another stage.
        if (next == null)
            Assert.NotNull(GameObject.Find("PuzzleMap"));
        else
            Assert.Equal(next, Main.StageNumber);
    }

    [Fact]
    public void BonusNextButtonOpensTheNextBonusStage()
    {
        using var play = global::Play.Stage("B1");
        play.Drags(-2, 4, 0, -2);
        play.Run("tap 6 -11", "wait 60");
        play.Drags(-4, -2, 0, 4);
        play.Run("wait 150", "tap 0 -14", "wait 10");
        Assert.Equal("B2", global::Play.Find<BonusPuzzle>("BonusPuzzle").StageNumber);
    }

    [Fact]
    public void LimitDialogExplainsEachLock()
    {
        using var play = global::Play.Stage("01");
        play.ToMap();
        play.ScrollToTop();
        // Each pair is a tap position on the scrolled map and part of the text its lock dialog
        // must show.
        var texts = new[] { ("-5 -3", "YOU MUST COMPLETE AT LEAST 65"), ("0 2", "MASTER AT LEAST 60 PUZZLES"), ("0 9.5", "THOSE PUZZLES ARE HARD!") };
        foreach (var (place, text) in texts)
        {
            play.Run("tap " + place, "wait 5");
            // The tap at (0, 0) closes the dialog before the next lock is tried.
            Assert.Contains(text, global::Play.Text("Text"));
            play.Run("tap 0 0", "wait 5");
        }
    }

    [Fact]
    public void RatePromptComesOnceTwentyStagesAreLoadedUnlessRated()
    {
        // From the map, unrated: the prompt instead of the stage.
        using (var play = global::Play.Stage("01"))
        {
            play.ToMap();
            // StageCount is set to 19, so the next stage loaded is the twentieth and triggers the
            // prompt.
            PlayerPrefs.SetInt("StageCount", 19);
            play.Run("tap -2.5 -10", "wait 90");
            Assert.NotNull(GameObject.Find("RateScene"));
        }
        // From the map, rated: the stage opens.
        using (var play = global::Play.Stage("01", "int\trate\t1"))
        {
            play.ToMap();
            PlayerPrefs.SetInt("StageCount", 19);
            play.Run("tap -2.5 -10", "wait 90");
            Assert.Equal("02", Main.StageNumber);
            Assert.NotNull(GameObject.Find("MainPuzzle"));
        }
        // After an X stage: the prompt replaces the main puzzle.
        using (var play = global::Play.Stage("X2"))
        {
            // The prompt also comes after an X stage's Next button, replacing the puzzle scene.
            PlayerPrefs.SetInt("StageCount", 19);
            play.Drags(1, 2, -3, 0, -3, 0, 7, 4, 5, -6, 3, 4);
            play.Run("wait 150", "tap 0 -14", "wait 90");
            Assert.NotNull(GameObject.Find("RateScene"));
            Assert.Null(GameObject.Find("MainPuzzle"));
        }
    }

    [Fact]
    public void RatePromptLaterGoesBackToTheBonusPuzzleOnABonusStage()
    {
        using var play = global::Play.Stage("B1");
        // The rate prompt is opened straight from the bonus scene; the tap at (0, -2) answers it
        // with "later".
        ScenesManagement.SwitchScene("BonusPuzzle", "RateScene");
        play.Run("wait 90", "tap 0 -2", "wait 90");
        Assert.NotNull(GameObject.Find("BonusPuzzle"));
        Assert.Null(GameObject.Find("MainPuzzle"));
    }

    [Fact]
    public void ReleaseOutsideTheOpenMenuShowsThePuzzleOfTheStage()
    {
        using var play = global::Play.Stage("B1");
        // The tap at (-7, -14) opens the menu, and the tap at (3, 0) releases outside it.
        play.Run("tap -7 -14", "wait 60", "tap 3 0", "wait 30");
        Assert.NotNull(GameObject.Find("BonusPuzzle"));
        Assert.NotNull(GameObject.Find("BonusBackButton"));
        Assert.Null(GameObject.Find("MainPuzzle"));
    }

    [Fact]
    public void SoundSettingsSilenceEffectsAndMusicAndALockedStagePlaysLocked()
    {
        using (var play = global::Play.Stage("01", "int\tSound\t-1", "int\tMusic\t-1"))
        {
            // With Sound and Music saved as -1, neither source 0 nor source 3 plays, even after a
            // drag.
            AudioSource[] sources = GameObject.Find("SoundManager").GetComponentsInChildren<AudioSource>();
            Assert.False(sources[0].isPlaying);
            play.Drags(-4, 4, 4, -2);
            Assert.False(sources[3].isPlaying);
        }
        using (var play = global::Play.Stage("01"))
        {
            play.ToMap();
            play.ScrollToTop();
            play.Run("tap -5 -13");
            // In a normal session, tapping a locked stage plays source 4.
            Assert.True(GameObject.Find("SoundManager").GetComponentsInChildren<AudioSource>()[4].isPlaying);
        }
    }

    [Fact]
    public void EveryStageOfTheMapLoadsInItsPuzzleAndThePreview()
    {
        // A session with no saved preferences, used only to reach the Preview and both puzzle
        // scenes.
        using var play = new Play();
        var preview = global::Play.Find<Preview>("Preview");
        foreach (string id in PuzzleMap.PuzzleNo)
        {
            preview.LoadMap(id);
            // As a stage button loads it: the scene is shown just for the load.
            GameObject scene = ScenesManagement.GetSceneByName(id.Contains("B") ? "BonusPuzzle" : "MainPuzzle");
            // Each scene is made active only for the load and then hidden again, with one frame
            // run between stages.
            scene.SetActive(true);
            if (id.Contains("B"))
                scene.GetComponent<BonusPuzzle>().LoadPuzzleStage(id);
            else
                scene.GetComponent<MainPuzzle>().LoadPuzzleStage(id);
            scene.SetActive(false);
            Engine.Frame();
        }
        // The map lists 115 distinct stage ids, every one of which loaded above.
        Assert.Equal(115, PuzzleMap.PuzzleNo.Distinct().Count());
    }
}
