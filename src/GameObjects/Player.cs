using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using FrogSplat.GameObjects.PowerUps;

namespace FrogSplat.GameObjects
{
    /// <summary>
    /// Represents a player entity in the game, handling movement, state, power-ups, AI, collisions, drawing,
    /// and respawning.
    /// </summary>
    /// <remarks>The Player class encapsulates all behaviors and state associated with a player character,
    /// including
    /// their position, animation state, power-ups, and kill/respawn logic. It supports both human and AI-controlled
    /// players,
    /// handling updates, collision detection, and rendering. Typically, an instance of Player is created and managed
    /// by the game logic to represent each participant in a multiplayer or single-player session.</remarks>
    public class Player
    {
        #region Fields
        private PlayerIndex playerNumber;

        private AnimState anim = AnimState.Stopped;
        /// <summary>
        /// Gets or sets a value indicating whether the player is under computer control.
        /// </summary>
        public bool isComputerControlled = false;

        private AIInfo aiInfo;

        public Entity entity;

        private float lastBlinkTime;

        public float timeTillRespawn;
        public bool playerKilled = true;
        private int _kills;
        public float scale = 1;

        // Power Ups

        private PowerupType powerup = PowerupType.None;

        /// <summary>
        /// The remaining time, in seconds, that the power-up effect will remain active. A value of <see
        /// langword="0"/> indicates that no power-up is currently active or the effect has expired.
        /// </summary>
        private float powerupTime = 0f;
        public bool onFire = false;
        private bool makeFire = true;

        public float rotation;
        #endregion
        #region Properties
        /// <summary>
        /// Gets the current position of the entity.
        /// </summary>
        public Vector2 Position
        {
            get
            {
                return entity.position;
            }
        }

        /// <summary>
        /// Gets the player number associated with this player instance.
        /// </summary>
        public PlayerIndex PlayerNumber
        {
            get { return playerNumber; }
        }

        /// <summary>
        /// Gets a value indicating whether the player is dead.
        /// </summary>
        /// <remarks>Use this property to determine the current life status of the player. This property
        /// is read-only and reflects the player's state as maintained internally.</remarks>
        public bool IsDead
        {
            get { return playerKilled; }
        }

        /// <summary>
        /// Gets or sets the number of kills associated with this instance.
        /// </summary>
        public int kills
        {
            get { return _kills; }
            set { _kills = value; }
        }

        /// <summary>
        /// Gets the type of power-up currently applied.
        /// </summary>
        public PowerupType PowerUp
        {
            get { return powerup; }
        }

        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the Player class with the specified player index.
        /// </summary>
        /// <remarks>The player is initially positioned based on the provided index. The AI area is
        /// initialized to Unknown.</remarks>
        /// <param name="index">The player index to associate with this player. This determines the player's identity and, by design, their
        /// starting position on the screen.</param>
        public Player(PlayerIndex index)
        {
            playerNumber = index;
            entity = new Entity(
                new Vector2((int)index * 120 + 120, -50),
                Vector2.Zero,
                64,
                64,
                playerNumber);
            aiInfo.area = Area.Unknown;
        }

        /// <summary>
        /// Initializes a new instance of the Player class with the specified player index.
        /// </summary>
        /// <param name="index">The player index to assign to this player. This determines the player's identity and, by design, their
        /// starting position on the screen.</param>
        public Player(int index)
        {
            playerNumber = (PlayerIndex)index;
            entity = new Entity(
                new Vector2(index * 120 + 120, -50),
                Vector2.Zero,
                64,
                64,
                playerNumber);
            aiInfo.area = Area.Unknown;
        }
        #endregion
        #region Member Methods
        /// <summary>
        /// Sets the player's position to the designated start for the given player index.
        /// </summary>
        public void SetStartingLocation()
        {
            entity.position = Globals.data.worldOnecollisionMask.GetStartLoctionFromIndex((int)playerNumber);
        } // End SetStartingLocation

        /// <summary>
        /// Sets the result position.
        /// </summary>
        /// <param name="pos">The position.</param>
        public void SetResultPosition(Vector2 pos)
        {
            entity.position = pos;
        }

        /// <summary>
        /// Initializes the player to its starting state and position.
        /// </summary>
        /// <remarks>This method resets the player's kill count, power-ups, animation state, and movement, 
        /// and is typically called at the beginning of a game round or after a reset event.</remarks>
        public void InitializePlayer()
        {
            SetStartingLocation();
            _kills = 0;
            powerup = PowerupType.None;
            powerupTime = 0;
            anim = AnimState.Stopped;
            playerKilled = false;
            entity.velocity = Vector2.Zero;
        } // End InitializePlayer
        
