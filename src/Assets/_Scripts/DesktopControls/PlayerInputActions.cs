using UnityEngine.InputSystem;

// In Unity this class is generated from the game's input actions asset; here it builds the same actions.
public class PlayerInputActions
{
    public PlayerActions Player { get; } = new PlayerActions();

    public class PlayerActions
    {
        public InputAction Move { get; } = new InputAction("Move");
        public InputAction Jump { get; } = new InputAction("Jump", binding: "<Keyboard>/space");
        public InputAction Restart { get; } = new InputAction("Restart", binding: "<Keyboard>/r");
        public InputAction Quit { get; } = new InputAction("Quit", binding: "<Keyboard>/escape");
        /// <summary>
        /// anyKey is met by any key pressed that frame.
        /// </summary>
        public InputAction Anykey { get; } = new InputAction("Anykey", binding: "<Keyboard>/anyKey");
    }

    /// <summary>
    /// Each direction has a letter and an arrow key; both held together still read 1, not 2.
    /// </summary>
    public PlayerInputActions()
    {
        // digital and not normalized, so that two keys at once read longer than 1
        Player.Move.AddCompositeBinding("2DVector(mode=1)")
            .With("Up", "<Keyboard>/w")
            .With("Up", "<Keyboard>/upArrow")
            .With("Down", "<Keyboard>/s")
            .With("Down", "<Keyboard>/downArrow")
            .With("Left", "<Keyboard>/a")
            .With("Left", "<Keyboard>/leftArrow")
            .With("Right", "<Keyboard>/d")
            .With("Right", "<Keyboard>/rightArrow");
    }

    public void Enable()
    {
        foreach (InputAction action in All())
        {
            action.Enable();
        }
    }

    public void Disable()
    {
        foreach (InputAction action in All())
        {
            action.Disable();
        }
    }

    private InputAction[] All()
    {
        // An action left out of this list is never enabled, so it never reads as pressed.
        return new[] { Player.Move, Player.Jump, Player.Restart, Player.Quit, Player.Anykey };
    }
}
