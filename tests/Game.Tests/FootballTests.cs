/*
 * Plays the football camp (scene 5) through text commands: clearing rubbish, opening the booth,
 * swiping the ball at a keeper and going back to the map.
 */
using UnityEngine;
using Xunit;

public class FootballTests
{
    /// <summary>
    /// Each rubbish piece is dragged from its place on the ground to (-7, 3.5); the third is kept
    /// apart so a test can hold it back.
    /// </summary>
    const string TwoRubbish = "down -7.5 -1\nmove -7 3.5\nup\ndown -6 -1\nmove -7 3.5\nup\n";
    const string ThirdRubbish = "down -4.5 -1\nmove -7 3.5\nup\n";
    const string Rubbish = TwoRubbish + ThirdRubbish;
    /// <summary>
    /// Clears all three pieces, taps the booth at (7, -3) and waits 0.6 s; the tests then start
    /// their swipes from (0, -3), where the ball rests.
    /// </summary>
    const string Ready = "load 5\n" + Rubbish + "tap 7 -3\nwait 0.6\n";

    [Fact]
    public void CampPlaysToTheMapWithLevelOneCompleted()
    {
        string output = Game.Play(Ready + "show SwipeHint\ndown 0 -3\nmove 4 -1.8\nup\nwait 7\nshow Main Camera\nshow Fences\nshow Cat\n"
            + "tap -8 -4\nwait 1\nshow FootballCamp");

        Assert.Contains("play phoneCabin volume 1", output);
        Assert.Contains("SwipeHint active", output);
        Assert.Contains("play kick volume 1\nplay goal volume 1", output);
        Assert.Contains("Main Camera active (0.00, 0.00, -10.00) tag MainCamera size 7", output);
        Assert.Contains("Fences active (0.00, 3.50, 0.00) sprite fences alpha 1", output);
        Assert.Contains("Cat active", output);
        Assert.Contains("scene 3 _MapScene\nFootballCamp active (-2.00, -2.00, 0.00) sprite FootballCampCompleted", output);
    }

    [Fact]
    public void KeeperDivesTheWayTheBallGoesParriesItAndTheBallComesBackToTheSpot()
    {
        // A swipe up and to the left from the ball's spot.
        string output = Game.Play(Ready + "down 0 -3\nmove -2 -1\nup\nwait 0.3");

        Assert.Contains("play hit", output);
        Assert.True(Game.Get<SpriteRenderer>("Goalkeeper").flipX);
        Assert.Equal(-1.5f, Game.Find("Goalkeeper").transform.position.x, 2);

        Game.Continue("wait 2");
        Assert.Equal(0, Game.Find("Ball").transform.position.x, 2);
        Assert.Equal(-3, Game.Find("Ball").transform.position.y, 1);
        Assert.False(Game.Find("SwipeHint").activeSelf);
    }

    [Fact]
    public void AShortOrSlowSwipeThrowsNothing()
    {
        // The first swipe covers about 0.54 units, from (0, -3) to (0.5, -2.8); the second is long
        // enough but held 1.1 s before release, and neither kicks.
        string output = Game.Play(Ready + "down 0 -3\nmove 0.5 -2.8\nup\ndown 0 -3\nmove 0 -1\nwait 1.1\nup\nwait 0.5");

        Assert.DoesNotContain("play kick", output);
        Assert.Equal(new Vector3(0, -3, 0), Game.Find("Ball").transform.position);
    }

    [Fact]
    public void BoothFirstTheBallWaitsAtItsFirstPlaceUntilTheThirdRubbishLandsThenGoesToTheSpot()
    {
        // Booth before rubbish: with two pieces gone the ball still waits at (-3, -3) with its
        // collider off.
        Game.Play("load 5\ntap 7 -3\n" + TwoRubbish);
        Assert.Equal(new Vector3(-3, -3, 0), Game.Find("Ball").transform.position);
        Assert.False(Game.Get<CircleCollider2D>("Ball").enabled);

        Game.Continue(ThirdRubbish);
        Assert.True(Game.Get<CircleCollider2D>("Ball").enabled);
        Assert.Equal(new Vector3(0, -3, 0), Game.Find("Ball").transform.position);
        Assert.True(Game.Find("SwipeHint").activeSelf);
    }
}