        /// <summary>
        /// Applies a power-up of the specified type to the entity for a given duration.
        /// </summary>
        /// <remarks>Calling this method will replace any active power-up with the specified type and
        /// duration. The effect of the power-up is determined by its type.</remarks>
        /// <param name="type">The type of power-up to apply to the entity.</param>
        /// <param name="timeOfPowerup">The duration, in seconds, for which the power-up will remain active.</param>
        public void ApplyPowerUp(PowerupType type, float timeOfPowerup)
        {
            powerup = type;
            powerupTime = timeOfPowerup;
        }// End ApplyPowerUp
        
        /// <summary>
        /// Updates the entity's state, animation, and power-up logic based on the elapsed game time.
        /// </summary>
        /// <remarks>This method processes movement, animation, collision, and power-up effects for the
        /// entity. It is typically called once per frame by the game loop. If the game is finished or the update is not
        /// yet enabled, the method returns without performing any updates.</remarks>
        public void Update()
        {
            if (Globals.screens.game.gameFinished) return;
            // Nothing moves, animates or collides until three seconds of game time have passed,
            // which leaves the start of a round still.
            if (Globals.time.gameTime < 3) return;
            entity.Update(Globals.time.elapsed, !playerKilled, powerup == PowerupType.Frost, isComputerControlled);

            if (isComputerControlled)
            {
                UpdateEntityAI(Globals.time.elapsed);
            }
            else
            {
                // Respawn counts down from 3. Vibration ramps from 1 at 3.0 down to 0 at 2.5, for
                // example 0.5 at 2.75, and stays 0 until the respawn.
                if (timeTillRespawn > 0 && timeTillRespawn < 3.0f)
                {
                    float vib = Math.Max((timeTillRespawn - 2.5f) * 2, 0);
                    GamePad.SetVibration(playerNumber, vib, vib);
                }
            }

            // Animations

            // Jumping up
            if (anim == AnimState.Jumping)
            {
                entity.frame += 0.4f * Globals.time.tf;
                if (entity.frame >= 3) entity.frame = 3;
            }
            // ...grabbing a power up
            if (powerup == PowerupType.Fire)
            {
                onFire = true;
            }
            else if (anim != AnimState.Dying)
            {
                onFire = false;
            }
            // ...starting a jump
            if (entity.jumping)
            {
                anim = AnimState.Jumping;
                entity.jumping = false;
                Globals.audio.PlaySound("jump", 0.3f);
                entity.animation = 0;
                entity.frame = 1;
            }
            // ...rising to the pinnacle of the jump
            if (anim == AnimState.Jumping && entity.velocity.Y < -100)
            {
                entity.frame -= 0.2f * Globals.time.tf;
                if (entity.frame <= 1) entity.frame = 1;
            }
            // Landing after a jump
            if (anim == AnimState.Jumping && entity.entityState == EntityState.OnGround) // hit the ground again!
            {
                anim = AnimState.Stopped;
                entity.frame = 0;
            }
            // ...starting to walk
            if (anim == AnimState.Stopped && Math.Abs(entity.velocity.X) > 55)
            {
                anim = AnimState.Walking1;
            }
            // ...blinking
            if (anim == AnimState.Stopped && Globals.random.NextDouble() > (lastBlinkTime - Globals.time.time) * 0.1f + 1.1f)
            {
                anim = AnimState.Blinking;
                lastBlinkTime = Globals.time.time;
            }
            if (anim == AnimState.Blinking) // start blinking
            {
                entity.animation = 1;
                entity.frame += 0.6f * Globals.time.tf;
                if (entity.frame >= 4)
                {
                    entity.frame = 0;
                    anim = AnimState.Stopped;
                }
            }
            else // stop blinking
            {
                entity.animation = 0;
            }
            // ...while we walk
            if (anim == AnimState.Walking1)
            {
                // The 0.1 is added once per update and is not scaled by tf, so the walk cycle
                // keeps advancing even at low speed. At 250 px/s and tf 1 each step is 0.3 frames.
                entity.frame += 0.2f * Globals.time.tf * Math.Abs(entity.velocity.X / 250f) + 0.1f;
                // Walking1 counts frames up to 3.5 and Walking2 counts them back down to 0.5, so
                // the walk plays forward and then in reverse.
                if (entity.frame >= 3.5)
                {
                    entity.frame = 3.5f;
                    anim = AnimState.Walking2;
                }
                // stop walking
                if (Math.Abs(entity.velocity.X) < 55)
                {
                    // On stopping, the animation leaves Walking1 only on a frame near the rest
                    // pose, so the legs don't snap. Frames from 3 to 3.5 keep walking until the
                    // cycle turns.
                    if (entity.frame < 1) anim = AnimState.Stopped;
                    else if (entity.frame < 3) anim = AnimState.Walking2;
                }
            }
            if (anim == AnimState.Walking2)
            {
                entity.frame -= 0.2f * Globals.time.tf * Math.Abs(entity.velocity.X / 250f) + 0.1f;
                if (entity.frame <= 0.5)
                {
                    entity.frame = 0.5f;
                    anim = AnimState.Walking1;
                }
                // stop walking
                if (Math.Abs(entity.velocity.X) < 55)
                {
                    if (entity.frame < 1) anim = AnimState.Stopped;
                }
            }
            // Dying
            if (anim == AnimState.Dying)
            {
                entity.animation = 1;
                entity.frame = 1;
                // tfs scales the spin and growth, so a dying frog turns half a circle and grows by
                // 0.4 per unit of tfs.
                rotation += (float)Math.PI * Globals.time.tfs;
                scale += 0.4f * Globals.time.tfs;
            }
            // This emits a puff on every fourth 60 Hz tick. makeFire blocks a second burst while
            // the same tick is still current, and the check after the burst re-arms it on the next
            // tick.
            if (onFire && ((int)(Globals.time.time * 60f) % 4) == 0 && makeFire)
            {
                makeFire = false;
                for (int n = 0; n < 2; n++)
                {
                    Vector2 pos = Position;
                    pos.X += ((float)Globals.random.NextDouble() * 20.0f - 10.0f);
                    pos.Y += ((float)Globals.random.NextDouble() * 30.0f);
                    Globals.screens.game.world.sceneManager.NewFirePuff(pos, 15, 5, 1.2f, 0.05f, false, entity.velocity);
                }
            }
            if (((int)(Globals.time.time * 60f) % 4) > 0) makeFire = true;

            // Poison shares the makeFire latch with fire, so when both are active in the same tick
            // only the fire burst is spawned.
            if (powerup == PowerupType.Poison && ((int)(Globals.time.time * 60f) % 4) == 0 && makeFire)
            {
                makeFire = false;
                for (int n = 0; n < 2; n++)
                {
                    Vector2 pos = Position;
                    pos.X += ((float)Globals.random.NextDouble() * 15.0f - 7.0f);
                    pos.Y += ((float)Globals.random.NextDouble() * 22.0f - 10.0f);
                    Globals.screens.game.world.sceneManager.NewFirePuff(pos, 5, 1.0f, 0.6f, 0.1f, true, entity.velocity);
                }
            }

            // Only a living frog tests collisions, and no test runs during slow-down, so a kill
            // can't be scored twice while the effect plays.
            if (!playerKilled && !Globals.screens.game.slowDown) CheckPlayerCollisions();
            
            // A poison power-up never counts down here. It ends only when the timer is already
            // zero, on death, or when another power-up replaces it.
            if (powerupTime > 0)
            {
                if (powerup != PowerupType.Poison)
                    powerupTime -= Globals.time.elapsed;
            }
            else
            {
                powerup = PowerupType.None;
                powerupTime = 0;
            }


            // Respawn
            if (playerKilled)
            {
                // Clearing the power-up every frame while dead keeps a frog from respawning still
                // on fire or poisoned.
                powerup = PowerupType.None;
                powerupTime = 0;
                timeTillRespawn -= Globals.time.elapsed;
                if (timeTillRespawn <= 0)
                {
                    rotation = 0;
                    scale = 1;
                    anim = AnimState.Jumping;
                    onFire = false;
                    playerKilled = false;
                    // The frog respawns in a screen quarter that holds no living opponent, not at
                    // its original start point.
                    entity.position = FindEmptyQuadrant();
                    entity.velocity = Vector2.Zero;
                    if (!isComputerControlled)
                    {
                        // Drops the presses a human made while dead, so none of them acts on the
                        // respawned frog.
                        Globals.controls.GetEvents(entity.PlayerNum);
                    }
                    Color col = Globals.PlayerColour(playerNumber);
                    Globals.screens.game.world.sceneManager.NewAura(Position, Globals.data.I_G_RespawnAura, Globals.data.I_G_RespawnAuraD, col, 1.0f, 1.25f);
                    Globals.screens.game.world.sceneManager.NewAura(Position, Globals.data.I_G_RespawnAura, Globals.data.I_G_RespawnAuraD, col, 1.0f, 3.0f);
                    Globals.audio.PlaySound("respawn", 0.5f);
                }
            }
        } // End Update

