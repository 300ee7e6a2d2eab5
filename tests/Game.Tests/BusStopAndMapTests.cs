/*
 * Drives the bus stop and the map through the host's text commands and checks the printed
 * transcript; each Play gets a fresh save folder.
 */
using Xunit;

public class BusStopAndMapTests
{
    [Fact]
    public void BusStopEndsOnTheMapAfterATapOnTheBusAndNotBeforeTheZoom()
    {
        string output = Game.Play("load 2\nwait 1.5\nshow Cat\nwait 0.2\nshow Cat\nwait 5\ntap 3 -1\nwait 1\nshow Main Camera\n"
            + "wait 1\ntap 3 -1\nwait 0.6");

        Assert.Contains("Cat inactive", output);
        Assert.Contains("Cat active", output);
        Assert.Contains("play bus volume 1", output);
        // The first show of Main Camera comes after the first tap, so no tap sound before it means
        // that tap was ignored.
        int beforeZoomEnds = output.IndexOf("Main Camera active");
        Assert.DoesNotContain("play tap", output.Substring(0, beforeZoomEnds));
        Assert.Contains("size 2.27", output.Substring(output.IndexOf("scene 2")));
        Assert.Contains("play tap", output.Substring(beforeZoomEnds));
        Assert.EndsWith("scene 3 _MapScene\n", output);
    }

    [Fact]
    public void MapNodeLoadsItsSceneOnceAndACompletedNodeIgnoresTaps()
    {
        Game.Play("");
        GameManager.SetLevelCompleted(1);
        // The tap on the completed camp must load no scene 5, and the tap at (-6, 2) after the one
        // that loads scene 4 must load no scene 6.
        string output = Game.Continue("load 3\nshow FootballCamp\ntap -2 -2\nwait 1\ntap 2 2\ntap -6 2\nwait 1");

        Assert.Contains("FootballCamp active (-2.00, -2.00, 0.00) sprite FootballCampCompleted", output);
        Assert.EndsWith("scene 4 Station\n", output);
        Assert.DoesNotContain("scene 5", output);
        Assert.DoesNotContain("scene 6", output);
    }
}
