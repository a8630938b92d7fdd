/*
 * Screen that does all its loading in a single Update call. It loads game data, initializes the
 * game, fills free player seats with computer players, resets the game clock and switches to the
 * Game screen. Meanwhile Draw shows the loading image on black.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FrogSplat.GameObjects;

namespace FrogSplat.Screens
{
    class LoadingScreen : Screen
    {
        public LoadingScreen()
        {
            _type = ScreenType.Loading;
        }

        public override void Update(GameTime gameTime)
        {
            Globals.data.LoadGameData();
            Globals.screens.game.InitializeGame();
            GoToGame();
            base.Update(gameTime);
        }

        private static void GoToGame()
        {
            int numAI = Globals.options.numAI;

            // Seats fill in order: with numAI 2 and only seats 0 and 2 active, seats 1 and 3
            // become computer players. Any AI beyond the free seats is dropped.
            for (int i = 0; i < 4; i++)
            {
                if (!Globals.options.playerActive[i])
                {
                    if (numAI > 0)
                    {
                        Globals.players[i] = new Player(i);
                        Globals.players[i].InitializePlayer();
                        Globals.players[i].isComputerControlled = true;
                        Globals.options.playerActive[i] = true;
                        numAI -= 1;
                    }
                }

            }

            Globals.time.gameTime = 0f;
            Globals.screens.ChangeScreen("Game");
        }

        public override void Draw(GameTime gameTime)
        {
            Globals.graphics.GraphicsDevice.Clear(Color.Black);
            Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            Globals.spriteBatch.Draw(Globals.data.Loading, Vector2.Zero, Color.White);
            
            Globals.spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
