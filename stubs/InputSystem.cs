// Plain stand-in of UnityEngine.InputSystem, not the engine: the host makes the contexts it feeds.
namespace UnityEngine.InputSystem;

public class InputAction
{
    public struct CallbackContext
    {
        readonly object value;

        public CallbackContext(object value, bool performed)
        {
            this.value = value;
            this.performed = performed;
        }

        public bool performed { get; }

        public TValue ReadValue<TValue>() where TValue : struct => value is TValue read ? read : default;
    }
}
