/*
 * Moves a patrolling NPC one cell along a closed loop each time the player moves. It ends the game
 * if the player is within sight while wearing a mask other than the NPC's type. At Start it
 * expands the holder's child points into consecutive cells, registers itself at the first cell and
 * shows an arrow toward the next one. Each step updates the grid cell, lerp target, facing and
 * arrows, and the sprite then eases toward the target every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPCScript : MonoBehaviour
{
    [SerializeField] int pathProgress;
    [SerializeField] float moveSpeed;
    public GameObject pathPointsHolder;
    List<GameObject> pathPoints = new List<GameObject>();
    /// <summary>
    /// Every cell of the loop in walk order, built by GeneratePath; pathProgress indexes into it.
    /// </summary>
    List<Vector3Int> path = new List<Vector3Int>();
    Vector3 targetPos;
    private GridManager gridManager;
    [SerializeField] int sightRange;
    Vector3Int currentCellPos;
    [SerializeField] GameManager.maskTypes enemyType;
    public System.Action playerSightingEvent;
    [SerializeField] Vector3Int currentPos;
    private PlayerScript playerScript;
    [SerializeField] Animator animator;
    float lookTimer;
    float lookTime;
    [SerializeField] GameObject spriteHolder;
    bool gameOver;
    [SerializeField] GameObject upArrow;
    [SerializeField] GameObject downArrow;
    [SerializeField] GameObject leftArrow;
    [SerializeField] GameObject rightArrow;

    // Start is called before the first frame update
    void Start()
    {
        lookTime = randomLookTime();

        foreach (Transform child in pathPointsHolder.transform)
        {
            pathPoints.Add(child.gameObject);
        }

        playerScript = GameObject.FindWithTag("Player").GetComponent<PlayerScript>();
        playerScript.playerMoveEvent += Step;

        gridManager = GridManager.Instance;

        GameManager.Instance.gameOverEvent += setGameOver;

        GeneratePath();

        playerSightingEvent += GameManager.Instance.gameOver;

        currentCellPos = gridManager.getCellPosFromGridObject(this.gameObject);

        Arrows();
    }
    private void Update()
    {
        // The per-frame factor moves the sprite a fixed fraction of the remaining gap each frame,
        // easing it in rather than moving at constant speed.
        transform.position = Vector3.Lerp(transform.position, targetPos, moveSpeed * Time.deltaTime);

        lookTimer += Time.deltaTime;
        if (lookTimer > lookTime)
        {
            lookTimer = 0;
            lookTime = randomLookTime();
            animator.SetTrigger("Look");
        }

    }

    float randomLookTime()
    {
        // The int overload excludes the upper bound, so the delay is a whole number from 2 to 7
        // seconds.
        return Random.Range(2,8);
    }

    void Step()
    {
        if (gameOver)
        {
            return;
        }

        // Read before moving, so the horizontal change below can pick the sprite's facing.
        Vector3Int lastPos = gridManager.getCellPosFromGridObject(this.gameObject);

        // Restarting the look timer keeps the idle look animation from firing right after a step.
        lookTimer = 0;
        animator.SetTrigger("Walk");

        pathProgress++;
        // With 6 cells, progress 5 becomes 6 and wraps to 0, closing the loop.
        if (pathProgress == path.Count)
        {
            pathProgress = 0;
        }

        Debug.Log(path.Count);

        gridManager.setGridObjectPos(this.gameObject, path[pathProgress]);
        targetPos = gridManager.getGridObjectWorldPos(this.gameObject);
        // currentCellPos must be refreshed before the sight check and Arrows, since both read it.
        currentCellPos = gridManager.getCellPosFromGridObject(this.gameObject);

        CheckForPlayer();

        Vector3Int newPos = gridManager.getCellPosFromGridObject(this.gameObject);

        // Soldier art uses the opposite scale sign from other types. With no horizontal change,
        // the current facing is kept.
        if(enemyType == GameManager.maskTypes.Soldier)
        {
            if (newPos.x - lastPos.x < 0)
            {
                spriteHolder.transform.localScale = new Vector3(1, 1, 1);
            }
            if (newPos.x - lastPos.x > 0)
            {
                spriteHolder.transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        else
        {
            if (newPos.x - lastPos.x < 0)
            {
                spriteHolder.transform.localScale = new Vector3(-1, 1, 1);
            }
            if (newPos.x - lastPos.x > 0)
            {
                spriteHolder.transform.localScale = new Vector3(1, 1, 1);
            }
        }

        Arrows();
    }

    public void CheckForPlayer()
    {
        // Scans a square of side 2*sightRange+1 centred on the NPC; a sightRange of 1 covers 9
        // cells. The player occupies one cell, so the event fires at most once per call. It fires
        // only when the mask differs from enemyType.
        for (int x = -sightRange; x <= sightRange; x++)
        {
            for (int y = -sightRange; y <= sightRange; y++)
            {
                Vector3Int positionToCheck = currentCellPos + new Vector3Int(x, y);

                GameObject checkedObject = gridManager.getGridObjectByCellPos(positionToCheck);

                if (checkedObject != null && gridManager.getCellPosFromGridObject(playerScript.gameObject) == positionToCheck && enemyType != GameManager.Instance.currentMask)
                {
                    playerSightingEvent?.Invoke();
                }

            }
        }
    }

    /// <summary>
    /// Links each point to the next, and the last back to the first. Each link adds cells from its
    /// start point up to, but not including, its end point, and only links sharing an x or y
    /// contribute. Points (0,0),(2,0),(2,1),(0,1) give (0,0),(1,0),(2,0),(2,1),(1,1),(0,1).
    /// </summary>
    void GeneratePath()
    {
        List<Vector3Int> cellPoints = new List<Vector3Int>();
        foreach (GameObject point in pathPoints)
        {
            cellPoints.Add(gridManager.getWorldPosToGridPos(point.transform.position));
        }
        int pointsCount = cellPoints.Count;
        for (int i = 0; i < pointsCount; i++) 
        {
            int secondPoint;
            if (i == pointsCount - 1)
            {
                secondPoint = 0;
            }
            else
            {
                secondPoint = i + 1;
            }

            if(cellPoints[i].x == cellPoints[secondPoint].x)
            {
                int distance = Mathf.Abs(cellPoints[i].y - cellPoints[secondPoint].y);
                if (cellPoints[i].y > cellPoints[secondPoint].y)
                {
                    for(int x = 0; x < distance; x++)
                    {
                        path.Add(cellPoints[i] + new Vector3Int(0, -x, 0));
                    }
                }
                if (cellPoints[i].y < cellPoints[secondPoint].y)
                {
                    for (int x = 0; x < distance; x++)
                    {
                        path.Add(cellPoints[i] + new Vector3Int(0, x, 0));
                    }
                }
            }

            if (cellPoints[i].y == cellPoints[secondPoint].y)
            {
                int distance = Mathf.Abs(cellPoints[i].x - cellPoints[secondPoint].x);
                if (cellPoints[i].x > cellPoints[secondPoint].x)
                {
                    for (int x = 0; x < distance; x++)
                    {
                        path.Add(cellPoints[i] + new Vector3Int(-x, 0, 0));
                    }
                }
                if (cellPoints[i].x < cellPoints[secondPoint].x)
                {
                    for (int x = 0; x < distance; x++)
                    {
                        path.Add(cellPoints[i] + new Vector3Int(x, 0, 0));
                    }
                }
            }
        }

        // Needs at least one axis-aligned segment of nonzero length, since an empty path has no
        // first cell.
        gridManager.addObjectToGrid(this.gameObject, path[0]);

        transform.position = gridManager.getGridObjectWorldPos(this.gameObject);
        // Matching targetPos to the snapped position stops the Update lerp from pulling the NPC
        // elsewhere before the first step.
        targetPos = transform.position;
    }

    void OnDestroy()
    {
        playerSightingEvent -= GameManager.Instance.gameOver;
    }

    public void setGameOver()
    {
        gameOver = true;
    }

    /// <summary>
    /// Hides all four arrows, then shows the one pointing from the current cell to the next path
    /// cell, wrapping after the last. If that cell is not one step away, no arrow is shown.
    /// </summary>
    void Arrows()
    {
        upArrow.SetActive(false);
        downArrow.SetActive(false);
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);

        int nextPathIndex;

        if (pathProgress == path.Count - 1)
        {
            nextPathIndex = 0;
        }
        else
        {
            nextPathIndex = pathProgress + 1;
        }

        if ((path[nextPathIndex] == currentCellPos + new Vector3Int(-1, 0)))
        {
            leftArrow.SetActive(true);
        }
        if ((path[nextPathIndex] == currentCellPos + new Vector3Int(1, 0)))
        {
            rightArrow.SetActive(true);
        }
        if ((path[nextPathIndex] == currentCellPos + new Vector3Int(0, 1)))
        {
            upArrow.SetActive(true);
        }
        if ((path[nextPathIndex] == currentCellPos + new Vector3Int(0, -1)))
        {
            downArrow.SetActive(true);
        }
    }



    
}
