/*
 * Plays the winter garden scene from input scripts and checks what it logs, the camera, and the
 * old man's walk animation.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WinterGardenTests
{
    /// <summary>
    /// Taps the painting, then scratches three horizontal strokes between x = -6.4 and -3.6 at y =
    /// 2.3, 2.9 and 3.5.
    /// </summary>
    const string Painting = "tap -5 -1\nwait 1.2\n"
        + "down -6.4 2.3\nmove -3.6 2.3\nmove -3.6 2.9\nmove -6.4 2.9\nmove -6.4 3.5\nmove -3.6 3.5\nup\nwait 1.2\n";

    /// <summary>
    /// Drags packet i from x = 1.5i - 2.5 to (7, -4). Packet 1 starts at x = -1 and packet 5 at x =
    /// 5.
    /// </summary>
    static string Packets(params int[] packets) =>
        string.Concat(packets.Select(i => $"down {1.5f * i - 2.5f} -4\nmove 7 -4\nup\n"));

    static bool Walking => Game.Get<Animator>("OldMan").GetBool("walk");

    [Fact]
    public void GardenPlaysToTheMapWithLevelZeroCompleted()
    {
        string output = Game.Play("load 6\nwait 0.6\n" + Painting + "show Main Camera\n" + Packets(1, 2, 3, 4) + "wait 0.7");
        Assert.Contains("Main Camera active (0.00, 0.00, -10.00) tag MainCamera size 19", output);
        Assert.False(Game.Find("PaintingCover"));
        // After four packets the walk has not started yet; the fifth, in the next script, starts
        // it.
        Assert.False(Walking);

        output = Game.Continue(Packets(5) + "wait 0.7\nshow Main Camera\nshow Painter\nwait 4\nshow Painter\n"
            + "tap 6 2\nwait 6.1\nshow Elevator\nshow Cat\nshow Main Camera\ntap 8.5 -1.5\nwait 1\nshow WinterGarden");
        Assert.Contains("Main Camera active (3.00, 0.00, -10.00)", output);
        Assert.Contains("Painter active (-5.00, -1.00, 0.00) tag Painter sprite Painter alpha 1 bools walk\n", output);
        Assert.Contains("bools walk,walk_away", output);
        Assert.Contains("play elevator volume 1\nElevator active (6.00, 2.00, 0.00) tag Elevator sprite Elevator alpha 1\nCat active", output);
        Assert.Contains("Main Camera active (6.00, 2.00, -10.00) tag MainCamera size 7", output);
        Assert.Contains("scene 3 _MapScene\nWinterGarden active (-6.00, 2.00, 0.00) sprite WinterGardenCompleted", output);
    }

    [Fact]
    public void PacketsFirstTheCinematicWaitsForThePainting()
    {
        Game.Play("load 6\nwait 0.6\n" + Packets(1, 2, 3, 4, 5) + "wait 0.7");
        Assert.False(Walking);
        // With every packet done but the painting not yet uncovered, the state stays Idle until
        // the painting script runs.
        Assert.Equal(WinterGardenGameManager.GameState.Idle, Game.Get<WinterGardenGameManager>("WinterGardenGameManager").gameState);

        Game.Continue(Painting + "wait 0.6");
        Assert.True(Walking);
    }

    [Fact]
    public void ScratchingTakesTheCoverAwayOnlyAtEightyPercent()
    {
        // The top stroke is at y = 3.7 rather than 3.5, so the cover stays. A further stroke at
        // 3.5 removes it.
        Game.Play("load 6\nwait 0.6\ntap -5 -1\nwait 1.2\ndown -6.4 2.3\nmove -3.6 2.3\nmove -3.6 2.9\nmove -6.4 2.9\nmove -6.4 3.7\nup");
        Assert.True(Game.Find("PaintingCover"));

        Game.Continue("down -6.4 3.5\nmove -3.6 3.5\nup\nwait 0.1");
        Assert.False(Game.Find("PaintingCover"));
    }

    [Fact]
    public void CorkboardEventFiresOnceWhenBothFliersArePlaced()
    {
        string output = Game.Play("load 6\ndown 0 0\nmove 3 0\nup\ndown -1 3.5\nmove -1 1.5\nup\nwait 0.5\nshow Main Camera");
        // One placed flier does not finish the corkboard, and the camera stays panned to x = -3.
        Assert.DoesNotContain("corkBoard intraction over", output);
        Assert.Contains("Main Camera active (-3.00, 0.00, -10.00)", output);

        output = Game.Continue("down 1 3.5\nmove 1 1.5\nup\nwait 2\nshow Main Camera");
        // Assert.Single with a predicate requires exactly one matching line, so the event must be
        // logged once.
        Assert.Single(output.Split('\n'), line => line == "corkBoard intraction over");
        Assert.Contains("Main Camera active (0.00, 0.00, -10.00)", output);
    }
}
