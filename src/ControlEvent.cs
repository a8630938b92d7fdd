/*
 * Describes one input event: a button pressed or released, and the controller index it came from.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace FrogSplat
{
    public struct ControlEvent
    {
        public ControlEventType type;
        public Buttons button;
        public PlayerIndex origin;
    }

    public enum ControlEventType
    {
        ButtonPressed,
        ButtonReleased
    }
}
