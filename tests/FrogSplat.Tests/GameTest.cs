using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using FrogSplat.GameObjects;
using FrogSplat.GameObjects.PowerUps;
using FrogSplat.Screens;
using Xunit;

namespace FrogSplat.Tests
{
    /// <summary>
    /// Brings the shared game to the state a test needs, through the screens the game itself has.
    /// </summary>
    [Collection("Game")]
    public abstract class GameTest
    {
        protected readonly GameHost Host;

        protected GameTest(GameHost host)
        {
            Host = host;
            Host.Run(() =>
            {
                Guide.IsTrialMode = true;
                Gamer.SignedInGamers[PlayerIndex.One] = null;
                Globals.options = new Options();
                Globals.time.timeScale = 1;
                Globals.time.frozen = false;
                if (Globals.graphics.IsFullScreen)
                    Globals.graphics.ToggleFullScreen();
            });
        }

        internal static MenuScreen Menu { get { return (MenuScreen)Globals.screens.GetScreen("MainMenu"); } }
        protected static GameScreen Match { get { return Globals.screens.game; } }
        protected static SceneManager Scene { get { return Globals.screens.game.world.sceneManager; } }
        protected static Player P(int i) { return Globals.players[i]; }

        /// <summary>The colour at (x, y) of a screen-sized render target, read inside a frame.</summary>
        protected static Color Pixel(Microsoft.Xna.Framework.Graphics.RenderTarget2D target, int x, int y)
        {
            var pixels = new Color[Globals.SCREEN_WIDTH * Globals.SCREEN_HEIGHT];
            target.GetData(pixels);
            return pixels[y * Globals.SCREEN_WIDTH + x];
        }

        /// <summary>A main menu as it is first opened, claimed by pad one.</summary>
        protected void OpenMenu()
        {
            Host.Run(() =>
            {
                var screens = (Dictionary<string, Screen>)GameHost.Field(Globals.screens, "screens");
                screens["MainMenu"] = new MenuScreen();
                Globals.activePlayer = PlayerIndex.One;
                Globals.activePlayerLocked = true;
                Globals.screens.ChangeScreen("MainMenu");
                // As the game leaves a match: the seats cleared.
                Globals.players.Clear();
                Globals.powerUpManager.ResetFlyList();
            });
            Host.Frames(2);
        }

        /// <summary>The splash again, its clock at zero as at the start.</summary>
        protected void OpenSplash(bool locked)
        {
            Host.Run(() =>
            {
                Globals.activePlayerLocked = locked;
                GameHost.SetField(Globals.screens.GetScreen("Splashscreen"), "_screenTime", 0f);
                Globals.screens.ChangeScreen("Splashscreen");
            });
        }

        protected object MenuField(string name) { return Host.Run(() => GameHost.Field(Menu, name)); }

        /// <summary>Starts a match through the loading screen, the countdown already run out.</summary>
        protected void StartMatch(int bots, params int[] humans)
        {
            Host.Run(() =>
            {
                Globals.screens.ChangeScreen("Loading");
                for (int i = 0; i < 4; i++)
                    Globals.options.playerActive[i] = humans.Contains(i);
                Globals.options.numAI = bots;
                Globals.players.Clear();
            });
            Assert.True(Host.WaitUntil(() => Globals.screens.screen == "Game", 30));
            // The last match's flies, and those that the first season spawned, go: a frog placed where one sits would take its power-up.
            // A power-up a frog took in the match's first frames goes too: a frost frog is stunned.
            Host.Run(() =>
            {
                Globals.time.gameTime = 3;
                Globals.powerUpManager.ResetFlyList();
                foreach (var player in Globals.players)
                    player.ApplyPowerUp(PowerupType.None, 0);
            });
        }

        /// <summary>Puts a frog at a spot, still and alive.</summary>
        protected static void Place(int player, float x, float y)
        {
            P(player).entity.position = new Vector2(x, y);
            P(player).entity.velocity = Vector2.Zero;
        }
    }
}
