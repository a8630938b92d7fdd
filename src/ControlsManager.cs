/*
 * Turns gamepad and keyboard input for four players into queued per-player press and release
 * events. Update polls each pad and compares every Buttons value with the previous frame's state,
 * so an event fires only on the frame a button changes. Once per frame it also turns mapped keys
 * into press events through injectKeyboardControls. Events pile up in each player's list until
 * GetEvents or GetAllEvents drains them. Enter also toggles full screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace FrogSplat
{
    public class ControlsManager : GameComponent
    {
        private Dictionary<PlayerIndex, List<ControlEvent>> controlEvents = new Dictionary<PlayerIndex, List<ControlEvent>>();
        private Dictionary<PlayerIndex, GamePadState> gamePadState = new Dictionary<PlayerIndex, GamePadState>();
        /// <summary>
        /// Pad state from the previous Update, compared with gamePadState to detect the change that
        /// makes a press or release.
        /// </summary>
        private Dictionary<PlayerIndex, GamePadState> oldGamePadState = new Dictionary<PlayerIndex, GamePadState>();

        /// <summary>
        /// One key-to-button map per player, indexed by PlayerIndex cast to int, so PlayerIndex.One
        /// uses slot 0. A key may sit in two maps: A is Buttons.A for player one and DPadLeft for
        /// player three, so one press queues events for both.
        /// </summary>
        private Dictionary<Keys, Buttons>[] keyboardMapping = new Dictionary<Keys,Buttons>[4];
        /// <summary>
        /// Taken at construction so keys already held then do not count as new presses.
        /// </summary>
        private KeyboardState oldKeyboardState = Keyboard.GetState();

        public ControlsManager(Game game) : base(game)
        {
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                gamePadState[i] = GamePad.GetState(i);
                // Seeding the old state with the current one keeps buttons held at startup from
                // firing a press on the first Update.
                oldGamePadState[i] = GamePad.GetState(i);
                controlEvents[i] = new List<ControlEvent>();

                keyboardMapping[(int)i] = new Dictionary<Keys, Buttons>();
            }
            InitializeKeyboardMappings();
        }

        private void InitializeKeyboardMappings()
        {
            Console.WriteLine("Keyboard mappings active.");
            keyboardMapping[0][Keys.A] = Buttons.A;
            keyboardMapping[0][Keys.B] = Buttons.B;
            keyboardMapping[0][Keys.X] = Buttons.X;
            keyboardMapping[0][Keys.Enter] = Buttons.Start;
            keyboardMapping[0][Keys.Left] = Buttons.DPadLeft;
            keyboardMapping[0][Keys.Right] = Buttons.DPadRight;
            keyboardMapping[0][Keys.Up] = Buttons.DPadUp;
            keyboardMapping[0][Keys.Down] = Buttons.DPadDown;

            keyboardMapping[1][Keys.O] = Buttons.A;
            keyboardMapping[1][Keys.P] = Buttons.B;
            keyboardMapping[1][Keys.I] = Buttons.X;
            keyboardMapping[1][Keys.K] = Buttons.DPadLeft;
            keyboardMapping[1][Keys.L] = Buttons.DPadRight;

            keyboardMapping[2][Keys.W] = Buttons.A;
            keyboardMapping[2][Keys.E] = Buttons.B;
            keyboardMapping[2][Keys.Q] = Buttons.X;
            keyboardMapping[2][Keys.A] = Buttons.DPadLeft;
            keyboardMapping[2][Keys.S] = Buttons.DPadRight;

            keyboardMapping[3][Keys.T] = Buttons.A;
            keyboardMapping[3][Keys.Y] = Buttons.B;
            keyboardMapping[3][Keys.R] = Buttons.X;
            keyboardMapping[3][Keys.Z] = Buttons.Start;
            keyboardMapping[3][Keys.F] = Buttons.DPadLeft;
            keyboardMapping[3][Keys.G] = Buttons.DPadRight;

        }

        public override void Update(GameTime gameTime)
        {
            
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                gamePadState[i] = GamePad.GetState(i);
                foreach (Buttons b in GetValues<Buttons>())
                {
                    // All events - Pressed
                    if (gamePadState[i].IsButtonDown(b) && oldGamePadState[i].IsButtonUp(b))
                    {

                        ControlEvent cEvent;
                        cEvent.type = ControlEventType.ButtonPressed;
                        cEvent.button = b;
                        cEvent.origin = i;
                        controlEvents[i].Add(cEvent);
                    }

                    // All events - Released 
                    if (gamePadState[i].IsButtonUp(b) && oldGamePadState[i].IsButtonDown(b))
                    {
                        ControlEvent cEvent;
                        cEvent.type = ControlEventType.ButtonReleased;
                        cEvent.button = b;
                        cEvent.origin = i;
                        controlEvents[i].Add(cEvent);
                    }
                }

                // Only the first pass of the loop can see a fresh press, because
                // injectKeyboardControls on that pass copies the keyboard into oldKeyboardState.
                // Enter is also player one's Start key, so the same press queues a Start event.
                if (Keyboard.GetState().IsKeyDown(Keys.Enter) && oldKeyboardState.IsKeyUp(Keys.Enter))
                {
                    Globals.graphics.ToggleFullScreen();
                }

                // Keyboard Controls, once a frame:
                if (i == PlayerIndex.One)
                    injectKeyboardControls();

                // Must come after the comparisons above, or every button would look unchanged.
                oldGamePadState[i] = gamePadState[i];
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Returns the values of T's public static fields, which for an enum are its named values.
        /// </summary>
        public static IEnumerable<T> GetValues<T>()
        {
            return typeof(T).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
              .Select(field => (T)field.GetValue(null));
        }

        private void injectKeyboardControls()
        {
            // Adding key presses as typical controller events!
            KeyboardState keyboardState = Keyboard.GetState();

            for (int player = 0; player < 4; player++)
            {
                foreach (Keys k in GetValues<Keys>())
                {

                    if (keyboardState.IsKeyDown(k) && keyboardMapping[player].Keys.Contains(k))
                    {
                        // A new key press queues one ButtonPressed, but DPadLeft and DPadRight
                        // keys queue one every frame while held: holding K for three frames gives
                        // player two three DPadLeft events. Keys never queue release events.
                        if (oldKeyboardState.IsKeyUp(k) || keyboardMapping[player][k] == Buttons.DPadLeft || keyboardMapping[player][k] == Buttons.DPadRight)
                        {
                            ControlEvent cEvent = new ControlEvent();
                            cEvent.button = keyboardMapping[player][k];
                            cEvent.type = ControlEventType.ButtonPressed;
                            cEvent.origin = (PlayerIndex)player;

                            controlEvents[(PlayerIndex)player].Add(cEvent);
                        }
                    }
                }
            }

            oldKeyboardState = keyboardState;
        }

        public List<ControlEvent> GetEvents(PlayerIndex index)
        {
            // The caller gets its own copy, and clearing afterwards means each event is handed out
            // once.
            List<ControlEvent> temp = new List<ControlEvent>();
            temp.AddRange(controlEvents[index]);

            controlEvents[index].Clear();
            return temp;
        }

        public List<ControlEvent> GetAllEvents()
        {
            List<ControlEvent> temp = new List<ControlEvent>();
            // Events come out grouped by player, one to four.
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                temp.AddRange(controlEvents[i]);
                controlEvents[i].Clear();
            }
            return temp;
        }
    }
}
