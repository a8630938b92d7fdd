using System;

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
    /// <summary>
    /// Each setting has Min and Max bounds used to limit its range. The times are in seconds.
    /// </summary>
    public class Options
    {
        // Game Options (Game, Display, Sound, Controls)

        public float seasonTimeMin = 15;
        public float seasonTime = 15; //Time each season takes.  (Measured in seconds)
        public float seasonTimeMax = 40;

        public float musicVolumeMin;
        public float musicVolume = 1; //Returns a value between 0 and 1
        public float musicVolumeMax = 1;

        public float soundVolumeMin;
        public float soundVolume = 1; //Returns a value between 0 and 1
        public float soundVolumeMax = 1;


        public int killLimitMin = 1;
        public int killLimit = 10; //The limit for kills for competitive mode
        public int killLimitMax = 50;

        public bool killWin = true;

        public float timeLimitMin = 60;
        public float timeLimit = 120; //The time limit for competitive mode
        public float timeLimitMax = 1200;

        public int playerAmount = 2;
        /// <summary>
        /// One entry per controller slot, four in total, indexed like the player list.
        /// </summary>
        public bool[] playerActive = new bool[4];

        public bool SouthernHemisphere;

        public bool showDateInGame = true;
        public int numAI = 4;
        /// <summary>
        /// endTimeScale defaults to 4.
        /// </summary>
        public float endTimeScale = 4;

        public Options()
        {

        }


    }

    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);

            Content.RootDirectory = "Content";

            graphics.PreferredBackBufferWidth = Globals.SCREEN_WIDTH;
            graphics.PreferredBackBufferHeight = Globals.SCREEN_HEIGHT;
            graphics.IsFullScreen = false;

            // With this set to false, trial mode reflects the real licence and is not simulated.
            Guide.SimulateTrialMode = false;

            Globals.game = this;
        }
        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            Globals.content = Content;
            Globals.graphics = graphics;
            Globals.audio = new AudioManager(this);
            Globals.controls = new ControlsManager(this);
            Globals.data = new DataManager();
            Globals.time = new TimeManager(this);
            Globals.options = new Options();
            Globals.random = new System.Random();
            Globals.screens = new ScreenManager(this);

            Globals.screens.AddScreen("Splashscreen", new SplashScreen());
            Globals.screens.AddScreen("MainMenu", new MenuScreen());
            Globals.screens.AddScreen("Loading", new LoadingScreen());
            Globals.screens.AddScreen("Game", new GameScreen());
            Globals.screens.AddScreen("Quit", new QuitScreen());

            // Components update in the order they are added, so screens update before audio,
            // controls and time.
            Components.Add(Globals.screens);
            Components.Add(Globals.audio);
            Components.Add(Globals.controls);
            Components.Add(Globals.time);

            // Gamer services must be registered before Guide or Gamer are used; the trial checks
            // and purchase flow rely on it.
            Components.Add(new GamerServicesComponent(this));

            Globals.screens.ChangeScreen("Splashscreen");

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            Globals.spriteBatch = spriteBatch;

            Globals.data.LoadMenuData();
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Time is null until Initialize has run.
            if (Globals.time != null)
            {
                // A quarter turn per second, so one full cycle takes 4 seconds.
                Globals.theta += MathHelper.PiOver2 * Globals.time.elapsed;
                if (Globals.theta >= MathHelper.TwoPi)
                {
                    Globals.theta -= MathHelper.TwoPi;
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            base.Draw(gameTime);
        }

        /// <summary>
        /// Returns false when no gamer is signed in on that controller.
        /// </summary>
        public bool CanPurchaseContent(PlayerIndex player)
        {
            SignedInGamer gamer = Gamer.SignedInGamers[player];
            if (gamer == null)
                return false;

            // Check to see if the gamer has purchase privileges
            return gamer.Privileges.AllowPurchaseContent;
        }

        /// <summary>
        /// Either opens the marketplace, explains that the account cannot buy, or asks the player
        /// to sign in, depending on the signed-in state.
        /// </summary>
        public void BuyGame(PlayerIndex player)
        {
            // Only show marketplace if the player can purchase content
            if (CanPurchaseContent(player))
            {
                try
                {
                    // Show the marketplace to purchase the game or trial
                    Guide.ShowMarketplace(player);

                }
                catch (GuideAlreadyVisibleException)
                {
                    // Marketplace is already open
                }
                // Each branch returns, so exactly one Guide dialog is requested per call.
                return;
            }

            // Gamer does not have purchase privileges, so inform them they can't buy anything
            if (Gamer.SignedInGamers[player] != null)
            {
                try
                {
                    Guide.BeginShowMessageBox("Oops", "Your account can't buy content.", new string[] { "OK" }, 0, MessageBoxIcon.Error, null, null);
                }
                catch (GuideAlreadyVisibleException)
                {
                    // Message box is already open
                }
                return;
            }

            // A gamer isn't logged in so show the sign in prompt
            try
            {
                // This asks for a single online-only sign-in pane.
                Guide.ShowSignIn(1, true);
            }
            catch (GuideAlreadyVisibleException)
            {
                // Sign-in dialog is already open
            }
        }



    }
}