        private void UpdateEntityAI(float dt)
        {
            bool jump           = false;
            bool ai_avoidCentre = false;
            bool ai_poison      = powerup == PowerupType.Poison;
            bool fire           = false;
            bool onFire         = powerup == PowerupType.Fire;
            float move          = 0;
            float playerDist    = -1;
            int kills           = 0;

            // closestPlayerIndex and targetPlayerIndex are written only when a qualifying player is
            // found, so each keeps its value from earlier frames otherwise. avoidPlayerIndex starts
            // at this frog, which means no one to avoid.
            aiInfo.myPlayerIndex = (int)this.playerNumber;
            aiInfo.avoidPlayerIndex = aiInfo.myPlayerIndex;

            for (int n = 0; n < Globals.players.Count; n++)
            {
                if (Globals.options.playerActive[n] && !Globals.players[n].IsDead)
                {
                    float distance = Vector2.Distance(entity.position, Globals.players[n].entity.position);
                    // playerDist starts at -1, meaning no candidate yet. It is set only for other
                    // players, so the first living opponent seeds it.
                    if (playerDist < 0 || distance < playerDist)
                    {
                        if (Globals.players[n] != this)
                        {
                            aiInfo.closestPlayerIndex = n;
                            playerDist = distance;
                        }
                    }
                    // The player with the most kills is the winning player.
                    if (Globals.players[n].kills > kills)
                    {
                        aiInfo.winningPlayerIndex = n;
                        kills = Globals.players[n].kills;
                    }
                    // Only the last listed player holding fire or poison is avoided. This can be
                    // this frog itself, which the "Don't avoid ourselves" check then discards.
                    if (Globals.players[n].PowerUp == PowerupType.Fire || Globals.players[n].PowerUp == PowerupType.Poison)
                        aiInfo.avoidPlayerIndex = n;
                    if (Globals.players[n] != this) aiInfo.targetPlayerIndex = n;
                }
            }

            if (onFire)
            {
                // A frog that is itself on fire has no one to fear, so it marks itself as the one
                // to avoid, and that is treated as no avoidance at all.
                aiInfo.avoidPlayerIndex = aiInfo.myPlayerIndex;
            }

            aiInfo.targetPosition = Globals.players[aiInfo.targetPlayerIndex].Position;

            // When the nearest opponent is more than 400 px away, the frog goes for a fire,
            // invisible or poison fly instead. If several exist, the last one in the list wins.
            if (Vector2.Distance(Globals.players[aiInfo.closestPlayerIndex].Position, Position) > 400)
            {
                foreach (Fly flyObject in Globals.powerUpManager.Flies)
                {
                    if (flyObject.PowerUpType == PowerupType.Fire || flyObject.PowerUpType == PowerupType.Invisible || flyObject.PowerUpType == PowerupType.Poison)
                    {
                        aiInfo.targetPosition = flyObject.Position;
                    }
                }
            }


            // --------------------------------
            //          AI THINKING
            // --------------------------------
            bool onGround = entity.entityState == EntityState.OnGround;
            aiInfo.area = FindArea(Position);
            // The nearest opponent replaces the last-seen one as target. targetPosition was
            // already taken from the old index above, so the movement decision below can follow a
            // different frog than the attack checks.
            aiInfo.targetPlayerIndex = aiInfo.closestPlayerIndex;

            Player target = Globals.players[aiInfo.targetPlayerIndex];

            // MOVE
            if (aiInfo.targetPosition.X < Position.X - 10)
            {
                move -= 0.6f;
            }
            else if (aiInfo.targetPosition.X > Position.X + 10)
            {
                move += 0.6f;
            }
            else
            {
                move = 0;
            }

            // JUMP
            if (Vector2.Distance(aiInfo.targetPosition, Position) < 250 && aiInfo.targetPosition.Y < Position.Y)
            {
                jump = true; // If the target is above and within 250 pixels then start jumping!
            }

            // AVOID
            Player avoidPlayer = Globals.players[aiInfo.avoidPlayerIndex];

            // Don't avoid ourselves
            if (aiInfo.avoidPlayerIndex == aiInfo.myPlayerIndex)
                avoidPlayer = null;

            if (avoidPlayer != null)
            {
                if (avoidPlayer.Position.X < Position.X && avoidPlayer.Position.X > Position.X - 200 && avoidPlayer.entity.velocity.X > 0.5f)
                {
                    // The avoid push of ±12 and the area pulls of ±1 to ±10 are summed freely,
                    // then clamped to ±1 below. Any sum of 1 or more moves at full speed.
                    move += 12; // RUN!
                    if ((Math.Abs(avoidPlayer.entity.velocity.X - entity.velocity.X)) < 10)
                    {
                        // If the threat is matching our speed, running the same way doesn't help.
                        // The net ±12 flips the escape direction toward the opposite side.
                        move -= 24;
                    }
                }
                if (avoidPlayer.Position.X > Position.X && avoidPlayer.Position.X < Position.X + 200 && avoidPlayer.entity.velocity.X < -0.5f)
                {
                    move -= 12; // RUN from the on fire player!
                    if ((Math.Abs(avoidPlayer.entity.velocity.X - entity.velocity.X)) < 10)
                    {
                        move += 24;
                    }
                }
            }

            // ATTACK

            
            
            // Deal with the target player when it is close
            if (Vector2.Distance(target.Position, Position) < 80)
            {
                // Screen Y grows downward, so a target more than 50 px higher is threatening to
                // stomp. It is then treated as the player to avoid instead of being attacked.
                if (target.Position.Y < Position.Y - 50)
                {
                    avoidPlayer = target; // Move away from this direction
                }
                else if (target.Position.Y < Position.Y + 50)
                {
                    jump = true;
                }
            }
            aiInfo.targetArea = FindArea(target.Position);

            foreach (Fly flyObject in Globals.powerUpManager.Flies)
            {
                if (flyObject.PowerUpType == PowerupType.Fire || flyObject.PowerUpType == PowerupType.Invisible || flyObject.PowerUpType == PowerupType.Poison)
                {
                    aiInfo.targetArea = FindArea(flyObject.Position);
                }
            }

            // Determine if a projectile will need to be fired.
            float dist = 0;
            // np counts every living player including this frog, which adds 0 to dist. With three
            // living frogs at 150 and 300 px, the total is 450, under 600, so the frog fires.
            int np = 0;
            foreach (Player player in Globals.players)
            {
                if (!player.IsDead)
                {
                    dist += Vector2.Distance(Position, player.Position);
                    np++;
                }
            }
            // If the living players are on average closer than 200 pixels
            if (dist < 200 * np)
            {
                fire = true; // ... FIRE!
            }
            // Fire at close enemies
            if (avoidPlayer != null && Vector2.Distance(avoidPlayer.Position, Position) < 80)
            {
                fire = true;
            }

            // Find out what area the target player is in, and move towards it.
            switch (aiInfo.targetArea)
            {
                // Top branches can't be reached straight from the ground, so the target is
                // rewritten to the middle branch as a stepping stone.
                case Area.TopLeftBranch:
                case Area.TopRightBranch:
                case Area.VeryTopBranch:
                    // Target player is above the branch layer and our player is on the ground
                    if (aiInfo.area == Area.Ground)
                    {
                        aiInfo.targetArea = Area.MiddleBranch; // Move toward the middle branches.
                    }
                    break;
            }

            // Head towards the position of the target player in the target area.
            switch (aiInfo.area) // Find out our area.
            {
                case Area.Ground:
                    if (aiInfo.targetArea == Area.MiddleBranch)
                    {
                        move++;
                        aiInfo.targetPosition = new Vector2(640, 200);
                    }
                    // These ground X bands are screen positions where a jump reaches the next
                    // branch or clears an obstacle. The numbers only hold for this level layout.
                    if (Position.X < 315 && entity.velocity.X < 150)
                    {
                        jump = true;
                    }
                    if (Position.X > 550 && Position.X < 670 && move > 0)
                    {
                        jump = true;
                    }
                    if (Position.X > 730 && Position.X < 840)
                    {
                        jump = true;
                    }
                    if (Position.X > 1130)
                    {
                        move = move - 1.5f;
                        jump = true;
                    }
                    if (avoidPlayer != null && Vector2.Distance(avoidPlayer.Position, Position) < 180)
                    {
                        // The second avoidPlayer null test always passes, because the outer if
                        // already required a non-null avoidPlayer.
                        if (avoidPlayer.entity.velocity.Y > 10 || (avoidPlayer != null && avoidPlayer.Position.Y > Position.Y - 50))
                        {
                            if (Position.X < 360)
                            {
                                jump = true;
                            }
                            else if (Position.X > 400 && Position.X < 700)
                            {
                                jump = true;
                            }
                            else if (Position.X > 900)
                            {
                                jump = true;
                            }
                            else
                            {
                                fire = true;
                            }
                        }
                    }
                    break;
                case Area.RightBranch:
                    if (Position.X > 1150)
                    {
                        move--;
                    }
                    if (Position.X < 1024)
                    {
                        move++;
                    }
                    if (aiInfo.targetArea != Area.RightBranch)
                    {
                        jump = true;
                    }
                    break;
                case Area.LeftBranch:
                    if (aiInfo.targetArea == Area.Ground)
                    {
                        if (Position.X < 450 && Position.Y < 440)
                        {
                            move++;
                        }
                        else
                        {
                            move--;
                        }
                    }
                    else if (onGround)
                    {
                        move++;
                    }
                    if (entity.velocity.X > 400)
                    {
                        jump = true;
                    }
                    break;
                case Area.MiddleBranch:
                    if (aiInfo.targetArea == Area.TopLeftBranch)
                    {
                        if (Position.X > 580)
                        {
                            if (onGround)
                            {
                                move++;
                            }
                        }
                        else
                        {
                            move--;
                            jump = true;
                        }
                    }
                    else if (aiInfo.targetArea == Area.VeryTopBranch || aiInfo.targetArea == Area.RightBranch)
                    {
                        move++;
                        jump = true;
                    }
                    break;
                case Area.TopLeftBranch:
                    if (aiInfo.targetArea == Area.Ground || aiInfo.targetArea == Area.MiddleBranch)
                    {
                        move++;
                    }
                    break;
                case Area.VeryTopBranch:
                    if (aiInfo.targetArea == Area.RightBranch || aiInfo.targetArea == Area.TopRightBranch || aiInfo.targetArea == Area.Ground)
                    {
                        move += 10;
                    }
                    else
                    {
                        move -= 10;
                    }
                    // On the very top branch the frog is always pushed by net +2 or -18 and never
                    // jumps. After clamping this is +1 or -1.
                    move -= 8;
                    jump = false;
                    break;
            }
            // A frog with no reason to move still drifts toward the screen centre at x 640, so the
            // AI never stands idle.
            if (move == 0)
            {
                if (Position.X > 640)
                {
                    move--;
                }
                else
                {
                    move++;
                }
            }
            if (move != 0)
                ai_avoidCentre = true;
            else
                ai_avoidCentre = false;

            // Clamping comes after the ai_avoidCentre decision, so any non-zero sum counts as
            // moving.
            move = MathHelper.Clamp(move, -1, 1);       // Make sure our move is between -1.0 and 1.0

            if (Math.Abs(move) > 0.2f)
                entity.buttonPressed = true;

            if (!playerKilled) // Don't let a dead player move!
            {
                // The sign is flipped on purpose: velocity is built from -move, while facing
                // follows +move. Keep the two consistent if either convention changes.
                entity.velocity.X += 0.75f * -move * entity.horizontalSpeed;

                if (move > 0) entity.facingRight = true;
                if (move < 0) entity.facingRight = false;

                if (ai_poison)
                {
                    if (fire)
                    {
                        entity.ShootPoison(this);
                    }
                }

                // Jumping needs the InAir bit to be clear, and a frost power-up stops all AI
                // jumps.
                if (jump && (entity.entityState & EntityState.InAir) == 0 && powerup != PowerupType.Frost)
                {
                    entity.Jump();
                }
            }

            if (Globals.screens.game.world.sceneManager.season == Season.Autumn)
            {
                if (ai_avoidCentre)
                {
                    // In autumn a moving AI frog gets an extra sideways push from Globals.theta.
                    // It is at most about 4 × 9.08 ≈ 36 px/s per frame, because the amplitude is
                    // √(8.7² + 2.6²).
                    entity.velocity.X += 4f * (8.7f * (float)Math.Sin(Globals.theta) + 2.6f * (float)Math.Cos(Globals.theta));
                }
            }

            // Don't let 'em go too fast.
            if (entity.velocity.X > (400)) entity.velocity.X = 400;
            if (entity.velocity.X < (-400)) entity.velocity.X = -400;
        }

