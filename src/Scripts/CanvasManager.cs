/*
 * Keeps one UI canvas alive across scene loads. On the title scene any key starts a fade and, half
 * a second later, loads the next scene by build index. Outside the title it hides the title image,
 * and on the end scene it shows the end image. The game manager's fade event also triggers the
 * fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CanvasManager : MonoBehaviour
{
    public static CanvasManager Instance { get; private set; }
    [SerializeField] GameObject titleImage;
    [SerializeField] GameObject endImage;
    [SerializeField] Animator fadeAnimator;
    /// <summary>
    /// Set while a title-screen transition is pending, so held or repeated key presses start only
    /// one load.
    /// </summary>
    bool loadingNext;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }
    void Start()
    {
        GameManager.Instance.fadeEvent += DoFade;
    }
    // Update is called once per frame
    void Update()
    {
        if (SceneManager.GetActiveScene().name == "TitleScreen" && PlayerInputManager.Instance.anykeyClicked && !loadingNext)
        {
            loadingNext = true;
            DoFade();
            StartCoroutine(nextLevelWait());
        }

        if (SceneManager.GetActiveScene().name != "TitleScreen")
        {
            titleImage.SetActive(false);
        }

        if (SceneManager.GetActiveScene().name == "EndScreen")
        {
            endImage.SetActive(true);
        }
    }

    public void DoFade()
    {
        fadeAnimator.SetTrigger("Fade");
    }

    IEnumerator nextLevelWait()
    {
        yield return new WaitForSeconds(0.5f);

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        loadingNext = false;
    }
}
