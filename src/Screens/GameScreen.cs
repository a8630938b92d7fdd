/*
 * Runs one match. InitializeGame fills four player slots and copies the mode and limits from the
 * options; Update then advances the world, HUD and active players, counting down the timer in time
 * mode. CheckWinCondition raises slowDown when an active player reaches the kill limit or the
 * timer hits zero. Update then lowers the global time scale until it nearly stops, marks the game
 * finished, ranks the players and waits for input to return to the main menu. While paused, only
 * the pausing pad's input is read. Every exit path clears the player list and marks all four slots
 * inactive.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using FrogSplat.GameObjects;
using FrogSplat.GameObjects.PowerUps;

namespace FrogSplat.Screens
{
    public class GameScreen : Screen
    {
        public World world = new World();
        private int killLimit;
        /// <summary>
        /// Seconds left in time mode; Update counts it down only while the round is neither slowing
        /// nor finished, and clamps it at zero.
        /// </summary>
        private float timeLimit;
        private bool killWin;
        private bool _gameFinished;
        public bool gameFinished { get { return _gameFinished; } }
        /// <summary>
        /// Once true, Update starts the end-of-round slowdown; within this class only
        /// InitializeGame clears it.
        /// </summary>
        public bool slowDown;
        /// <summary>
        /// Seconds since the slowdown began; past 10 the screen returns to the main menu by itself.
        /// </summary>
        private float waitTime;
        /// <summary>
        /// Seconds since the results appeared, advanced only in HandleFinishInput; drives the
        /// countdown in ShowResults and the skip delay for a computer winner.
        /// </summary>
        private float resTime;
        /// <summary>
        /// Active players ordered by kills, set once the round has finished.
        /// </summary>
        private IEnumerable<Player> playerRanks;
        private bool _isPaused;
        public bool isPaused { get { return _isPaused; } }
        /// <summary>
        /// Only this pad's input is read while paused.
        /// </summary>
        private PlayerIndex whoPaused;
        private HUD HUD;

        public GameScreen()
            : base()
        {
            // Replaces the shared player list; InitializeGame fills it with one slot per pad
            // index.
            Globals.players = new List<Player>();

            _type = ScreenType.Game;

            HUD = new HUD(this);

            Globals.powerUpManager = new PowerUpManager();
        }

        /// <summary>
        /// Setup everything needed for a game.
        /// </summary>
        public void InitializeGame()
        {
            // Adds four players whether active or not, so list position equals player number; this
            // assumes the list is empty, which every exit path ensures by clearing it.
            for (int i = 0; i < 4; ++i)
            {
                Globals.players.Add(new Player(i));
            }
            _isPaused = false;
            whoPaused = PlayerIndex.One;
            // Mode and limits are copied here, so the countdown and win check use the values from
            // setup time.
            killLimit = Globals.options.killLimit;
            timeLimit = Globals.options.timeLimit;
            killWin = Globals.options.killWin;
            // A round can be left during its slowdown with the scale below 1, so it is restored
            // here.
            Globals.time.timeScale = 1.0;
            _gameFinished = false;
            Globals.time.frozen = false;
            slowDown = false;
            waitTime = 0.0f;
            resTime = 0.0f;

            Globals.screens.game.world.sceneManager.ResetSeason();

            // Inactive slots stay in the list but are skipped by Update and Draw.
            for (int p = 0; p < 4; ++p)
            {
                if (Globals.options.playerActive[p])
                {
                    Globals.players.ElementAt(p).InitializePlayer();
                }
            }
        }

        /// <summary>
        /// Only raises slowDown; Update does the slowdown, ranking and exit. In kill mode one
        /// active player with kills &gt;= killLimit is enough; in time mode the test is whether the
        /// timer has reached zero.
        /// </summary>
        public void CheckWinCondition()
        {
            if (killWin)
            {
                // get # of kills to end round.
                for (int p = 0; p < 4; ++p)
                {
                    if (Globals.options.playerActive[p] && Globals.players.ElementAt(p).kills >= killLimit)
                    {
                        slowDown = true;
                        break;
                    }
                }
            }
            else
            {
                if (timeLimit <= 0)
                {
                    slowDown = true;
                }
            }

        }

        private void DrawScoreLimit()
        {
            Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            Globals.spriteBatch.Draw(Globals.data.I_G_LimitUI, new Vector2(445, -10),
                new Color(1.0f, 1.0f, 1.0f, 0.5f));
            string score = killLimit.ToString() + " points to win";
            // Singular wording: a limit of 3 reads "3 points to win", a limit of 1 reads "1 point
            // to win".
            if (killLimit == 1)
            {
                score = "1 point to win";
            }
            // An origin at half the measured text size centres the string on (640, 50).
            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, score,
                new Vector2(640, 50), Color.White, 0,
                Globals.data.F_chubby40.MeasureString(score) * 0.5f, 1.0f, SpriteEffects.None, 0);
            Globals.spriteBatch.End();
        }

        private void DrawTimer()
        {
            Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            Globals.spriteBatch.Draw(Globals.data.I_G_LimitUI, new Vector2(445, -10),
                new Color(1.0f, 1.0f, 1.0f, 0.5f));
            // Minutes and seconds, two digits each and truncated: 125.7 seconds gives 2 and 5,
            // shown as "02:05 left".
            string time = String.Format("{0:00}", (int)(timeLimit / 60)) + ":" + String.Format("{0:00}", (int)(timeLimit % 60)) + " left";
            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, time,
                new Vector2(640, 50), Color.White, 0,
                Globals.data.F_chubby40.MeasureString(time) * 0.5f, 1.0f, SpriteEffects.None, 0);
            Globals.spriteBatch.End();
        }

        /// <summary>
        /// Records which pad paused; HandlePause listens only to that pad until the game resumes or
        /// is quit.
        /// </summary>
        public void PauseGame(PlayerIndex pin)
        {
            _isPaused = true;
            whoPaused = pin;
        }

        private void HandlePause()
        {
            IEnumerable<ControlEvent> events = Globals.controls.GetEvents(whoPaused);
            foreach (ControlEvent ev in events)
            {
                switch (ev.type)
                {
                    case ControlEventType.ButtonPressed:
                        switch (ev.button)
                        {
                            // Back quits the match: the screen switches to the main menu and the
                            // player list and active flags are reset, so the next InitializeGame
                            // starts from an empty list.
                            case Buttons.Back:
                                _isPaused = false;
                                whoPaused = PlayerIndex.One;
                                Globals.powerUpManager.ResetFlyList();
                                Globals.screens.ChangeScreen("MainMenu");
                                Globals.players.Clear();
                                for (int i = 0; i < 4; ++i )
                                {
                                    Globals.options.playerActive[i] = false;
                                }
                                break;

                            // Start or B resumes; whoPaused goes back to player one.
                            case Buttons.Start:
                            case Buttons.B:
                                _isPaused = false;
                                whoPaused = PlayerIndex.One;
                                break;

                            default:
                                // unused button
                                break;
                        }
                        break;

                    default:
                        // not a button
                        break;
                }
            }
            Globals.controls.GetAllEvents();
        }

        private void ShowPause()
        {
            Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            Globals.spriteBatch.Draw(Globals.data.pause, new Vector2(490, 210),
                new Color(1.0f, 1.0f, 1.0f, 1f));
            Globals.spriteBatch.End();
        }

        private void ShowResults()
        {
            Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // A 75% black veil over the whole frame, behind the results art.
            Globals.spriteBatch.Draw(Globals.data.white, new Rectangle(0, 0, Globals.SCREEN_WIDTH, Globals.SCREEN_HEIGHT),
                new Color(0f, 0f, 0f, 0.75f));
            Globals.spriteBatch.Draw(Globals.data.results, new Vector2(385, 221),
                new Color(1.0f, 1.0f, 1.0f, 1f));
            Globals.spriteBatch.End();

            for (int i = 0; i < 4; ++i )
            {
                if (Globals.options.playerActive[i])
                {
                    // Each active player's power-up is set to None before drawing, on every frame
                    // the results show.
                    Globals.players.ElementAt(i).SetPowerUp(PowerupType.None);
                    Globals.players.ElementAt(i).Draw();
                }
            }

            Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            Globals.spriteBatch.Draw(Globals.data.gameOver, new Vector2(450, 500),
                Color.White);
            // Countdown from resTime: (int)(4 - resTime) gives 3 at 0.2, 2 at 1.5 and 1 at 2.9 (4
            // only at exactly 0); from 3 seconds the skip prompt replaces it.
            if (resTime < 3.0f)
            {
                Globals.spriteBatch.DrawString(Globals.data.F_chubby40, ((int)(4.0f - resTime)).ToString(),
                    new Vector2(640, 120), Color.White, 0.0f,
                    new Vector2(14.0f, 15.0f), 2.0f, SpriteEffects.None, 0.0f);
            }
            else
            {
                Globals.spriteBatch.DrawString(Globals.data.F_chubby40, "Press A to skip",
                    new Vector2(640, 120), Color.White, 0.0f,
                    Globals.data.F_chubby40.MeasureString("Press A to skip") / 2.0f, 1.0f,
                    SpriteEffects.None, 0.0f);
            }
            Globals.spriteBatch.End();
        }

        private void CalculateResultsPositions()
        {
            // Only the players in the match are ranked. The ranking is a deferred LINQ query, so
            // each ElementAt and Count below sorts the list again; because OrderByDescending is
            // stable, tied players keep their player order.
            playerRanks = Globals.players.Where(playerMob => Globals.options.playerActive[(int)playerMob.PlayerNumber]).OrderByDescending(playerMob => playerMob.kills);
            // Needs at least two active players, since ElementAt(1) throws otherwise. Rotation and
            // scale are reset so ranked players show upright at normal size.
            playerRanks.ElementAt(0).SetResultPosition(new Vector2(640, 265));
            playerRanks.ElementAt(0).rotation = 0.0f;
            playerRanks.ElementAt(0).scale = 1.0f;
            playerRanks.ElementAt(1).SetResultPosition(new Vector2(560, 320));
            playerRanks.ElementAt(1).rotation = 0.0f;
            playerRanks.ElementAt(1).scale = 1.0f;
            // A match of two or three players leaves the lower spots empty.
            if (playerRanks.Count() > 2)
            {
                playerRanks.ElementAt(2).SetResultPosition(new Vector2(740, 380));
                playerRanks.ElementAt(2).rotation = 0.0f;
                playerRanks.ElementAt(2).scale = 1.0f;
            }
            if (playerRanks.Count() > 3)
            {
                playerRanks.ElementAt(3).SetResultPosition(new Vector2(640, 450));
                // Fourth place is drawn rotated by pi, upside down.
                playerRanks.ElementAt(3).rotation = (float)Math.PI;
                playerRanks.ElementAt(3).scale = 1.0f;
            }
        }

        private void HandleFinishInput()
        {
            // resTime advances only while this runs, which is after the round has finished.
            resTime += Globals.time.tfs;
            // The list is indexed by player number, matching the order in which InitializeGame
            // added players.
            if (Globals.players[(int)playerRanks.ElementAt(0).PlayerNumber].isComputerControlled)
            {
                // With a computer winner any pad may leave, but only after 3 seconds of results,
                // about when ShowResults swaps the countdown for the skip prompt.
                IEnumerable<ControlEvent> events = Globals.controls.GetAllEvents();
                foreach (ControlEvent ev in events)
                {
                    switch (ev.type)
                    {
                        case ControlEventType.ButtonPressed:
                            switch (ev.button)
                            {
                                case Buttons.Start:
                                case Buttons.A:
                                    if (resTime > 3.0f)
                                    {
                                        Globals.powerUpManager.ResetFlyList();
                                        for (int i = 0; i < 4; ++i)
                                        {
                                            Globals.options.playerActive[i] = false;
                                            // Vibration is stopped on all four pads on the way
                                            // out.
                                            GamePad.SetVibration((PlayerIndex)i, 0, 0);
                                        }
                                        Globals.players.Clear();
                                        Globals.screens.ChangeScreen("MainMenu");
                                        resTime = 0.0f;
                                    }
                                    break;

                                default:
                                    //unused button
                                    break;
                            }
                            break;

                        default:
                            //unused event
                            break;
                    }
                }
            }
            else
            {
                // With a human winner only the winner's pad is read, and Start or A leaves at once
                // with no 3-second wait.
                IEnumerable<ControlEvent> events = Globals.controls.GetEvents(playerRanks.ElementAt(0).PlayerNumber);

                foreach (ControlEvent ev in events)
                {
                    switch (ev.type)
                    {
                        case ControlEventType.ButtonPressed:
                            switch (ev.button)
                            {
                                case Buttons.Start:
                                case Buttons.A:
                                    Globals.powerUpManager.ResetFlyList();
                                    for (int i = 0; i < 4; ++i)
                                    {
                                        Globals.options.playerActive[i] = false;
                                    }
                                    Globals.players.Clear();
                                    Globals.screens.ChangeScreen("MainMenu");
                                    break;

                                default:
                                    //unused button
                                    break;
                            }
                            break;

                        default:
                            //unused event
                            break;
                    }
                }
            }
            Globals.controls.GetAllEvents();
        }

        public override void Update(GameTime gameTime)
        {
            // While paused, time, world, HUD, players and the countdown all stand still.
            if (_isPaused)
            {
                HandlePause();
            }
            else
            {
                Globals.time.gameTime += Globals.time.elapsed;
                world.Update();
                HUD.Update();

                for (int i = 0; i < 4; ++i)
                {
                    if (Globals.options.playerActive[i])
                    {
                        Globals.players.ElementAt(i).Update();
                    }
                }

                // The countdown runs only in time mode and stops once the ending has begun; on
                // reaching zero it is clamped and CheckWinCondition raises slowDown.
                if (!gameFinished && !slowDown && !killWin)
                {
                    timeLimit -= Globals.time.tfs;
                    if (timeLimit <= 0.0f)
                    {
                        timeLimit = 0.0f;
                        CheckWinCondition();
                    }
                }

                if (slowDown)
                {
                    if (!_gameFinished)
                    {
                        // The scale drops by endTimeScale * tfs per frame; a drop of 0.1 per frame
                        // goes 1.0, 0.9, ... and passes the 0.05 threshold on the tenth frame.
                        // This guard stops the drop after the reset to 1.0 below, so ranking
                        // happens once.
                        Globals.time.timeScale -= Globals.options.endTimeScale * Globals.time.tfs;
                    }

                    if (Globals.time.timeScale <= 0.05)
                    {
                        // Results stage: rank the players, then restore normal speed for the
                        // results screen.
                        _gameFinished = true;
                        CalculateResultsPositions();
                        Globals.time.timeScale = 1.0;
                    }

                    // Counts through both the slowdown and the results, so the 10-second exit is
                    // measured from when slowDown was raised.
                    waitTime += Globals.time.tfs;

                    if (_gameFinished)
                    {
                        HandleFinishInput();
                    }

                    // Automatic exit if nobody dismisses the results, with the same reset as the
                    // manual paths.
                    if (waitTime > 10.0f)
                    {
                        Globals.powerUpManager.ResetFlyList();
                        for (int p = 0; p < 4; ++p )
                        {
                            Globals.options.playerActive[p] = false;
                        }
                        Globals.players.Clear();
                        Globals.screens.ChangeScreen("MainMenu");
                    }
                }

            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            world.DrawBack();
            for (int i = 0; i < 4; ++i)
            {
                if (Globals.options.playerActive[i])
                {
                    Globals.players.ElementAt(i).Draw();
                }
            }
            world.DrawFront();
            
            // Reads the mode from the options directly, not from the copied killWin field.
            if (!_gameFinished)
            {
                if (!Globals.options.killWin)
                {
                    DrawTimer();
                }
                else
                {
                    DrawScoreLimit();
                }
            }

            Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // Fade tied to the time scale: alpha = 0.75 - 0.75 * timeScale, so 0 at normal speed,
            // 0.45 at 0.4 and near 0.75 as the scale nears 0. It drops back to 0 when the scale is
            // reset at the finish, where ShowResults draws its own veil.
            Globals.spriteBatch.Draw(Globals.data.white, new Rectangle(0, 0, Globals.SCREEN_WIDTH, Globals.SCREEN_HEIGHT),
                new Color(0f, 0f, 0f, 0.75f - 0.75f * (float)Globals.time.timeScale));
            Globals.spriteBatch.End();

            if (_isPaused)
            {
                ShowPause();
            }

            if (_gameFinished)
            {
                ShowResults();
                // Vibration is cleared on all four pads on every frame the results are shown.
                for (PlayerIndex p = PlayerIndex.One; p <= PlayerIndex.Four; ++p)
                {
                    GamePad.SetVibration(p, 0, 0);
                }
            }
            

            base.Draw(gameTime);
        }

        public override void DrawDistort(GameTime gameTime)
        {
            // Writes the world's and active players' distortion into the map that ScreenManager
            // binds to the Distort effect.
            world.DrawDistort();
            for (int i = 0; i < 4; ++i)
            {
                if (Globals.options.playerActive[i])
                {
                    Globals.players.ElementAt(i).DrawDistort();
                }
            }
            base.DrawDistort(gameTime);
        }

        public override void PostDraw(GameTime gameTime)
        {
            base.PostDraw(gameTime);
            // ScreenManager calls this after compositing, so the HUD goes straight to the back
            // buffer over the distorted scene; it is hidden once the results show.
            if (!_gameFinished)
            {
                HUD.Draw(Globals.players);
            }
        }
    }
}
