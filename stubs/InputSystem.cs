// Stand-in for Unity's Input System: actions bound to the keys that the stand-in's frames press.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        private readonly List<string> keys = new List<string>();
        private readonly List<(string part, string key)> parts = new List<(string part, string key)>();
        private bool enabled;

        public InputAction(string name = null, string binding = null)
        {
            if (binding != null)
            {
                keys.Add(Key(binding));
            }
        }

        // The game's one composite is a 2D vector read digitally and not normalized (mode=1).
        public InputAction AddCompositeBinding(string composite)
        {
            // Ignores the string, so the mode never changes how the parts read.
            return this;
        }

        public InputAction With(string part, string binding)
        {
            parts.Add((part, Key(binding)));
            return this;
        }

        public void Enable()
        {
            enabled = true;
        }

        public void Disable()
        {
            enabled = false;
        }

        public bool WasPressedThisFrame()
        {
            return enabled && keys.Any(key => key == "anyKey" ? Engine.keys.Count > 0 : Engine.keys.Contains(key));
        }

        public T ReadValue<T>()
        {
            object value = new Vector2(Part("Right") - Part("Left"), Part("Up") - Part("Down"));
            return (T)value;
        }

        private float Part(string name)
        {
            return enabled && parts.Any(bound => bound.part == name && Engine.keys.Contains(bound.key)) ? 1 : 0;
        }

        // "<Keyboard>/w" binds the key w.
        private static string Key(string binding)
        {
            return binding.Substring(binding.IndexOf('/') + 1);
        }
    }
}