        /// <summary>
        /// The checks are tried in order and the first match wins, so overlapping boxes resolve by
        /// order. A point 200 px down at x 1000 is RightBranch, even though it also falls inside
        /// TopRightBranch.
        /// </summary>
        private Area FindArea(Vector2 pos)
        {
            if (pos.Y > 470)
            {
                return Area.Ground;
            }
            if (pos.Y < 110 && pos.X > 750 && pos.X < 1100)
            {
                return Area.VeryTopBranch;
            }
            if (pos.Y > 250 && pos.X > 940)
            {
                return Area.RightBranch;
            }
            if (pos.Y > 190 && pos.X < 500)
            {
                return Area.LeftBranch;
            }
            if (pos.Y <= 190 && pos.X < 430)
            {
                return Area.TopLeftBranch;
            }
            if (pos.X > 980 && pos.Y > 50 && pos.Y < 290)
            {
                return Area.TopRightBranch;
            }
            if (pos.X > 500 && pos.Y > 150 && pos.X < 890 && pos.Y < 340)
            {
                return Area.MiddleBranch;
            }
            return Area.Unknown;
        }

        /// <summary>
        /// The quarters split the screen at x 640 and y 360 and are numbered 0 top-left, 1
        /// top-right, 2 bottom-left, 3 bottom-right. That index is passed on as a start location.
        /// </summary>
        private Vector2 FindEmptyQuadrant()
        {
            bool[] quad = new bool[4];
            quad[0] = false;
            quad[1] = false;
            quad[2] = false;
            quad[3] = false;

            foreach (Player player in Globals.players)
            {
                if (player.Equals(this) == false)
                {
                    if (player.playerKilled == false)
                    {
                        if (player.entity.position.X < 640)
                        {
                            if (player.entity.position.Y < 360)
                            {
                                quad[0] = true;
                            }
                            else
                            {
                                quad[2] = true;
                            }
                        }
                        else if (player.entity.position.X >= 640)
                        {
                            if (player.entity.position.Y < 360)
                            {
                                quad[1] = true;
                            }
                            else
                            {
                                quad[3] = true;
                            }
                        }
                    }
                }
            }

            // Random location
            Random r = new Random();
            int location = r.Next(quad.Length);

            // The loop ends only if some quarter is free. When opponents fill all four, it keeps
            // drawing forever.
            while (quad[location] == true)
                location = r.Next(quad.Length);

            return Globals.data.worldOnecollisionMask.GetStartLoctionFromIndex(location);
        }

