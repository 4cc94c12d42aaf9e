// Stand-in for the Rewired input library: a small working replacement (the library is not available here). Actions and the enums the scripts use.
namespace Rewired
{
    public enum ControllerType { Keyboard = 0, Mouse = 1, Joystick = 2, Custom = 20 }

    public enum AxisRange { Full = 0, Positive = 1, Negative = 2 }

    public enum Pole { Positive = 0, Negative = 1 }

    public enum InputActionType { Axis = 0, Button = 1 }

    /// <summary>
    /// One action of the input configuration.
    /// </summary>
    public class InputAction
    {
        public int id { get; }
        public string name { get; }
        public InputActionType type { get; }

        internal InputAction(int id, string name, InputActionType type)
        {
            this.id = id;
            this.name = name;
            this.type = type;
        }
    }
}
