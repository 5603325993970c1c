/*
 * A collectible mask. When the player's cell equals its own after a move, it sets the worn mask
 * type and removes itself from the grid, so cell lookups and NPC sight checks no longer find it.
 * It then stops listening to moves and destroys itself.
 */
using UnityEngine;

public class MaskScript : MonoBehaviour
{
   
    private GridManager gridManager;
    private GameManager gameManager;
    private PlayerScript playerScript;
    [SerializeField] GameManager.maskTypes maskType;

    void Start()
    {
        playerScript = GameObject.FindWithTag("Player").GetComponent<PlayerScript>();
        gridManager = GridManager.Instance;
        gameManager = GameManager.Instance;
        gridManager.snapToGrid(gameObject);

        playerScript.playerMoveEvent += checkForPlayerCollision;
    }

    public void checkForPlayerCollision()
    {
        Vector3Int thisCellPos = gridManager.getCellPosFromGridObject(this.gameObject);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Vector3Int playerCellPos = gridManager.getCellPosFromGridObject(player);
        if (thisCellPos == playerCellPos)
        {
            gameManager.setMaskType(maskType);
            gridManager.removeFromGrid(this.gameObject);
            // Unsubscribing keeps the player's move event from calling into this destroyed object
            // later.
            playerScript.playerMoveEvent -= checkForPlayerCollision;
            Destroy(this.gameObject);
        }
    }
}