        private void CheckPlayerCollisions()
        {
            foreach (Player otherPlayer in Globals.players)
            {
                // Check for collision
                if (!otherPlayer.Equals(this) && !otherPlayer.playerKilled)
                    if (Vector2.Distance(entity.position, otherPlayer.entity.position) < 50)
                    {
                        // Fire takes priority over stomping. If both frogs are on fire, neither
                        // dies and stomping is not tested either.
                        if (powerup == PowerupType.Fire || (otherPlayer.powerup == PowerupType.Fire)) // anybody on fire?
                        {
                            if (powerup == PowerupType.Fire && otherPlayer.powerup != PowerupType.Fire)
                            {
                                this._kills++;
                                otherPlayer.KillPlayer();
                                Globals.screens.game.CheckWinCondition();
                                Globals.audio.PlaySound("fire", 0.4f);
                                otherPlayer.onFire = true;
                                for (int n = 0; n < 4; n++)
                                {
                                    Vector2 pos = otherPlayer.Position;
                                    pos.X += ((float)Globals.random.NextDouble() * 20.0f - 10.0f);
                                    pos.Y += ((float)Globals.random.NextDouble() * 30.0f);
                                    Globals.screens.game.world.sceneManager.NewFirePuff(pos, 15, 5, 1.2f, 0.05f, false, otherPlayer.entity.velocity);
                                }
                            }
                            else if (powerup != PowerupType.Fire && otherPlayer.powerup == PowerupType.Fire)
                            {
                                otherPlayer._kills++;
                                this.KillPlayer();
                                Globals.screens.game.CheckWinCondition();
                                Globals.audio.PlaySound("fire", 0.4f);
                                this.onFire = true;
                                for (int n = 0; n < 4; n++)
                                {
                                    Vector2 pos = Position;
                                    pos.X += ((float)Globals.random.NextDouble() * 20.0f - 10.0f);
                                    pos.Y += ((float)Globals.random.NextDouble() * 30.0f);
                                    Globals.screens.game.world.sceneManager.NewFirePuff(pos, 15, 5, 1.2f, 0.05f, false, entity.velocity);
                                }

                            }
                        }
                        else if (entity.position.Y - otherPlayer.entity.position.Y < -20 && entity.velocity.Y < -200) // We are above and moving towards the other player - KILL THEM!
                        {
                            this._kills++;
                            otherPlayer.KillPlayer();
                            Globals.screens.game.CheckWinCondition();
                            // After a stomp, the stomper's Y velocity is raised to at least 500
                            // and the victim's is capped at -250, so the two separate and the same
                            // hit isn't counted on the next frame.
                            if (entity.velocity.Y < 500)
                                entity.velocity.Y = 500;
                            if (otherPlayer.entity.velocity.Y > -250)
                                otherPlayer.entity.velocity.Y = -250;
                            Globals.audio.PlaySound("squish", 0.4f);
                        }
                        else if (entity.position.Y - otherPlayer.entity.position.Y > 20 && otherPlayer.entity.velocity.Y < -200) // They are above us and they are heading down - KILL US!
                        {
                            if (otherPlayer.entity.velocity.Y < 500)
                                otherPlayer.entity.velocity.Y = 500;
                            if (entity.velocity.Y > -250) entity.velocity.Y = -250;
                            otherPlayer._kills++;
                            KillPlayer();
                            Globals.screens.game.CheckWinCondition();
                            Globals.audio.PlaySound("squish", 0.4f);
                        }
                    }
            }
        }

