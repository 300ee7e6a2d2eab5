using Xunit;

public class TitleTests
{
    [Fact]
    public void TitleLoadsTheIntroAfterAboutSixSecondsWithTheLoaderSound()
    {
        // At 6.05 s the loader is showing, and scene 1 follows within 0.1 s.
        string output = Game.Play("wait 6.05\nshow LevelLoader\nwait 0.1");

        Assert.StartsWith("scene 0 00_TitleScreen", output);
        Assert.Contains("play loader volume 0.2", output);
        Assert.True(output.IndexOf("LevelLoader active") < output.IndexOf("scene 1 0_Intro"));
    }

    [Fact]
    public void TheLoaderIsSilentWhenSoundIsSavedOff()
    {
        string output = Game.Play("wait 7", Saved.SettingsOff());

        Assert.DoesNotContain("play loader", output);
        Assert.Contains("scene 1 0_Intro", output);
    }
}
