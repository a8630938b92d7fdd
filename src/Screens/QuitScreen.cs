/*
 * Outside trial mode this screen exits the game on its first update. In trial mode it draws a
 * purchase image on black and reads controller presses: A exits, and X opens the purchase flow for
 * the controller that pressed it, then returns to the main menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace FrogSplat.Screens
{
    class QuitScreen : Screen
    {

        public QuitScreen()
        {
            _type = ScreenType.Quit;
        }

        public override void Update(GameTime gameTime)
        {
            if (Guide.IsTrialMode)
            {
                // Input is ignored while the window is inactive or a Guide overlay is showing.
                if (!Globals.game.IsActive)
                {
                    return;
                }

                if (Guide.IsVisible)
                {
                    return;
                }

                foreach (ControlEvent c in Globals.controls.GetAllEvents())
                {
                    // Only non-release events act, so actions fire on press rather than on
                    // release.
                    if (c.type != ControlEventType.ButtonReleased)
                    {
                        switch (c.button)
                        {
                            case Buttons.A:
                                Globals.game.Exit();
                                break;
                            case Buttons.X:
                                Globals.game.BuyGame(c.origin);
                                Globals.screens.ChangeScreen("MainMenu");
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            else
            {
                Globals.game.Exit();
            }


            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Clears to black on every draw; the image appears only in trial mode.
            Globals.graphics.GraphicsDevice.Clear(Color.Black);

            if (Guide.IsTrialMode)
            {
                Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

                Globals.spriteBatch.Draw(Globals.data.I_BuyMe, Vector2.Zero, Color.White);

                Globals.spriteBatch.End();
            }

            base.Draw(gameTime);

        }
    }
}
