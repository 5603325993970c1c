/*
 * Marks the level exit. It registers itself on the grid and, after every player move, compares its
 * cell with the player's. When they match and no game over has happened yet, it asks the game
 * manager to finish the level.
 */
using UnityEngine;

public class GoalScript : MonoBehaviour
{
   
    private GridManager gridManager;
    private GameManager gameManager;
    public System.Action levelFinishEvent;
    private PlayerScript playerScript;
    /// <summary>
    /// Set by the game-over event. Once that event clears the grid, both cells read as the zero
    /// default and would match, so this flag stops a false finish.
    /// </summary>
    bool gameOver = false;


    // Start is called before the first frame update
    void Start()
    {
        playerScript = GameObject.FindWithTag("Player").GetComponent<PlayerScript>();
        gridManager = GridManager.Instance;
        gameManager = GameManager.Instance;
        gridManager.snapToGrid(gameObject);

        playerScript.playerMoveEvent += checkForPlayerCollision;
        levelFinishEvent += gameManager.levelFinish;
        GameManager.Instance.gameOverEvent += setGameOver;
    }

    public void checkForPlayerCollision()
    {
        Vector3Int thisCellPos = gridManager.getCellPosFromGridObject(this.gameObject);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Vector3Int playerCellPos = gridManager.getCellPosFromGridObject(player);
        if (thisCellPos == playerCellPos)
        {
            if (!gameOver)
            {
                levelFinishEvent?.Invoke();
            }
        }
    }
    void OnDestroy()
    {
        playerScript.playerMoveEvent -= checkForPlayerCollision;
    }
    void setGameOver()
    {
        gameOver = true;
    }
}
