/*
 * Plays the find-the-cat level (scene 8) through text commands: bush drags, the camera's zoom and
 * shake, the photo and the way back to the map.
 */
using UnityEngine;
using Xunit;

public class FindCatTests
{
    /// <summary>
    /// A short upward drag at bush i: i = 1 starts at (-4, -2) and ends at (-4, -1), i = 2 at x =
    /// 0, i = 3 at x = 4.
    /// </summary>
    static string Bush(int i) => $"down {4 * i - 8} -2\nmove {4 * i - 8} -1\nup\n";

    [Fact]
    public void LevelPlaysFromTheFirstBushToTheMap()
    {
        string output = Game.Play("load 8\nclick OptionsButton\nshow OptionsMenu\nshow LevelGUI\nclick CloseOptionsButton\nshow OptionsMenu\nshow LevelGUI\n"
            + Bush(1) + Bush(2) + Bush(3) + "wait 1.1\nshow Main Camera\nwait 1\nshow HiddenCat\nwait 5\nshow PhotoImage\n"
            + "click ConfirmButton\nwait 1.1\nshow LevelCompletedGUI\nwait 1.5");

        Assert.Contains("OptionsMenu active (0.00, 0.00, 0.00)\nLevelGUI inactive", output);
        Assert.Contains("OptionsMenu inactive (0.00, 0.00, 0.00)\nLevelGUI active", output);
        Assert.Contains("Main Camera active (-4.74, 4.23, -10.00) tag MainCamera size 11", output);
        Assert.Contains("HiddenCat active", output);
        Assert.Contains("play cameraTap volume 1\nPhotoImage active (0.00, 0.00, 0.00) sprite FindCatPhoto", output);
        Assert.Contains("play tap volume 1\nLevelCompletedGUI inactive", output);
        Assert.EndsWith("play miao volume 1\nscene 3 _MapScene\n", output);
    }

    [Fact]
    public void CameraShakesOnlyAfterShakeItAndComesBackAfterShakeTime()
    {
        Game.Play("load 8\nwait 1");
        Vector3 start = new Vector3(0, 0, -10);
        // Vector3 equality allows an error below 1e-5, so the camera must be back at its start
        // almost exactly.
        Assert.True(start == Camera.main.transform.position);

        Game.Continue(Bush(1) + "wait 0.2");
        Assert.False(start == Camera.main.transform.position);

        Game.Continue("wait 0.4");
        Assert.True(start == Camera.main.transform.position);
    }

    [Fact]
    public void LevelCompletesOnlyOnTheCountedInteraction()
    {
        // Bushes 1 and 2 leave the level unfinished: the camera keeps size 5 and the cat stays
        // hidden.
        Game.Play("load 8\n" + Bush(1) + Bush(2) + "wait 2.5");
        Assert.Equal(5, Camera.main.orthographicSize);
        Assert.False(Game.Find("HiddenCat").activeSelf);

        string output = Game.Continue(Bush(1) + "wait 2.5\n" + Bush(3) + "wait 8");
        Assert.True(Game.Find("HiddenCat").activeSelf);
        // Bush 3 reveals the cat, and the camera sound line appears exactly once over bush 1
        // again, bush 3 and the waits.
        Assert.Single(output.Split('\n'), line => line == "play cameraTap volume 1");
    }
}
