/*
 * Runs the photo exhibition (scene 9) and the finale (scene 7) through text commands and checks
 * the printed transcript, including that photos picked in one scene appear in the other.
 */
using Xunit;

public class ExhibitionAndFinaleTests
{
    [Fact]
    public void ExhibitionShowsThePickedPhotosAndTheFinaleStatueHoldsThem()
    {
        string output = Game.Play("load 9\nclick Location1\nwait 0.1\nclick Photo4\nclick Photo2\nclick ConfirmPhotos\n"
            + "show Background0\nshow Background1\nshow Background1Photo1\nshow Background1Photo2\nshow Background1Slot3\n"
            + "click ShowFinal\nshow FinalPanel\nclick Continue\nshow FinalPanel\nload 7\nshow Right\nshow Left\nshow Center");

        // The exhibition music line directly precedes the first show, which finds Background0
        // already hidden.
        Assert.Contains("play exhibition volume 1\nBackground0 inactive", output);
        Assert.Contains("Background1 active", output);
        Assert.Contains("Background1Photo1 active (-2.00, 0.00, 0.00) sprite Photo3", output);
        Assert.Contains("Background1Photo2 active (0.00, 0.00, 0.00) sprite Photo4", output);
        Assert.Contains("Background1Slot3 inactive", output);
        Assert.Contains("FinalPanel active", output);
        Assert.Contains("FinalPanel inactive", output);
        // After loading the finale, Right and Left carry the same sprites as exhibition slots 1
        // and 2, so the picks outlive the scene change.
        Assert.Contains("Right active (1.00, 2.50, 0.00) sprite Photo3", output);
        Assert.Contains("Left active (-1.00, 2.50, 0.00) sprite Photo4", output);
        Assert.Contains("Center active (0.00, 3.00, 0.00) alpha 1\n", output);
    }

    [Fact]
    public void ThreePhotoCapDropsTheOldestAndExitEndsTheGame()
    {
        string output = Game.Play("load 9\nclick Location0\nwait 0.1\nshow Photo0OkIcon\nshow Photo3OkIcon\n"
            + "click Photo5\nshow Photo1OkIcon\nshow Photo5OkIcon\nclick Exit\nshow Photo2OkIcon");

        Assert.Contains("Photo0OkIcon inactive", output);
        Assert.Contains("Photo3OkIcon active", output);
        Assert.Contains("Photo1OkIcon inactive", output);
        Assert.Contains("Photo5OkIcon active", output);
        // Nothing at all is printed for the show command that follows Exit.
        Assert.DoesNotContain("Photo2OkIcon", output);
    }

    [Fact]
    public void FinaleOpensEachPanelOnceTheCatOnlyAfterTheOthersThenGoesToTheTitle()
    {
        // The first tap at (5, 2) leaves CatPanel shut while the other panels are unopened; the
        // tap at (0, -4) closes an open panel, as BallPanel shows.
        string output = Game.Play("load 7\nwait 0.6\ntap 5 2\nshow CatPanel\ntap -5 -2\nshow BallPanel\ntap 0 -4\nshow BallPanel\n"
            + "tap 0 0\ntap 0 -4\ntap 5 -2\ntap 0 -4\ntap 5 2\nshow CatPanel\ntap 0 -4\nwait 1");

        Assert.Contains("CatPanel inactive", output);
        Assert.Contains("BallPanel active", output);
        Assert.Contains("BallPanel inactive", output);
        Assert.Contains("CatPanel active", output);
        // Closing the cat panel leads to the title, whose first print is the loader music at
        // volume 0.2.
        Assert.EndsWith("scene 0 00_TitleScreen\nplay loader volume 0.2\n", output);
    }
}
