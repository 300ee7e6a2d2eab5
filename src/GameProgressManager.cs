/*
 * Loads and saves game progress to a binary file under Application.persistentDataPath, keeping the
 * loaded copy in progressData. Initialize must run before the query and setter methods, which read
 * progressData directly. Each setter saves the whole record at once. The file holds a marker
 * string, the action flag, a level count and then that many ints. Load returns an empty record
 * when the file is missing, the marker differs or reading fails.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public static class GameProgressManager {

    static string  gameProgressDataFilename= "GameProgressData.bat";
    static string saveFormatMarker = "GameProgressData";
    public static GameProgressData progressData;

    public static void Initialize (){
        progressData = Load();
    }

    public static void Save(){
        // File.Create truncates any old file, so each save rewrites the full record; a null
        // progressData or level list is written as false and zero levels.
        FileStream file = File.Create(Application.persistentDataPath + "/" + gameProgressDataFilename);
        BinaryWriter writer = new BinaryWriter(file);
        writer.Write(saveFormatMarker);
        writer.Write(progressData != null && progressData.is_action_x_done);
        List<int> levels = (progressData != null && progressData.completedLevels != null) ? progressData.completedLevels : new List<int>();
        writer.Write(levels.Count);
        foreach (int level in levels){
            writer.Write(level);
        }
        writer.Flush();
        file.Close();
    }

    public static GameProgressData Load(){
        GameProgressData d = new GameProgressData();
        if (File.Exists(Application.persistentDataPath + "/" + gameProgressDataFilename)){
            FileStream file = File.Open(Application.persistentDataPath + "/" + gameProgressDataFilename, FileMode.Open);
            BinaryReader reader = new BinaryReader(file);
            try {
                // A file whose first string is not the marker leaves the defaults. Truncated data
                // throws EndOfStreamException, an IOException, which also resets to defaults.
                if (reader.ReadString() == saveFormatMarker){
                    d.is_action_x_done = reader.ReadBoolean();
                    int count = reader.ReadInt32();
                    d.completedLevels = new List<int>();
                    for (int i = 0; i < count; i++){
                        d.completedLevels.Add(reader.ReadInt32());
                    }
                }
            } catch (IOException){
                d = new GameProgressData();
            } catch (System.FormatException){
                d = new GameProgressData();
            }
            file.Close();
        }

        // Every path returns a non-null list, so callers can use completedLevels without checks.
        if (d.completedLevels == null){
            d.completedLevels = new List<int>();
        }

        return d;
    }

    public static bool GameDataExists(){
        if (File.Exists(Application.persistentDataPath + "/" + gameProgressDataFilename)){
            return true;
        } else {
            return false;
        }
    }

    public static void Delete(){
        if (File.Exists(Application.persistentDataPath + "/" + gameProgressDataFilename)){
            File.Delete(Application.persistentDataPath + "/" + gameProgressDataFilename);
        }
        RefreshEditorProjectWindow();
    }

    public static void RefreshEditorProjectWindow(){

    }

    public static void SetActionXAsDone(){
        progressData.is_action_x_done = true;
        Save();
    }

    public static void SetLevelAsCompleted(int levelIndex){
        // Each index is stored once; the file is saved even when the level was already recorded.
        if (!progressData.completedLevels.Contains(levelIndex)){
            progressData.completedLevels.Add(levelIndex);
        }
        Save();
    }

    public static bool IsLevelCompleted(int levelIndex){
        foreach(int cl in progressData.completedLevels){
            if (levelIndex == cl){
                return true;
            }
        }

        return false;
    }

    public static bool AreAllLevelsCompleted(){
        // Only levels 1, 2 and 3 count here; other indices are ignored.
        if (IsLevelCompleted(1) && IsLevelCompleted(2) && IsLevelCompleted(3)){
            return true;
        } else {
            return false;
        }
    }
}
