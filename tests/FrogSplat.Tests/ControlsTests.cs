using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace FrogSplat.Tests
{
    public class ControlsTests : GameTest
    {
        public ControlsTests(GameHost host) : base(host) { }

        /// <summary>A pad's button, for those no key is mapped to, queued as the pad would queue it.</summary>
        public static void SendButton(GameHost host, PlayerIndex pad, Buttons button)
        {
            host.Run(() =>
            {
                var queues = (Dictionary<PlayerIndex, List<ControlEvent>>)GameHost.Field(Globals.controls, "controlEvents");
                queues[pad].Add(new ControlEvent { type = ControlEventType.ButtonPressed, button = button, origin = pad });
            });
            host.Frames(3);
        }
    }
}
