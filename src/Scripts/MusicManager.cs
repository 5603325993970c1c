/*
 * A single music player that survives scene loads and restarts its clip whenever it stops, so the
 * music loops.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager Instance { get; private set; }
    [SerializeField] AudioSource audioSource;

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
    void Update()
    {
        //Loops music

        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }
}
