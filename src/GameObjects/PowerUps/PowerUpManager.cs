/*
 * Game component owning the list of flies, pickups of which some carry power-ups or poison. It
 * adds itself to the game's components when built and removes itself on dispose. Update runs only
 * on an unpaused, unfinished Game screen: it ages and culls flies, spawns a batch whenever the
 * scene's season changes, then lets each living player collect at most one fly. CollectFly either
 * grants a scenery fly's power-up through ApplyPowerUpToPlayer or, for a player-owned fly, kills
 * the toucher and credits the owner.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace FrogSplat.GameObjects.PowerUps
{
    public class PowerUpManager : DrawableGameComponent
    {
        #region Flies
        const float timeTillNewFly = 20;

        List<Fly> flies;

        float timeSinceLastFly;

        public List<Fly> Flies { get { return flies; } }

        /// <summary>
        /// Starting at Spring means a game opening in Spring spawns no batch until the season
        /// changes, while any other opening season spawns one on the first update.
        /// </summary>
        Season currentSeason = Season.Spring;

        public PowerUpManager()
            : base(Globals.game)
        {
            flies = new List<Fly>();
            timeSinceLastFly = 0;

            // Registers itself, so it updates and draws without its creator adding it to the game.
            Globals.game.Components.Add(this);

            // A high draw order puts this component after those with lower DrawOrder values.
            DrawOrder = 99999;
        }

        public void ResetFlyList()
        {
            flies.Clear();
        }

        /// <summary>
        /// Empties and drops the fly list and unregisters from the game; a failed removal is
        /// swallowed so base disposal still runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (flies != null)
            {
                flies.Clear();
            }
            flies = null;

            try
            {
                Globals.game.Components.Remove(this);
            }
            catch (Exception)
            {
                // We tried.
            }

            base.Dispose(disposing);
        }

        public override void Update(GameTime gameTime)
        {
            if (Globals.screens.screen != "Game") return;

            if (Globals.screens.game.isPaused) return;

            if (Globals.screens.game.gameFinished) return;

            // Walks backwards so RemoveAt never shifts an unvisited fly into the current index; a
            // fly goes when its life ends or it leaves the box from (-50, -50) to (1300, 800).
            for (int i = flies.Count - 1; i >= 0; i--)
            {
                flies[i].Update(Globals.time.elapsed);
                if (flies[i].EndOfLife)
                {
                    flies.RemoveAt(i);
                    continue;
                }
                else if (flies[i].Position.X > 1300 || flies[i].Position.X < -50 || flies[i].Position.Y > 800 || flies[i].Position.Y < -50)
                {
                    flies.RemoveAt(i);
                    continue;
                }
            }

            // If the scene manager is missing, currentSeason resets to Spring, so the next
            // non-Spring season seen afterwards spawns a batch.
            try
            {
                if (Globals.screens.game.world.sceneManager.season != currentSeason)
                {
                    currentSeason = Globals.screens.game.world.sceneManager.season;

                    int flyamount = 1;
                    PowerupType type = PowerupType.None;

                    // In trial mode only Winter yields a power-up; Winter spawns 1 + 7 = 8 Frost
                    // flies, the other seasons one fly each.
                    switch (currentSeason)
                    {
                        case Season.Summer:
                            if (!Guide.IsTrialMode)
                            {
                                type = PowerupType.Fire;
                            }
                            break;
                        case Season.Winter:
                            type = PowerupType.Frost;
                            flyamount += 7;
                            break;
                        case Season.Spring:
                            if (!Guide.IsTrialMode)
                            {
                                type = PowerupType.Invisible;
                            }
                            break;
                        case Season.Autumn:
                            if (!Guide.IsTrialMode)
                            {
                                type = PowerupType.Poison;
                            }
                            break;
                        default:
                            break;
                    }

                    if (type != PowerupType.None)
                    {
                        for (int i = 0; i < flyamount; i++)
                        {
                            // Random point kept within 10% to 90% of each screen axis, e.g. X 0.95
                            // becomes 0.9, i.e. x 1152, then moved by the collision mask's
                            // vertical and horizontal closest-position searches.
                            float X = (float)Globals.random.NextDouble();
                            float Y = (float)Globals.random.NextDouble();

                            if (X < 0.1) X = 0.1f;
                            if (X > 0.9) X = 0.9f;
                            if (Y < 0.1) Y = 0.1f;
                            if (Y > 0.9) Y = 0.9f;

                            Vector2 fp = new Vector2(Globals.SCREEN_WIDTH * X, Globals.SCREEN_HEIGHT * Y);
                            fp = Globals.data.worldOnecollisionMask.FindClosestVerticalPosition(fp);
                            fp = Globals.data.worldOnecollisionMask.FindClosestHorizontalPosition(fp, 0);

                            flies.Add(new Fly(fp, type, Globals.screens.game.world.sceneManager.TimeLeftInSeason()));

                            timeSinceLastFly -= timeTillNewFly;
                            Globals.screens.game.world.sceneManager.NewAura(fp, Globals.data.I_G_RespawnAura, Globals.data.I_G_RespawnAuraD, Color.White, 0.35f, 1);
                            Globals.screens.game.world.sceneManager.NewAura(fp, Globals.data.I_G_RespawnAura, Globals.data.I_G_RespawnAuraD, Color.Black, 0.75f, 1);
                        }
                    }

                    // Next(5) + 4 gives 4 to 8 and the loop starts at 1, so 3 to 7 flies with no
                    // power-up are added.
                    int differentPowerUps = Globals.random.Next(5) + 4;

                    for (int i = 1; i < differentPowerUps; i++)
                    {
                        float X = (float)Globals.random.NextDouble();
                        float Y = (float)Globals.random.NextDouble();

                        if (X < 0.1) X = 0.1f;
                        if (X > 0.9) X = 0.9f;
                        if (Y < 0.1) Y = 0.1f;
                        if (Y > 0.9) Y = 0.9f;

                        Vector2 fp = new Vector2(Globals.SCREEN_WIDTH * X, Globals.SCREEN_HEIGHT * Y);
                        fp = Globals.data.worldOnecollisionMask.FindClosestVerticalPosition(fp);
                        fp = Globals.data.worldOnecollisionMask.FindClosestHorizontalPosition(fp, 0);

                        flies.Add(new Fly(fp, PowerupType.None, Globals.screens.game.world.sceneManager.TimeLeftInSeason()));
                    }
                }
            }
            catch (NullReferenceException)
            {
                // The scene manager appears to be null.
                currentSeason = Season.Spring;
            }
            catch (ArgumentException)
            {
                // Any ArgumentException raised while spawning ends the game.
                Globals.game.Exit();
            }



            // Each living player gets one collection check per update; this loop expects
            // Globals.players to be set.
            foreach (Player p in Globals.players)
            {
                if(!p.IsDead)
                {
                    CollectFly(p);
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Returns true after the first fly it handles, so one call takes at most one fly;
        /// returning right after Remove keeps the foreach from continuing over the changed list.
        /// Scenery flies (owner -1) are reached within 40 pixels, owned flies within 80, and flies
        /// with no power-up type are never collected.
        /// </summary>
        public bool CollectFly(Player player)
        {
            foreach (Fly f in flies)
            {
                if (Vector2.Distance(player.Position, f.Position) < (f.PlayerOwner == -1 ? 40 : 80) && f.PowerUpType != PowerupType.None)
                {
                    if (f.PlayerOwner == -1) //from scenery
                    {
                        ApplyPowerUpToPlayer(player, f.PowerUpType, Globals.screens.game.world.sceneManager.TimeLeftInSeason());

                        flies.Remove(f);

                        return true;
                    }
                    else
                    {
                        // An owned fly kills any living player other than its owner and is used
                        // up, while its owner passes through it. The owner, matched by casting the
                        // owner number to PlayerIndex, gains a kill, and CheckWinCondition runs
                        // whether or not an owner was found.
                        if (((int)player.PlayerNumber != f.PlayerOwner) && (player.IsDead == false))
                        {
                            player.KillPlayer();
                            Globals.audio.PlaySound("poison", 0.1f);

                            foreach (Player o in Globals.players)
                            {
                                if (o.PlayerNumber == (PlayerIndex)f.PlayerOwner)
                                {
                                    o.kills += 1;
                                    Globals.screens.game.CheckWinCondition();
                                    break;
                                }
                            }
                            Globals.screens.game.CheckWinCondition();
                            flies.Remove(f);

                            return true;
                        }
                    }

                }
            }
            return false;
        }

        public void AddPoisonCloud(Vector2 position, int playerNumber, Vector2 direction)
        {
            flies.Add(new Fly(position, playerNumber, direction));
        }

        /// <summary>
        /// Fire and Invisible last 6, Frost 4, any other type the given time left in the season.
        /// None is still passed to the player but plays no sound; Frost plays the freeze sound, the
        /// rest the powerup sound.
        /// </summary>
        public void ApplyPowerUpToPlayer(Player player, PowerupType powerUpType, float timeLeftInSeaon)
        {
            switch (powerUpType)
            {
                case PowerupType.Fire:
                case PowerupType.Invisible:
                    player.ApplyPowerUp(powerUpType, 6);
                    break;
                case PowerupType.Frost:
                    player.ApplyPowerUp(powerUpType, 4);
                    break;
                default:
                    player.ApplyPowerUp(powerUpType, timeLeftInSeaon);
                    break;
            }

            if (powerUpType == PowerupType.None) return;

            if (powerUpType == PowerupType.Frost)
            {
                Globals.audio.PlaySound("freeze", 0.1f);
            }
            else
            {
                Globals.audio.PlaySound("powerup", 0.1f);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (Fly f in flies)
            {
                f.Draw();
            }

            base.Draw(gameTime);
        }
        #endregion
    }
}
