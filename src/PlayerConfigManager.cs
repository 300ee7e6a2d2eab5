/*
 * Loads and saves the three player settings to a binary file under Application.persistentDataPath,
 * keeping the loaded copy in playerConfigData. Initialize must run before the toggles and getters,
 * which read that field directly. Each toggle flips one setting and rewrites the file at once. The
 * file holds a marker string and three booleans in a fixed order that Save and Load must share.
 */
using System.IO;
using UnityEngine;

public static class PlayerConfigManager {

    static string  configFilename = "PlayerConfigData.bat";
    static string saveFormatMarker = "PlayerConfigData";
    public static PlayerConfigData playerConfigData;

    public static void Initialize (){
        playerConfigData = Load();
    }

    public static void Save(){
        // A missing record is saved as the defaults, all on.
        PlayerConfigData data = playerConfigData != null ? playerConfigData : new PlayerConfigData();
        FileStream file = File.Create(Application.persistentDataPath + "/" + configFilename);
        BinaryWriter writer = new BinaryWriter(file);
        writer.Write(saveFormatMarker);
        writer.Write(data.isMusicOn);
        writer.Write(data.isSoundOn);
        writer.Write(data.isVibrationOn);
        writer.Flush();
        file.Close();
    }

    public static PlayerConfigData Load(){
        PlayerConfigData d = new PlayerConfigData();
        if (File.Exists(Application.persistentDataPath + "/" + configFilename)){
            FileStream file = File.Open(Application.persistentDataPath + "/" + configFilename, FileMode.Open);
            BinaryReader reader = new BinaryReader(file);
            try {
                // A wrong marker keeps the defaults; a short file throws an IOException subclass
                // and also resets to defaults.
                if (reader.ReadString() == saveFormatMarker){
                    d.isMusicOn = reader.ReadBoolean();
                    d.isSoundOn = reader.ReadBoolean();
                    d.isVibrationOn = reader.ReadBoolean();
                }
            } catch (IOException){
                d = new PlayerConfigData();
            } catch (System.FormatException){
                d = new PlayerConfigData();
            }
            file.Close();
        }
        return d;
    }

    public static void Delete(){
        if (File.Exists(Application.persistentDataPath + "/" + configFilename)){
            File.Delete(Application.persistentDataPath + "/" + configFilename);
        }
        RefreshEditorProjectWindow();
    }

    public static void RefreshEditorProjectWindow(){

    }

    public static void ToggleMusic(){
        playerConfigData.isMusicOn = !playerConfigData.isMusicOn;
        Save();
    }

    public static void ToggleSounds(){
        playerConfigData.isSoundOn = !playerConfigData.isSoundOn;
        Save();
    }

    public static void ToggleVibration(){
        playerConfigData.isVibrationOn = !playerConfigData.isVibrationOn;
        Save();
    }

    public static bool IsMusicOn(){
        return playerConfigData.isMusicOn;
    }

    /// <summary>
    /// SoundManager.PlaySound and the level and exhibition scripts read this on each play, so a
    /// toggle takes effect on the next sound.
    /// </summary>
    public static bool IsSoundOn(){
        return playerConfigData.isSoundOn;
    }

    public static bool IsVibrationOn(){
        return playerConfigData.isVibrationOn;
    }
}
