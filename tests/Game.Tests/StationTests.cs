/*
 * Plays the train station scene from a text script of input steps, then checks object positions,
 * component state and the logged output. Game.Play loads the scene and runs the steps, and
 * Game.Continue goes on from the state Play left. Wrong or early drops are expected to send an
 * object back to where it started.
 */
using UnityEngine;
using Xunit;

public class StationTests
{
    /// <summary>
    /// Builds the steps for the i-th bandage. It drags a cross from (1.5i - 8.5, -4) to (-6, 3),
    /// waits 0.2, then drags a band from (2i - 4, 3) down to (2i - 4, -1) and waits 1.1. For i = 1
    /// the cross starts at (-7, -4) and the band at (-2, 3), which are the start positions the
    /// other tests assert.
    /// </summary>
    static string Bandage(int i) =>
        $"down {1.5f * i - 8.5f} -4\nmove -6 3\nup\nwait 0.2\ndown {2 * i - 4} 3\nmove {2 * i - 4} -1\nup\nwait 1.1\n";

    [Fact]
    public void StationPlaysToTheMapWithLevelTwoCompleted()
    {
        string output = Game.Play("load 4\nwait 1\n" + Bandage(1) + Bandage(2) + Bandage(3) + "wait 4\ntap 4 -3");

        Assert.Equal(1, Game.Get<TrainStationManager>("TrainStationManager").eventsCompleted);
        Assert.Equal(new Vector3(-8, 4.5f, 0), Game.Find("Train").transform.position);
        // The last argument is xUnit's decimal precision, so the grayscale value only has to round
        // to 1.
        Assert.Equal(1, Game.Get<SpriteRenderer>("Background").material.GetFloat("_GrayscaleAmount"), 1);
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
        Assert.Equal(3, output.Split("play bandage").Length - 1);

        // Drags the suitcase from (5, -3) to (7, 3), then taps through to the map scene, where the
        // station must show its completed sprite.
        output = Game.Continue("down 5 -3\nmove 7 3\nup\ntap 4 -3\nwait 1.2\nshow Main Camera\ntap -8 -6\nwait 1\nshow Station");

        Assert.Contains("Main Camera active (-1.30, -3.00, -10.00) tag MainCamera size 5", output);
        Assert.Contains("scene 3 _MapScene\nStation active (2.00, 2.00, 0.00) sprite StationCompleted", output);
    }

    [Fact]
    public void BandagesNeedACrossCrossesWaitForTheBandageAndWrongDropsGoBack()
    {
        Game.Play("load 4\nwait 1\n"
            + "down -2 3\nmove -2 -1\nup\n"
            + "down -7 -4\nmove 0 -3\nup\n");
        Assert.Equal(new Vector3(-2, 3, 0), Game.Find("Band1").transform.position);
        Assert.Equal(new Vector3(-7, -4, 0), Game.Find("Cross1").transform.position);

        // The second cross is dropped without the 0.2 wait while the scene still waits for a
        // bandage, so it goes back. The band is then dropped at the wrong place and goes back too.
        Game.Continue("down -7 -4\nmove -6 3\nup\nwait 0.2\n"
            + "down -5.5 -4\nmove -6 3\nup\n"
            + "down -2 3\nmove 3 3\nup");
        Assert.Equal(new Vector3(-5.5f, -4, 0), Game.Find("Cross2").transform.position);
        Assert.Equal(new Vector3(-2, 3, 0), Game.Find("Band1").transform.position);
        Assert.True(Game.Get<MiniGameBandeManager>("MiniGameBandeManager").waitForBandage);
    }

    [Fact]
    public void ADropThatPassedOverTheTargetAndLeftItGoesBack()
    {
        // Each drag passes over its target and is released elsewhere, so nothing counts and both
        // objects return.
        Game.Play("load 4\nwait 1\ndown -7 -4\nmove -6 3\nmove -3 0\nup\n"
            + "down 5 -3\nmove 7 3\nmove 4 0\nup");
        Assert.Equal(new Vector3(-7, -4, 0), Game.Find("Cross1").transform.position);
        Assert.Equal(new Vector3(5, -3, 0), Game.Find("Suitcase").transform.position);
        Assert.Equal(0, Game.Get<TrainStationManager>("TrainStationManager").eventsCompleted);

        Game.Continue("down -7 -4\nmove -6 3\nup\nwait 0.2\ndown -2 3\nmove -2 -1\nmove 3 1\nup\nwait 1.1");
        Assert.Equal(new Vector3(-2, 3, 0), Game.Find("Band1").transform.position);
    }
}