        /// <summary>
        /// Killing an inactive player is a no-op, so no respawn timer starts. Scoring callers still
        /// add the kill.
        /// </summary>
        public void KillPlayer()
        {
            // Ignore inactive players
            if(Globals.options.playerActive[(int)playerNumber] == false)
                    return;

            // The respawn delay is 3 seconds. The vibration window in Update is keyed to these
            // same numbers.
            timeTillRespawn = 3;
            entity.velocity = Vector2.UnitY * 200.0f;
            anim = AnimState.Dying;
            playerKilled = true;

        } // End KillPlayer

        public void Draw()
        {
            // Only the tint changes here. Invisible keeps an alpha of 0.05, and its visible
            // shimmer comes from DrawDistort.
            Color drawCol = Color.White;
            switch (powerup)
            {
                case PowerupType.Fire: // draw on fire for frog player
                    drawCol = new Color(1, 0.7f, 0.6f, 1);
                    break;
                case PowerupType.Invisible:
                    // Invisible (but we draw him as shimmer in DrawDistort)
                    drawCol = new Color(0.7f, 0.7f, 0.7f, 0.05f);
                    break;
                case PowerupType.Poison: // draw purple for frog
                    drawCol = new Color(1.0f, 0.6f, 1.0f, 1.0f);
                    break;
                case PowerupType.Frost: // draw blue for frog
                    drawCol = new Color(0.6f, 0.8f, 1.0f, 1.0f);
                    break;
            }
            entity.Draw(Globals.time.elapsed, rotation, scale, drawCol);
        } // End Draw

        public void DrawDistort()
        {
            if (powerup != PowerupType.Invisible)
                return;

            // DrawDistort opens and closes its own sprite batch, so it must not be called inside
            // another Begin/End pair.
            Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            SpriteEffects effects = new SpriteEffects();
            if (entity.facingRight) effects = SpriteEffects.FlipHorizontally;

            // The source rectangle picks a 64 px cell by the truncated frame and the animation
            // row, with the origin at the sprite centre.
            Globals.spriteBatch.Draw(Globals.data.E_D_FrogShimmer, Position, 
                new Rectangle((int)entity.frame * 64, entity.animation * 64, 64, 64), 
                new Color(1,1,1,0.75f), rotation, new Vector2(32, 32),1,effects,0);

            Globals.spriteBatch.End();
        }
        #endregion

        /// <summary>
        /// Sets the player's current power-up type.
        /// </summary>
        /// <param name="powerupType">The power-up type to assign to the player.</param>
        internal void SetPowerUp(PowerupType powerupType)
        {
            powerup = powerupType;
        }
    } // End player class

} // End FrogSplat
