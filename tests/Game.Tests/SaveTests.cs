/*
 * Checks that player settings and game progress survive a save and reload, by driving the
 * managers' static methods and then either reading the save file directly or initializing again.
 * Each test begins from the data path set in the constructor, so a file from one test does not
 * carry over to the next. Settings are stored as a marker string followed by booleans, and a file
 * that does not match gives the defaults. The last test covers the in-scene GameManager's sprite
 * slots and level bookkeeping.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    public SaveTests()
    {
        // xUnit creates a new instance for each test, so this runs before every test. The
        // assertion at the start of the delete test depends on it.
        Application.persistentDataPath = Game.NewDataPath();
    }

    static string SaveFile(string name) => Path.Combine(Application.persistentDataPath, name);

    [Fact]
    public void PlayerConfigToggleIsSavedAtOnceInTheOrderMusicSoundVibration()
    {
        PlayerConfigManager.Initialize();
        // Defaults are all on, so one toggle is enough to show which position in the file belongs
        // to sound.
        PlayerConfigManager.ToggleSounds();

        using (BinaryReader reader = new BinaryReader(File.OpenRead(SaveFile("PlayerConfigData.bat"))))
        {
            Assert.Equal("PlayerConfigData", reader.ReadString());
            // The file is read straight after the toggle with no explicit save, so the write must
            // happen inside ToggleSounds.
            Assert.Equal(new[] { true, false, true }, new[] { reader.ReadBoolean(), reader.ReadBoolean(), reader.ReadBoolean() });
        }
        PlayerConfigManager.ToggleVibration();
        // Initialize again reloads from disk, so the three checks below show the state that was
        // written, including the vibration toggle.
        PlayerConfigManager.Initialize();
        Assert.True(PlayerConfigManager.IsMusicOn());
        Assert.False(PlayerConfigManager.IsSoundOn());
        Assert.False(PlayerConfigManager.IsVibrationOn());
    }

    [Fact]
    public void PlayerConfigFileWithAnotherMarkerOrCutShortGivesTheDefaults()
    {
        // The first pass writes a wrong marker followed by two falses. The second writes the right
        // marker but only one boolean. In both cases any false read from the file would break the
        // all-true check.
        foreach (string marker in new[] { "SomethingElse", "PlayerConfigData" })
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(SaveFile("PlayerConfigData.bat"))))
            {
                writer.Write(marker);
                writer.Write(false);
                if (marker != "PlayerConfigData")
                    writer.Write(false);
            }

            PlayerConfigData data = PlayerConfigManager.Load();

            Assert.True(data.isMusicOn && data.isSoundOn && data.isVibrationOn);
        }
    }

    [Fact]
    public void GameProgressIsReadBackWithoutDuplicatesAndAllLevelsNeedOneTwoAndThree()
    {
        GameProgressManager.Initialize();
        GameProgressManager.SetLevelAsCompleted(2);
        // Completing level 2 a second time must not add a second entry. Reading back must also
        // keep the order in which levels were first completed.
        GameProgressManager.SetLevelAsCompleted(2);
        GameProgressManager.SetLevelAsCompleted(0);
        GameProgressManager.SetLevelAsCompleted(1);

        GameProgressManager.Initialize();

        Assert.Equal(new List<int> { 2, 0, 1 }, GameProgressManager.progressData.completedLevels);
        // Levels 0, 1 and 2 are not enough; adding 3 makes the check pass.
        Assert.False(GameProgressManager.AreAllLevelsCompleted());
        GameProgressManager.SetLevelAsCompleted(3);
        Assert.True(GameProgressManager.AreAllLevelsCompleted());
    }

    [Fact]
    public void GameProgressDeleteRemovesTheSavedData()
    {
        Assert.False(GameProgressManager.GameDataExists());
        GameProgressManager.Initialize();
        GameProgressManager.SetActionXAsDone();
        Assert.True(GameProgressManager.GameDataExists());

        GameProgressManager.Delete();

        Assert.False(GameProgressManager.GameDataExists());
        // After Delete, Load falls back to a default record with the flag cleared.
        Assert.False(GameProgressManager.Load().is_action_x_done);
    }

    [Fact]
    public void GameManagerFillsSpriteSlotsInCallOrderDropsTheFourthAndCountsLevels()
    {
        Engine.Reset();
        new GameObject("GameManager").AddComponent<GameManager>();
        Sprite[] sprites = { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        foreach (Sprite sprite in sprites)
            GameManager.SetSprite(sprite);

        // Only three slots are read back, and the fourth SetSprite call must not displace any of
        // the first three.
        Assert.Equal(new[] { sprites[0], sprites[1], sprites[2] }, new[] { GameManager.GetSprite(0), GameManager.GetSprite(1), GameManager.GetSprite(2) });
        GameManager.SetLevelCompleted(2);
        GameManager.SetLevelCompleted(2);
        Assert.True(GameManager.IsLevelCompleted(2));
        Assert.False(GameManager.IsLevelCompleted(1));
        // After two calls for level 2, LevelCompleted returns 2.
        Assert.Equal(2, GameManager.LevelCompleted());
    }
}
