using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerScript : MonoBehaviour
{
    [SerializeField] private float tileWidth;
    /// <summary>
    /// True from the start of a step until the player is within 0.05 units of targetPos. New
    /// movement input is ignored meanwhile.
    /// </summary>
    [SerializeField] private bool moving;
    /// <summary>
    /// Used as moveSpeed * Time.deltaTime in Lerp, which clamps it to 1, so a product of 1 or more
    /// snaps straight to targetPos.
    /// </summary>
    [SerializeField] private float moveSpeed;
    [SerializeField] private Animator animator;

    private GridManager gm;
    private Vector3 targetPos;

    public System.Action playerMoveEvent;

    //Masks
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private RuntimeAnimatorController unmaskedAnimator;
    [SerializeField] private RuntimeAnimatorController maskedAnimator;

    private void Start()
    {
        gm = GridManager.Instance;
        gm.snapToGrid(gameObject);
        targetPos = gm.getGridObjectWorldPos(gameObject);
        // Starting at the snapped position keeps the Lerp in Movement from sliding the player
        // there.
        transform.position = targetPos;

        //masks
        GameManager.Instance.setMaskType(GameManager.maskTypes.None);
    }

    void Update()
    {
        Movement();
        // Raises the same turn event as a move, without checking moving.
        Wait();

        SetMask();
    }

    private void Movement()
    {
        Vector2 movementInput = PlayerInputManager.Instance.movementInput;
        // Diagonals are rejected here. Each remaining axis is rounded up, so 0.3 becomes 1 and
        // -0.3 becomes 0.
        bool tooMuchMovement = PlayerInputManager.Instance.tooMuchMovement;

        //gets Player Input
        if (movementInput != Vector2.zero && !moving && !tooMuchMovement)
        {
            //turns the input into a grid direction
            Vector3Int dir = new Vector3Int(Mathf.CeilToInt(movementInput.x), Mathf.CeilToInt(movementInput.y), 0);

            //gets the gameobject the player will "move" to
            
            GameObject grid_obj = gm.getGridObjectByCellPos(gm.getCellPosFromGridObject(gameObject) + dir); 
            //if grid_obj is null that means the "tile" doesnt excists
            if (grid_obj == null || !grid_obj.CompareTag("Obstacle"))
            {
                //moves player
                moving = true;

                //moves player on the grid system
                gm.changeGridObjectPos(gameObject, dir);

                // Player Walk Animation
                animator.SetTrigger("Walk");
                //gets the the targets true world pos
                targetPos = gm.getGridObjectWorldPos(gameObject);

                //action event
                playerMoveEvent?.Invoke();

                // flip player sprites so they face where they are moving
                if (dir.x < 0)
                {
                    // When dir.x is 0 the flip stays as it was, so vertical steps keep the last
                    // facing.
                    spriteRenderer.flipX = true;
                }

                if (dir.x > 0)
                {
                    spriteRenderer.flipX = false;
                }
            }
        }
        //smooths the movement of the player
        transform.position = Vector3.Lerp(transform.position, targetPos, moveSpeed * Time.deltaTime);

        //allows player input to go through
        if ((transform.position - targetPos).magnitude < 0.05) moving = false;
    }

    private void Wait()
    {
        // passes a turn when the wait key is pressed
        if (PlayerInputManager.Instance.waitClicked)
        {
            playerMoveEvent?.Invoke();
        }
    }

    private void SetMask()
    {
        if (GameManager.Instance.currentMask == GameManager.maskTypes.None)
        {
            animator.runtimeAnimatorController = unmaskedAnimator;
        }
        else
        {
            animator.runtimeAnimatorController = maskedAnimator;
        }     
    }

    private void OnDestroy()
    {
        playerMoveEvent = null;
    }
}
