/*
 * Saved game progress: a flag for one action and the indices of completed levels.
 */
using System.Collections.Generic;

[System.Serializable]
public class GameProgressData {

    public bool is_action_x_done = false;
    public List<int> completedLevels;
}
