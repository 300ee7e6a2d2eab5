/*
 * Keeps state across scene loads in one surviving instance: a completion count, a four-entry flag
 * array of completed levels, and up to three chosen photo sprites. Awake makes the first copy the
 * instance and destroys later copies. Every static method goes through instance, so a GameManager
 * must have woken first. Awake also sets 60 frames per second with vSync off.
 */
using UnityEngine;

public class GameManager : MonoBehaviour{

    private static GameManager instance;
    private Sprite sp_0;
    private Sprite sp_1;
    private Sprite sp_2;
    private int nextSpriteSlot = 0;
    private bool[] levels;
    public int levelCompleted = 0;

	void Awake (){
        if (instance == null){
            instance = this;
            instance.levels = new bool[4];
            DontDestroyOnLoad(gameObject);
        } else {
            Destroy(gameObject);
        }

        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;
	}

    public static void SetLevelCompleted(int level){
        // The count goes up on every call, so completing the same level twice adds 2 while its
        // flag stays true; level must be 0 to 3.
        instance.levelCompleted++;
        instance.levels[level] = true;
    }

    /// <summary>
    /// Fills slots 0, 1, 2 in call order. From the fourth call on, the sprite is dropped while
    /// nextSpriteSlot keeps rising, and ResetProgress does not reset it.
    /// </summary>
    public static void SetSprite(Sprite sp){
        if (instance.nextSpriteSlot == 0){
            instance.sp_0 = sp;
        }
        if (instance.nextSpriteSlot == 1){
            instance.sp_1 = sp;
        }
        if (instance.nextSpriteSlot == 2) {
            instance.sp_2 = sp;
        }
        instance.nextSpriteSlot++;
    }

    /// <summary>
    /// Any index other than 0 or 1 returns slot 2.
    /// </summary>
    public static Sprite GetSprite(int i){
        if (i == 0){
            return instance.sp_0;
        } else if (i == 1){
            return instance.sp_1;
        } else {
            return instance.sp_2;
        }
    }
    
    public static bool IsLevelCompleted(int level){
        return instance.levels[level];
    }

    public static void ResetProgress(){
        instance.levelCompleted = 0;
        instance.levels = new bool[4];
    }

    public static int LevelCompleted(){
        return instance.levelCompleted;
    }

}
