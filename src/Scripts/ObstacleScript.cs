/*
 * Registers this object on the grid and snaps it to its cell.
 */
using UnityEngine;

public class ObstacleScript : MonoBehaviour
{
    private GridManager gridManager;

    void Start()
    {
        gridManager = GridManager.Instance;
        gridManager.snapToGrid(gameObject);
    }
}
