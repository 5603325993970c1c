using UnityEngine;

public class NPCPathScript : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        // Hides the marker at runtime; NPCScript reads only its position.
        spriteRenderer.sprite = null;
    }
}
