/// <summary>
/// Player settings for music, sound and vibration, each on by default.
/// </summary>
[System.Serializable]
public class PlayerConfigData {
    public bool isMusicOn = true;
    public bool isSoundOn = true;
    public bool isVibrationOn = true;
    
}
