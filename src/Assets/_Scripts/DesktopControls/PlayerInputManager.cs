/*
 * Exposes one shared instance that creates the generated input actions and enables or disables
 * them along with this component. Its properties read movement and button presses fresh on each
 * access.
 */
using UnityEngine;

public class PlayerInputManager : MonoBehaviour
{
    public static PlayerInputManager Instance { get; private set; }
    private PlayerInputActions actions;

    public Vector2 movementInput => actions.Player.Move.ReadValue<Vector2>();
    /// <summary>
    /// A two-axis value such as (1,1) has magnitude about 1.41, so this is true for it.
    /// </summary>
    public bool tooMuchMovement => actions.Player.Move.ReadValue<Vector2>().magnitude > 1;

    public bool restartClicked => actions.Player.Restart.WasPressedThisFrame();
    public bool anykeyClicked => actions.Player.Anykey.WasPressedThisFrame();
    public bool waitClicked => actions.Player.Jump.WasPressedThisFrame();
    public bool quitClicked => actions.Player.Quit.WasPressedThisFrame();

    private void Awake()
    {
        // Only the first instance is kept; a later copy destroys its own object.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        actions = new PlayerInputActions();
    }

    private void OnEnable()
    {
        actions.Enable();
    }

    private void OnDisable()
    {
        actions.Disable();
    }
}
