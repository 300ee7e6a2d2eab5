/*
 * Shared static values: sound indices into SoundManager's AudioSource array, which follows the
 * order of its AudioSource components; object tag strings; scene build indices passed to
 * SceneManager.LoadScene; and tuning numbers for gameplay and cameras. The fields are public
 * static but not readonly, so any code can reassign them at run time and every reader sees the
 * change.
 */
using UnityEngine;

public class Constants : MonoBehaviour {

    //SOUNDS
    public static int
        CAMERA_TAP_SOUND_FX = 0,
        MIAO_SOUND_FX = 1,
        CALL_CAT_SOUND_FX = 2,
        TAP_SOUND_FX = 3,
        FUSA_SOUND_FX = 4,
        OPEN_WINDOW_FX = 5;

    //TAGS
    public static string
        WINDOWS_TAG = "Windows",
        CAT_TAG = "Cat",
        PAINTER_TAG = "Painter",
        ELEVATOR_TAG = "Elevator",
        EXIT_TAG = "Exit",
        PHONE_TAG = "Phone",
        GOAL_TAG = "Goal",
        PALLINA_TAG = "Pallina";

    public static float
        PETTING_TIME = 3f;

    //LEVELS NUMBERS
    public static int
        MAIN_SCENE_INDEX = 0,
        INTRO_SCENE_INDEX = 1,
        BUS_STOP_SCENE_INDEX = 2,
        MAP_SCENE_INDEX = 3,
        STATION_SCENE_INDEX = 4,
        FOOTBALL_CAMP_SCENE_INDEX = 5,
        WINTER_GARDEN_SCENE_INDEX = 6,
        PIAZZA_TOSELLI_SCENE_INDEX = 7;

    public static int NUMBER_OF_CAT_JUMPS = 3;
    public static float PAN_SPEED = 10f;
    public static float DRAG_SNAP = 2f;
    public static int PACKET_TO_ADD = 5;
    public static int RUBBISH_TO_ADD = 3;
    
    public static float DRAG_THRESHOLD = 0.4f, STATUE_DRAG_THRESHOLD = 0.5f;

    public static Vector3 STATION_CAMERA_FINAL_POSITION = new Vector3(-1.3f, -3, -10);
    public static float STATION_CAMERA_ORTHOGRAPHIC_SIZE = 5;
}
