/*
 * Checks that sound and music settings changed in the options panel set each audio source's
 * volume, survive a new start from the same save folder, and that taps wait while the panel is
 * open.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests
{
    /// <summary>
    /// The volume of the source-th AudioSource on the named object; on IntroManager source 0
    /// follows the music setting and source 1 the sound setting.
    /// </summary>
    static float Volume(string name, int source = 0) => Game.Find(name).GetComponents<AudioSource>()[source].volume;

    [Fact]
    public void SettingsChangedInTheOptionsAreSavedAndKeptByANewStart()
    {
        string dataPath = Game.NewDataPath();
        Game.Play("load 1\nwait 0.6\nclick OptionsButton\nclick SoundButton", dataPath);
        Assert.Equal("soundOff", Game.Get<Image>("SoundButton").sprite.name);
        Assert.Equal(0, Volume("TapFx"));
        Assert.Equal(0, Volume("IntroManager", 1));

        Game.Continue("click SoundButton");
        Assert.Equal(1, Volume("IntroManager", 1));

        Game.Continue("click SoundButton\nclick MusicButton");
        Assert.Equal(0, Volume("IntroManager"));
        Assert.Equal("musicOff", Game.Get<Image>("MusicButton").sprite.name);
        string output = Game.Continue("click BackToTitleButton\nwait 1");
        Assert.EndsWith("scene 0 00_TitleScreen\n", output);

        // A new start on the same folder: with sound and music off, no play line is printed while
        // the title runs into the intro.
        output = Game.Play("wait 7", dataPath);
        Assert.DoesNotContain("play", output);
        Assert.Contains("scene 1 0_Intro", output);
        output = Game.Continue("tap 0 0\nwait 1.6\ndown 0 -6\nwait 3.1\nmove 0.5 -6\nup\nclick OptionsButton\n" +
            "load 2\nwait 8.6\ntap 3 -1\nload 5\nwait 0.6\nclick OptionsButton\nload 6\nwait 0.6\nclick OptionsButton");
        Assert.Contains("play windowOpen volume 0\nplay fusa volume 0\nplay tap volume 0\n", output);
        // Splitting on the phrase gives one more part than there are matches, so this counts four
        // muted tap sounds.
        Assert.Equal(4, output.Split("play tap volume 0").Length - 1);
        Assert.DoesNotContain("volume 1", output);
    }

    [Fact]
    public void TapsAreIgnoredWhileThePanelIsOpenAndWorkAgainAfterItCloses()
    {
        Game.Play("load 5\nwait 0.6\nclick OptionsButton\ntap 7 -3\nwait 1.1");
        // Set before closing so that the sound button finishes its exit within the 0.5 s wait
        // while the music button is still shrinking.
        Game.Get<AnimatedEntry>("SoundButton").effectTimeBack = 0.4f;
        Game.Continue("click CloseButton\nwait 0.5");
        // The booth tap made while the panel was open left its sprite unchanged.
        Assert.Equal("PhoneCabin", Game.Get<SpriteRenderer>("PhoneCabin").sprite.name);
        Assert.InRange(Game.Find("MusicButton").transform.localScale.x, 0.1f, 0.9f);
        Assert.Equal(Vector3.zero, Game.Find("SoundButton").transform.localScale);
        Assert.True(Game.Find("OptionsPanel").activeSelf);

        Game.Continue("wait 0.6\ntap 7 -3");
        Assert.False(Game.Find("OptionsPanel").activeSelf);
        Assert.True(Game.Find("OptionsButton").activeSelf);
        Assert.InRange(Game.Find("SoundButton").transform.localScale.x, 0, 0.05f);
        Assert.Equal("phoneCabinOpen", Game.Get<SpriteRenderer>("PhoneCabin").sprite.name);
    }

    [Fact]
    public void MusicOffAtTheStartPlaysOnceItIsTurnedOnInEachScene()
    {
        // Starts with music off and sound on; each scene then gets four music clicks, and each
        // track must print at volume 1 exactly once.
        string output = Game.Play("", Saved.SettingsOff(sound: false, music: true));
        foreach (string scene in new[] { "1", "5", "6" })
            output += Game.Continue($"load {scene}\nwait 0.6\nclick OptionsButton\nclick MusicButton\nclick MusicButton\nclick MusicButton\nclick MusicButton");

        foreach (string music in new[] { "introMusic", "footballMusic", "winterGardenMusic" })
            Assert.Single(output.Split('\n'), line => line == $"play {music} volume 1");
    }
}
