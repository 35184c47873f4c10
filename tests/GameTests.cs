/*
 * Drives the example's scene through Program's typed commands and checks the printed screen, the
 * console output and the scene objects. The constructor sends Console to a StringWriter and calls
 * Program.Start, whose Engine.Load destroys any scene left by an earlier test and builds a fresh
 * one. The tests share Engine's static state, the console and the PlayerPrefs file, so parallel
 * runs are disabled. The helpers read the segments' names and pick keys from them rather than
 * using fixed key sequences.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's own scene and drives it with the start's commands.
/// </summary>
public class GameTests {
    readonly StringWriter _output = new StringWriter();

    public GameTests() {
        Console.SetOut(this._output);
        Program.Start();
    }

    /// <summary>
    /// Index 0 is the bottom segment: after a chop the old index 1 moves to 0, as the chop test
    /// checks.
    /// </summary>
    static string Side(int segment) => TreeCreator.INSTANCE.BranchList[segment].name.Split('_')[1];

    /// <summary>
    /// Away from the branch of the bottom or the next segment; at most one of them has one.
    /// </summary>
    static string Safe() => Side(0) == "Left" || Side(1) == "Left" ? "d" : "a";

    /// <summary>
    /// Stops after 100 chops, so a condition that is never met cannot loop forever; the test's own
    /// asserts then fail.
    /// </summary>
    static void ChopSafelyUntil(Func<bool> done) {
        for (int chop = 0; chop < 100 && !done(); chop++) Program.Run(Safe());
    }

    [Fact]
    public void StartShowsStageOneAndAFourSegmentTree() {
        Assert.Contains("Music plays HeavenOrHell", this._output.ToString());
        Assert.Matches(@"^Stage 1 \| Score 0 \| Power 0.50 \| Player Left \| Tree Middle \w+ \w+ \w+\nHint$", Program.Show());
    }

    [Fact]
    public void ChopFromTheSafeSideDropsTheTreeAndScores() {
        string side = Safe();
        Transform next = TreeCreator.INSTANCE.BranchList[1];
        float y = next.position.y;
        // One key word is a release followed by 10 frames.
        Program.Run(side);
        Assert.StartsWith("Stage 1 | Score 1 | Power 0.51 | Player " + (side == "a" ? "Left" : "Right"), Program.Show());
        Assert.Equal(4, TreeCreator.INSTANCE.BranchList.Count);
        Assert.Same(next, TreeCreator.INSTANCE.BranchList[0]);
        Assert.Equal(y - 2.5, next.position.y, 3);
        Assert.Matches("SFX plays Chop [1-4]", this._output.ToString());
    }

    [Fact]
    public void ABranchSegmentIsAlwaysFollowedByAMiddleOne() {
        var seen = new System.Collections.Generic.HashSet<string>();
        for (int chop = 0; chop < 40; chop++) {
            for (int i = 0; i < 3; i++) {
                seen.Add(Side(i));
                if (Side(i) != "Middle") Assert.Equal("Middle", Side(i + 1));
            }
            Program.Run(Safe());
        }
        Assert.Contains("Score 40 |", Program.Show());
        Assert.Equal(new[] { "Left", "Middle", "Right" }, seen.OrderBy(s => s));
    }

    [Fact]
    public void TheLogChoppedFromTheRightFliesLeftAndIsGoneAfterHalfASecond() {
        ChopSafelyUntil(() => Safe() == "d");
        // 25 frames, then the release of d and 10 more frames; by then the log is already past x
        // -4.
        Program.Run("wait 0.5 d");
        FlyLog log = Object.FindObjectOfType<FlyLog>();
        Assert.True(log.transform.position.x < -4);
        Assert.All(log.transform.Cast<Transform>(), t => Assert.Null(t.GetComponent<BoxCollider2D>()));
        // 16 more frames make 26 since the release, 0.52 s, after which the destroyed log tests
        // false.
        Program.Wait(0.32f);
        Assert.False(log);
    }

    [Fact]
    public void EveryTwentiethChopRaisesTheStageAndTheDrain() {
        Transform label = GameObject.Find("Stage_Text").transform;
        ChopSafelyUntil(() => HUD.INSTANCE._choppedLogCounter == 19);
        float rest = label.position.y;
        Program.Run(Safe());
        Assert.StartsWith("Stage 2 | Score 20", Program.Show());
        Assert.True(label.position.y > rest);
        float power = HUD.INSTANCE._powerBarCounter;
        // 50 frames: the label is back at rest and the bar has lost 0.02.
        Program.Wait(1);
        Assert.Equal(rest, label.position.y, 3);
        Assert.Equal(power - 0.02, HUD.INSTANCE._powerBarCounter, 3);
    }

    [Fact]
    public void WhenThePowerRunsOutTheMenuShowsAndKeysDoNothing() {
        // 3000 frames with no chop, enough for the power to run out.
        Program.Run("wait 60");
        string screen = Program.Show();
        Assert.Contains("\nGame over | Score 0 |", screen);
        Program.Run("a d wait 5");
        // The screen is unchanged except that the hint is gone, which a key release removes.
        Assert.Equal(screen.Replace("\nHint", ""), Program.Show());
    }

    [Fact]
    public void TheBestScoreIsKeptAgainstALowerScoreAndTakenByAHigherOne() {
        // Sets a known best score, because the PlayerPrefs file keeps values from earlier tests
        // and runs.
        PlayerPrefs.SetInt("BestScore", 3);
        Program.Run("wait 60");
        Assert.EndsWith("Game over | Score 0 | Best 3", Program.Show());
        Program.Run("restart");
        ChopSafelyUntil(() => HUD.INSTANCE._choppedLogCounter == 5);
        Program.Run("wait 60");
        Assert.EndsWith("Game over | Score 5 | Best 5", Program.Show());
        Assert.Equal(5, PlayerPrefs.GetInt("BestScore"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ABranchThatMeetsThePlayerEndsTheStage(bool chopOntoIt) {
        // With 1 the helper waits for a branch on the next segment, with 0 for one on the bottom
        // segment; either way the key for that branch's side is pressed.
        int branch = chopOntoIt ? 1 : 0;
        ChopSafelyUntil(() => Side(branch) != "Middle");
        int score = HUD.INSTANCE._choppedLogCounter;
        Transform bottom = TreeCreator.INSTANCE.BranchList[0];
        Program.Run(Side(branch) == "Left" ? "a" : "d");
        Assert.EndsWith("Music stops\nSFX plays BushHit\n", this._output.ToString());
        Assert.Contains("\nGame over | Score " + (chopOntoIt ? score + 1 : score), Program.Show());
        if (!chopOntoIt) Assert.Same(bottom, TreeCreator.INSTANCE.BranchList[0]);
        // A press after game over must leave the score as it was.
        Program.Run(Safe());
        Assert.Equal(chopOntoIt ? score + 1 : score, HUD.INSTANCE._choppedLogCounter);
    }

    [Theory]
    [InlineData("restart")]
    [InlineData("reload")]
    public void AfterGameOverEachButtonStartsTheLevelAfresh(string button) {
        Program.Run("wait 60 " + button);
        Assert.Matches(@"^Stage 1 \| Score 0 \| Power 0\.(50|49) \| Player Left \| Tree Middle \w+ \w+ \w+\nHint$", Program.Show());
        GameObject.Find("Graphics").SendMessage("ChopTheLog");
        Program.Run(Safe());
        Assert.StartsWith("Stage 1 | Score 1 |", Program.Show());
        Program.Run("wait 60");
        Assert.Contains("\nGame over | Score 1 |", Program.Show());
    }

    [Fact]
    public void TheKeyHintBobsUntilTheFirstKeyRelease() {
        Transform hint = Object.FindObjectOfType<KeysDisplay>().transform;
        float y = hint.position.y;
        Program.Wait(0.2f);
        // 10 frames raise the hint by 0.2, and 10 more bring it back.
        Assert.Equal(y + 0.2, hint.position.y, 3);
        Program.Wait(0.2f);
        Assert.Equal(y, hint.position.y, 3);
        Program.Run("right");
        Assert.DoesNotContain("Hint", Program.Show());
    }

    [Fact]
    public void TheViewportCameraFollowsItsCorners() {
        Camera camera = Object.FindObjectOfType<UIViewport>().camera;
        // Expected from the corners that Build places at (0, 3) and (4, 0).
        Assert.Equal(new Rect(0.5f, 0.5f, 0.5f, 0.5f), camera.rect);
        Assert.Equal(0.5f, camera.orthographicSize);
    }
}
