/*
 * Keeps named screens and runs only the current one, passing Update straight to it and drawing it
 * in stages. Each Draw renders the screen into one off-screen target and renders its distortion
 * pass into a second. It then composites both to the back buffer through the Distort effect and
 * lets the screen draw on top in its own PostDraw. Initialize loads that effect, so it must run
 * before the first Draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FrogSplat.Screens;

namespace FrogSplat
{
    public class ScreenManager : DrawableGameComponent
    {
        /// <summary>
        /// Names map to screens; AddScreen uses Dictionary.Add, so registering a name twice throws.
        /// </summary>
        private Dictionary<string, Screen> screens;
        /// <summary>
        /// Starts at the placeholder screen added in the constructor and only ever moves to a
        /// registered name, so the lookups in Update and Draw always find an entry.
        /// </summary>
        private string currentScreen;

        /// <summary>
        /// Fetched by name on each access; throws if no "Game" screen is registered, and the cast
        /// fails if that entry is not a GameScreen.
        /// </summary>
        public GameScreen game
        {
            get { return (GameScreen)GetScreen("Game"); }
        }
        public String screen
        {
            get { return currentScreen; }
        }

        public RenderTarget2D renderTarget;
        public RenderTarget2D distortMap;
        private Effect distortEffect;

        public ScreenManager(Game game)
            : base(game)
        {
            screens = new Dictionary<string, Screen>();
            screens.Add("Default_Screen", new Screen());
            currentScreen = "Default_Screen";

            // Both targets match the back-buffer size, so drawing them unscaled at the origin
            // covers the screen.
            PresentationParameters pp = Globals.graphics.GraphicsDevice.PresentationParameters;
            renderTarget = new RenderTarget2D(Globals.graphics.GraphicsDevice,
                                              pp.BackBufferWidth,
                                              pp.BackBufferHeight,
                                              false,
                                              Globals.graphics.GraphicsDevice.DisplayMode.Format,
                                              DepthFormat.None);


            distortMap = new RenderTarget2D(Globals.graphics.GraphicsDevice,
                                              pp.BackBufferWidth,
                                              pp.BackBufferHeight,
                                              false,
                                              Globals.graphics.GraphicsDevice.DisplayMode.Format,
                                              DepthFormat.None);

        }

        public override void Initialize()
        {
            distortEffect = Globals.content.Load<Effect>("Effects/Distort");
            base.Initialize();
        }

        public void AddScreen(string name, Screen screen)
        {
            this.screens.Add(name, screen);
        }

        public Screen GetScreen(string name)
        {
            if (screens.Keys.Contains<string>(name))
            {
                return screens[name];
            }
            else
            {
                throw new ArgumentException("Screen could not be found: " + name);
            }
        }

        public void ChangeScreen(string name)
        {
            // Re-selecting the current screen returns early, so it gets no LoseFocus/GainFocus
            // pair.
            if (name == currentScreen)
            {
                return;
            }
            Globals.controls.GetAllEvents();
            screens[currentScreen].LoseFocus();
            // An unknown name raises nothing: currentScreen stays as it was, so the same screen
            // gets LoseFocus and then GainFocus.
            if (screens.Keys.Contains<string>(name))
            {
                currentScreen = name;
            }
            screens[currentScreen].GainFocus();
        }

        public override void Update(GameTime gameTime)
        {
            screens[currentScreen].Update(gameTime);
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            //Draw to rendertarget
            Globals.graphics.GraphicsDevice.SetRenderTarget(renderTarget);
            Globals.graphics.GraphicsDevice.Clear(Color.Black);
            screens[currentScreen].Draw(gameTime);
            Globals.graphics.GraphicsDevice.SetRenderTarget(null);

            //Draw to distortmap
            Globals.graphics.GraphicsDevice.SetRenderTarget(distortMap);
            Globals.graphics.GraphicsDevice.Clear(new Color(0.5f, 0.5f, 0.5f));
            screens[currentScreen].DrawDistort(gameTime);
            Globals.graphics.GraphicsDevice.SetRenderTarget(null);

            // The composite goes to the back buffer before the screen's PostDraw, so whatever that
            // draws sits on top and bypasses the distortion.
            PostDraw();
            screens[currentScreen].PostDraw(gameTime);

            base.Draw(gameTime);
        }

        public void PostDraw()
        {
            Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // First pass: the plain scene at half alpha.
            Globals.spriteBatch.Draw(renderTarget,// source texture
                                    Vector2.Zero, // destination on screen
                                    new Color(1f, 1f, 1f, .5f));
            Globals.spriteBatch.End();

            Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null, distortEffect);
            
            // Binds the distortion map to sampler 1 through the effect's texture parameter;
            // sampler 0 gets the texture drawn by SpriteBatch.
            distortEffect.Parameters["DistortionMap"].SetValue(distortMap);

            // Second pass: the same scene at full colour through the Distort effect, blended over
            // the half-alpha copy.
            Globals.spriteBatch.Draw(renderTarget,// source texture
                                    Vector2.Zero, // destination on screen
                                    Color.White);

            Globals.spriteBatch.End();
        }
    }
}
