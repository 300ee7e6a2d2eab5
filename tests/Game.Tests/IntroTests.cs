/*
 * Plays the intro (scene 1) through taps and drags to the bus stop, and checks the order in which
 * panning reveals the later hints.
 */
using UnityEngine;
using Xunit;

public class IntroTests
{
    // Window, petting, then the camera zoomed out at (0, -3) with drags allowed after jump1.
    const string ToFirstJump = "load 1\ntap 0 0\nwait 1.6\ndown 0 -6\nwait 3.1\nmove 0.5 -6\nup\nwait 1.2\n";

    [Fact]
    public void IntroPlaysFromTheWindowThroughThreeJumpsToTheBusStop()
    {
        string output = Game.Play(ToFirstJump
            + "down 0 -6\nmove 1 -6\nup\nwait 2\nshow Cat\n"
            + "down 6 -6\nmove 6.5 -6\nup\nwait 4");

        Assert.Contains("play windowOpen volume 1", output);
        Assert.Contains("play fusa volume 1", output);
        Assert.Contains("Cat active (6.00, -6.00, 0.00)", output);
        Assert.EndsWith("scene 2 BusStop\n", output);
    }

    [Fact]
    public void ThirdAndFourthHintsFollowThePanOnlyInThatOrder()
    {
        // Dragging three units right moves the camera three units left, to x = -3, and reveals
        // neither hint.
        Game.Play(ToFirstJump + "down 0 -3\nmove 3 -3\nup");
        Assert.Equal(-3, Camera.main.transform.position.x, 2);
        Assert.False(Game.Find("FourthInteraction").activeSelf);
        Assert.False(Game.Find("ThirdInteraction").activeSelf);

        // A fresh Play that drags left first shows the third hint alone; only the drag right
        // afterwards adds the fourth.
        string output = Game.Play(ToFirstJump + "down 0 -3\nmove -3 -3\nup\nshow ThirdInteraction\nshow FourthInteraction\n"
            + "down 0 -3\nmove 6 -3\nup");
        Assert.Contains("ThirdInteraction active", output);
        Assert.Contains("FourthInteraction inactive", output);
        Assert.True(Game.Find("ThirdInteraction").activeSelf);
        Assert.True(Game.Find("FourthInteraction").activeSelf);
    }
}
