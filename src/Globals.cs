/*
 * Static holder for shared services, screen size and game state. Game1 assigns most references in
 * its constructor and Initialize, and spriteBatch in LoadContent, so they are null before those
 * run.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using FrogSplat.GameObjects;
using FrogSplat.GameObjects.PowerUps;

namespace FrogSplat
{
    public static class Globals
    {
        #region References

        public const int SCREEN_WIDTH = 1280;
        public const int SCREEN_HEIGHT = 720;

        public static Game1 game;
        public static GraphicsDeviceManager graphics;
        public static SpriteBatch spriteBatch;

        public static Microsoft.Xna.Framework.Content.ContentManager content;

        public static ScreenManager screens;
        public static AudioManager audio;
        public static ControlsManager controls;
        public static DataManager data;
        public static TimeManager time;
        public static Options options;
        public static System.Random random;

        public static List<Player> players;
        public static PowerUpManager powerUpManager;

        /// <summary>
        /// Angle that Game1.Update advances by pi/2 times elapsed and wraps below 2pi, one full
        /// turn per 4 units of elapsed.
        /// </summary>
        public static float theta;

        /// <summary>
        /// Maps players One to Four to red, blue, green and yellow; any other index gives white.
        /// </summary>
        public static Color PlayerColour(PlayerIndex num)
        {
            Color r = Color.White;

            switch (num)
            {
                case PlayerIndex.One:
                    r = Color.Red;
                    break;
                case PlayerIndex.Two:
                    r = Color.Blue;
                    break;
                case PlayerIndex.Three:
                    r = Color.Green;
                    break;
                case PlayerIndex.Four:
                    r = Color.Yellow;
                    break;
                default:
                    break;
            }


            return r;
        }
        #endregion

        public static PlayerIndex activePlayer = PlayerIndex.One;
        public static bool activePlayerLocked = false;
    }
}
