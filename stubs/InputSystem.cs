// Stand-in for the Input System's callback context: the host makes one holding a value, as a
// device would. The other two namespaces are only named in src/Ship.cs's usings.
namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public struct CallbackContext
        {
            readonly object value;

            public CallbackContext(object value) { this.value = value; }

            public T ReadValue<T>() where T : struct => (T)value;
        }
    }
}

namespace UnityEngine.InputSystem.Interactions
{
    public class HoldInteraction
    {
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : System.Attribute
    {
    }
}
