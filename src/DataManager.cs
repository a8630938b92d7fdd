/*
 * Holds public texture and font fields that other code reads directly, filled through
 * Globals.content by two loaders. LoadMenuData and LoadGameData are each guarded by a flag, so the
 * body after the check runs once per instance and later calls return early. Fields stay null until
 * their loader has run. LoadGameData also builds the world collision mask from its texture. As its
 * last step it calls SetStartingLocation on each player then in Globals.players.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using FrogSplat.GameObjects;

namespace FrogSplat
{
    public class DataManager
    {
        /// <summary>
        /// These flags are never reset, so assets are not reloaded by later calls.
        /// </summary>
        private bool menuDataLoaded = false;
        private bool gameDataLoaded = false;

        public Texture2D I_Logo;
        public Texture2D I_Menu;
        public Texture2D I_BuyMe;
        public Texture2D I_Locked;
        /// <summary>
        /// Indexed [s, v, f] as in the LoadGameData loop, 4 by 3 by 2. Slots with no matching
        /// content file stay null, so readers of this array must expect null entries.
        /// </summary>
        public Texture2D[, ,] worldOne = new Texture2D[4, 3, 2];
        public Texture2D worldOneCollision;
        public CollisionMask worldOnecollisionMask;
        /// <summary>
        /// Rain1 to Rain3 load into indexes 0 to 2.
        /// </summary>
        public Texture2D[] I_G_Rain = new Texture2D[3];
        public Texture2D I_G_Snow;
        public Texture2D I_G_Flower;
        public Texture2D I_G_Leaf;
        public Texture2D I_G_Fire;
        public Texture2D I_G_Poison;
        public Texture2D I_G_PoisonCloud;
        public Texture2D I_G_RespawnAura;
        public Texture2D I_G_RespawnAuraD;
        public Texture2D I_G_LimitUI;
        public Texture2D I_G_Crown;
        public Texture2D I_G_Arrow;
        public Texture2D I_G_Podium;
        public Texture2D E_D_Shimmer;
        public Texture2D E_D_FrogShimmer;
        /// <summary>
        /// PlayerSprite0 to PlayerSprite3 load into indexes 0 to 3.
        /// </summary>
        public Texture2D[] playerSprite = new Texture2D[4];
        public Texture2D gameOver;
        public Texture2D pause;
        public Texture2D results;
        /// <summary>
        /// Index 0 holds first place and index 3 holds fourth.
        /// </summary>
        public Texture2D[] gameplacing = new Texture2D[4];
        public Texture2D white;
        public Texture2D M_Buttons;
        public Texture2D M_Controller;
        public Texture2D M_Leaf;
        public Texture2D M_LeafInactive;
        public Texture2D M_LeafSelected;
        public Texture2D M_LeafFrame;
        public Texture2D M_Slidebar;
        public Texture2D M_SlideIndicator;
        public Texture2D M_Checked;
        public Texture2D M_Unchecked;
        public Texture2D M_Lobby;
        public Texture2D M_HelpTabs;
        public Texture2D M_LeftThumbstick;
        public Texture2D M_A;
        public Texture2D M_X;


        public Texture2D Loading;
        public Texture2D Title;
        public SpriteFont F_chubby40;

        public Texture2D PlayerKillCounter;

        public void LoadMenuData()
        {
            // This line sits before the guard, so every call loads it again. ContentManager caches
            // loads by asset name, so later calls return the asset already loaded.
            white = Globals.content.Load<Texture2D>("Images/White");

            if (menuDataLoaded)
                return;
            // The flag is set before any asset loads. If a load then throws, later calls return
            // early and leave the remaining fields null.
            menuDataLoaded = true;

            I_Logo = Globals.content.Load<Texture2D>("Images/Logo");
            I_Menu = Globals.content.Load<Texture2D>("Images/Menu");
            I_BuyMe = Globals.content.Load<Texture2D>("Images/BuyMe");
            I_Locked = Globals.content.Load<Texture2D>("Images/Locked");

            Title = Globals.content.Load<Texture2D>("Images/Title");

            M_Buttons = Globals.content.Load<Texture2D>("Menu/frame-simple");
            M_Controller = Globals.content.Load<Texture2D>("Menu/xboxControllerSpriteFont");
            M_Leaf = Globals.content.Load<Texture2D>("Menu/Leaf");
            M_LeafInactive = Globals.content.Load<Texture2D>("Menu/LeafInactive");
            M_LeafSelected = Globals.content.Load<Texture2D>("Menu/LeafSelected");
            M_LeafFrame = Globals.content.Load<Texture2D>("Menu/Leaf frame");
            M_Slidebar = Globals.content.Load<Texture2D>("Menu/sliderBar");
            M_SlideIndicator = Globals.content.Load<Texture2D>("Menu/slideIndicator");
            M_Checked = Globals.content.Load<Texture2D>("Menu/Checked");
            M_Unchecked = Globals.content.Load<Texture2D>("Menu/Unchecked");
            M_Lobby = Globals.content.Load<Texture2D>("Menu/Lobby");
            M_HelpTabs = Globals.content.Load<Texture2D>("Menu/HelpTabs");
            Loading = Globals.content.Load<Texture2D>("Images/Loading");
            M_LeftThumbstick = Globals.content.Load<Texture2D>("Menu/LeftThumbstick");
            M_A = Globals.content.Load<Texture2D>("Menu/A");
            M_X = Globals.content.Load<Texture2D>("Menu/X");
            //use one of these to preload stuff for the game so we don't get sticky fingers when we load the rest
            I_G_PoisonCloud = Globals.content.Load<Texture2D>("Images/Game/poison");

            F_chubby40 = Globals.content.Load<SpriteFont>("Fonts/chubby40");
        }

        public void LoadGameData()
        {
            if (gameDataLoaded)
                return;
            // The same early-flag behaviour applies here: a failed load is not retried.
            gameDataLoaded = true;

            //worldone

            for (int s = 0; s < 4; s++)
                for (int v = 0; v < 3; v++)
                    for (int f = 0; f < 2; f++)
                    {
                        // The name joins three digits. For example, s = 2, v = 1, f = 0 gives
                        // "Images/Game/WorldOne210".
                        string name = "Images/Game/WorldOne" + s + v + f;
                        // The loader looks for the compiled .xnb under Content beside the
                        // application. Combinations with no file are skipped, so Load is not
                        // called for an asset that does not exist.
                        if (System.IO.File.Exists(System.IO.Path.Combine(AppContext.BaseDirectory,
                                                                       "Content/"+name+".xnb")))
                                worldOne[s, v, f] = Globals.content.Load<Texture2D>(name);
                    }

            I_G_Rain[0] = Globals.content.Load<Texture2D>("Images/Game/Rain1");
            I_G_Rain[1] = Globals.content.Load<Texture2D>("Images/Game/Rain2");
            I_G_Rain[2] = Globals.content.Load<Texture2D>("Images/Game/Rain3");

            I_G_Snow = Globals.content.Load<Texture2D>("Images/Game/Snow");
            I_G_Flower = Globals.content.Load<Texture2D>("Images/Game/Flower");
            I_G_Leaf = Globals.content.Load<Texture2D>("Images/Game/Leaf");
            I_G_Fire = Globals.content.Load<Texture2D>("Images/Game/FireParticle");
            I_G_Poison = Globals.content.Load<Texture2D>("Images/Game/PoisonParticle");
            I_G_RespawnAura = Globals.content.Load<Texture2D>("Images/Game/RespawnAura");
            I_G_RespawnAuraD = Globals.content.Load<Texture2D>("Images/Game/RespawnAuraD");
            I_G_LimitUI = Globals.content.Load<Texture2D>("Images/Game/LimitUI");
            I_G_Crown = Globals.content.Load<Texture2D>("Images/Game/Crown");
            I_G_Arrow = Globals.content.Load<Texture2D>("Images/Game/Arrow");
            I_G_Podium = Globals.content.Load<Texture2D>("Images/Game/Podium");

            E_D_Shimmer = Globals.content.Load<Texture2D>("Effects/DistortionMaps/Shimmer");
            E_D_FrogShimmer = Globals.content.Load<Texture2D>("Effects/DistortionMaps/FrogShimmer");

            worldOneCollision = Globals.content.Load<Texture2D>("Images/Game/WorldOne_CollisionMap");
            // This must follow the load of worldOneCollision, because the mask is built from that
            // texture.
            worldOnecollisionMask = new CollisionMask(worldOneCollision);

            PlayerKillCounter = Globals.content.Load<Texture2D>("Images/Game/PlayerKillCounter");

            pause = Globals.content.Load<Texture2D>("Images/Game/paused");

            for (int i = 0; i < 4; i++)
                playerSprite[i] = Globals.content.Load<Texture2D>("Images/Game/PlayerSprite" + i);

            gameplacing[0] = Globals.content.Load<Texture2D>("Images/Game/1stPlace");
            gameplacing[1] = Globals.content.Load<Texture2D>("Images/Game/2ndPlace");
            gameplacing[2] = Globals.content.Load<Texture2D>("Images/Game/3rdplace");
            gameplacing[3] = Globals.content.Load<Texture2D>("Images/Game/4thplace");
            gameOver = Globals.content.Load<Texture2D>("Images/Game/GameOver");
            // Same asset as I_G_Podium.
            results = Globals.content.Load<Texture2D>("Images/Game/Podium");

            // This runs after every asset above, the collision mask included. Because of the
            // guard, it runs only on the first call, so players added to Globals.players later are
            // not positioned here.
            foreach (Player play in Globals.players)
                play.SetStartingLocation();
        }
    }
}
