/*
 * Holds per-scene game state: the steps left, the worn mask, and two events that other scripts
 * subscribe to. A loss invokes the game-over event, which clears the grid and freezes the goal and
 * NPCs, then fades, resets the mask and reloads the current scene after half a second. A level
 * finish fades, resets the mask and loads the next build index after the same delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }
    public int stepsLeft;
    public Action gameOverEvent;
    public Action fadeEvent;
    [SerializeField]public maskTypes currentMask;
    public enum maskTypes
    {
        None,
        Soldier,
    }

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        currentMask = maskTypes.None;
        gameOverEvent += GridManager.Instance.resetGrid;
        fadeEvent += CanvasManager.Instance.DoFade;
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerInputManager.Instance.restartClicked)
        {
            gameOverEvent?.Invoke();

            gameOver();
        }

        if (PlayerInputManager.Instance.quitClicked)
        {
            Application.Quit();
        }
    }
    public void reduceStep()
    {
        // Only decrements; nothing in this class checks for zero or below.
        stepsLeft--;
    }
    public void gameOver()
    {  
        gameOverEvent?.Invoke();
        fadeEvent?.Invoke();

        resetValues();

        StartCoroutine(gameOverWait());
    }

    IEnumerator gameOverWait()
    {
        // The half-second wait lets the fade animation play before the scene reloads.
        yield return new WaitForSeconds(.5f);

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }


    public void setMaskType(maskTypes newMask)
    {
        currentMask = newMask;
    }
    public void levelFinish()
    {
        fadeEvent?.Invoke();

        Debug.Log("Level Finished!");

        resetValues();

        StartCoroutine(finishWait());

    }
    IEnumerator finishWait()
    {
        yield return new WaitForSeconds(.5f);

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    void resetValues()
    {
        currentMask = maskTypes.None;
    }
}
