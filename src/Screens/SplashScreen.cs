/*
 * SplashScreen fades the logo in and out on black and moves to the main menu, calling
 * StartMusic(0), either after 5.1 seconds or when A or Start is pressed.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace FrogSplat.Screens
{
	class SplashScreen : Screen
	{
		public SplashScreen()
		{
			_type = ScreenType.SplashScreen;
		}

		public override void Update(GameTime gameTime)
		{
            if (screenTime > 5.1f)
            {
                Globals.screens.ChangeScreen("MainMenu");
                Globals.audio.StartMusic(0);
            }
			foreach (var evt in Globals.controls.GetAllEvents())
			{
				if (evt.type == ControlEventType.ButtonPressed)
				{
					switch (evt.button)
					{
					case Buttons.A:
                    case Buttons.Start:
						if (!Globals.activePlayerLocked) { Globals.activePlayer = evt.origin; Globals.activePlayerLocked = true; } // The one who pressed start is now the active player
						Globals.screens.ChangeScreen("MainMenu");
                        Globals.audio.StartMusic(0);
						break;
                    default:
                        break;
					}
				}
			}
			base.Update(gameTime);
		}

		public override void Draw(GameTime gameTime)
		{
			Globals.graphics.GraphicsDevice.Clear(Color.Black);
			// Alpha rises over the first 2 s, holds at 1 until 4 s, then falls to 0 at 5 s; for
			// example, 1 s gives 0.5 and 4.5 s gives 0.5. The 5.1 s switch in Update comes after
			// the fade has finished.
			float c = Math.Min(1, screenTime / 2);
			if (screenTime > 4)
				c = Math.Max(0, 5f - screenTime);
			Color colour = new Color(1, 1, 1, c);
			
			Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
			Globals.spriteBatch.Draw(Globals.data.I_Logo, new Vector2(640, 360), null, colour, 0, new Vector2(310, 360), 1, 0, 0);
			Globals.spriteBatch.End();

			base.Draw(gameTime);
		}
	}
}
