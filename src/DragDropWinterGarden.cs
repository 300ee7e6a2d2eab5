/// <summary>
/// A corkboard flier: a DragDrop that remembers being pinned on its spot (its own _eventAfterWin
/// calls Place).
/// </summary>
public class DragDropWinterGarden : DragDrop
{
    public bool isPlaced;

    public void Place()
    {
        isPlaced = true;
    }
}
