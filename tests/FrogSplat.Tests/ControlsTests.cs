/*
 * Checks that keyboard keys reach ControlsManager as button presses of the pad they are mapped to,
 * and that reading a pad's queue empties it. SendButton lets other tests queue a pad button that
 * no key is mapped to. It writes straight into the manager's private per-pad queues.
 */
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

        [Fact]
        public void EachPadsKeyArrivesOnceAsAPressOfThatPad()
        {
            Host.Run(() => Globals.screens.ChangeScreen("Default_Screen"));
            var pads = new[] { PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four };
            // B, P, E and Y are the B button of pads one to four.
            var backKeys = new[] { Keys.B, Keys.P, Keys.E, Keys.Y };
            for (int i = 0; i < 4; i++)
            {
                Host.Press(backKeys[i]);
                Host.Run(() =>
                {
                    var pressed = Assert.Single(Globals.controls.GetEvents(pads[i]));
                    Assert.Equal(ControlEventType.ButtonPressed, pressed.type);
                    Assert.Equal(Buttons.B, pressed.button);
                    Assert.Equal(pads[i], pressed.origin);
                    // A second read finds nothing, because GetEvents hands each press over only
                    // once.
                    Assert.Empty(Globals.controls.GetEvents(pads[i]));
                });
            }
            Host.PressTogether(3, backKeys);
            Host.Run(() =>
            {
                var all = Globals.controls.GetAllEvents();
                // The four presses held together come back in pad order, one to four, and
                // GetAllEvents drains them as well.
                Assert.Equal(pads, all.Select(e => e.origin));
                Assert.All(all, e => Assert.Equal(Buttons.B, e.button));
                Assert.Empty(Globals.controls.GetAllEvents());
            });
        }

        [Fact]
        public void AHeldDirectionQueuesOnePressAFrame()
        {
            Host.Run(() => { Globals.screens.ChangeScreen("Default_Screen"); GameHost.PushKey(Keys.Right, true); });
            Assert.True(Host.WaitUntil(() => Keyboard.GetState().IsKeyDown(Keys.Right), 5));
            var pressed = Host.Run(() =>
            {
                // Drains what the held frames queued, so only the extra Update below can add a
                // press. The key is released after that update, so the update still sees it down.
                Globals.controls.GetAllEvents();
                Globals.controls.Update(new GameTime());
                GameHost.PushKey(Keys.Right, false);
                return Globals.controls.GetEvents(PlayerIndex.One);
            });
            Assert.Equal(Buttons.DPadRight, Assert.Single(pressed).button);
        }

        /// <summary>A pad's button, for those no key is mapped to, queued as the pad would queue it.</summary>
        public static void SendButton(GameHost host, PlayerIndex pad, Buttons button)
        {
            host.Run(() =>
            {
                var queues = (Dictionary<PlayerIndex, List<ControlEvent>>)GameHost.Field(Globals.controls, "controlEvents");
                // Added to its own pad's queue as a ButtonPressed with that pad as origin. The
                // three frames let the current screen consume it.
                queues[pad].Add(new ControlEvent { type = ControlEventType.ButtonPressed, button = button, origin = pad });
            });
            host.Frames(3);
        }
    }
}
