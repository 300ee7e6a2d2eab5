using UnityEngine;

/// <summary>
/// On the painting's cover. While enabled, a held finger over the cover scratches the cells of a
/// 10 x 10 grid under it (the finger covers its cell and the ones around it); once 80% of the cells
/// are scratched the scene's WinterGardenGameManager is told the painting is finished.
/// </summary>
public class ScratchManager : MonoBehaviour
{
    const int GRID_SIZE = 10;
    const float FINISHED_PART = 0.8f;

    bool[,] scratched = new bool[GRID_SIZE, GRID_SIZE];
    int scratchedCells;
    bool finished;

    void Update()
    {
        if (finished || Input.touches.Length == 0)
            return;

        BoxCollider2D cover = GetComponent<BoxCollider2D>();
        Vector2 size = new Vector2(cover.size.x * transform.localScale.x, cover.size.y * transform.localScale.y);
        Vector2 corner = (Vector2)transform.position + cover.offset - size / 2;
        Vector2 touchPoint = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
        int column = Mathf.FloorToInt((touchPoint.x - corner.x) / size.x * GRID_SIZE);
        int row = Mathf.FloorToInt((touchPoint.y - corner.y) / size.y * GRID_SIZE);
        if (column < 0 || row < 0 || column >= GRID_SIZE || row >= GRID_SIZE)
            return;

        for (int x = Mathf.Max(column - 1, 0); x <= Mathf.Min(column + 1, GRID_SIZE - 1); x++)
        {
            for (int y = Mathf.Max(row - 1, 0); y <= Mathf.Min(row + 1, GRID_SIZE - 1); y++)
            {
                if (!scratched[x, y])
                {
                    scratched[x, y] = true;
                    scratchedCells++;
                }
            }
        }

        if (scratchedCells >= FINISHED_PART * GRID_SIZE * GRID_SIZE)
        {
            finished = true;
            FindObjectOfType<WinterGardenGameManager>().PaintFinished();
        }
    }
}
