/*
 * Simulates and draws one player's frog. Update applies gravity, season-dependent drag and autumn
 * wind to velocity, reads that player's gamepad through HandleInput, moves the position, and then
 * pushes it out of the level's collision mask in HandleCollisions. Velocity has the opposite sign
 * to screen movement because position -= velocity * elapsed, so positive Y velocity rises and
 * positive X velocity moves left. Draw renders the current sprite-sheet cell and, unless the
 * player is invisible, a crown for the kill leader, an arrow and a player label. entityState,
 * buttonPressed and facingRight are shared between these steps within a frame.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FrogSplat.GameObjects.PowerUps;

namespace FrogSplat.GameObjects
{
    public class Entity
    {
        /// <summary>
        /// The sprite centre in screen pixels; the collision probes and the draw origin offset from
        /// it by half of width and height.
        /// </summary>
        public Vector2 position;
        public Vector2 velocity;
        public Vector2 acceleration;
        float height;
        float width;
        private Texture2D entityTexture;
        private float gravity;
        public float verticalSpeed;
        public float horizontalSpeed;
        public float initialHorizontalSpeed;
        public EntityState entityState;

        public int animation;
        public float frame;

        public PlayerIndex playerNum;
        public PlayerIndex PlayerNum
        {
            get
            {
                return playerNum;
            }
        }

        public bool facingRight = true;
        public bool jumping;
        public bool buttonPressed;

        public Entity(Vector2 position, Vector2 velocity, float height, float width, PlayerIndex index)
        {
            this.position = position;
            this.velocity = velocity;
            this.height = height;
            this.width = width;
            // Points at -Y, which with the inverted velocity sign makes gravity pull down the
            // screen; Update scales it by gravity every frame.
            this.acceleration = -Vector2.UnitY;
            this.entityTexture = Globals.data.playerSprite[(int)index];
            // Rates in pixels per second: gravity 1300, a jump impulse of 880, and a base
            // horizontal speed of 230 that initialHorizontalSpeed keeps so the stun reduction can
            // be undone.
            this.gravity = 1300;
            verticalSpeed = 880;
            horizontalSpeed = initialHorizontalSpeed = 230;
            playerNum = index;
            // Starts airborne, so the entity falls until a collision sets OnGround.
            entityState = EntityState.InAir;
        }

        /// <summary>
        /// Runs the other constructor first, then replaces the per-player sprite it picked with the
        /// given texture.
        /// </summary>
        public Entity(Vector2 position, Vector2 velocity, float height, float width, Texture2D texture, PlayerIndex index)
            : this(position, velocity, height, width, index)
        {
            this.entityTexture = texture;
        }
        /// <summary>
        /// Updates the Entity's movements. elapsed is in seconds.
        /// </summary>
        public void Update(float elapsed, bool useCollisionMap, bool stunned, bool isAI)
        {
            // No movement, input or collision happens until Globals.time.gameTime reaches 3.
            if (Globals.time.gameTime < 3)
                return;

            if (stunned)
            {
                // Stun cuts speed to 15%, so 230 becomes 34.5; this shrinks both the stick and
                // D-pad push (0.75 × 34.5) and the autumn wind cap.
                horizontalSpeed = initialHorizontalSpeed * .15f;
            }
            else
            {
                horizontalSpeed = initialHorizontalSpeed;
            }
            // Gravity step: with elapsed at 1/60, velocity.Y drops by about 21.7 each frame.
            velocity += (gravity * acceleration) * elapsed;
            if (Globals.screens.game.world.sceneManager.season != Season.Winter)
            {
                // A 4% drag applied per call rather than per second, so its strength depends on
                // the frame rate.
                velocity.X *= .96f;
            }
            else
            {
                // In winter a grounded entity keeps all its horizontal speed and slides, while an
                // airborne one still gets the 4% drag.
                if ((entityState & EntityState.OnGround) != 0)
                {
                    velocity.X *= 1f;
                }
                else
                {
                    velocity.X *= .96f;
                }
            }

            if (Globals.screens.game.world.sceneManager.season == Season.Autumn && (entityState & EntityState.InAir) != 0)
            {
                // Autumn wind while airborne is a sideways push scaled by tf, the elapsed time in
                // 60 Hz frames, and is then capped at horizontalSpeed; for example, velocity.X 250
                // with speed 230 becomes 230.
                velocity.X = velocity.X + (8.7f * (float)Math.Sin(Globals.theta) + 2.6f * (float)Math.Cos(Globals.theta)) * Globals.time.tf;
                if (Math.Abs(velocity.X) > horizontalSpeed)
                {
                    velocity.X = Math.Sign(velocity.X) * horizontalSpeed;
                }
            }


            // Only non-AI entities that use the collision map read the gamepad.
            if (useCollisionMap && !isAI)
            {
                HandleInput(elapsed, stunned);
            }
            // Vertical speed above 200 in either direction marks the entity airborne, while
            // smaller values keep the current state; as a result, the small gravity step added
            // while standing, which the landing check zeroes again, does not clear OnGround.
            if (Math.Abs(velocity.Y) > 200)
            {
                entityState = EntityState.InAir;
            }
            // Subtracting makes positive velocity move up and left on screen.
            position -= velocity * elapsed;

            // Collisions run after the move, so the entity is pushed out of whatever it entered
            // this frame.
            if (useCollisionMap)
            {
                HandleCollisions();
            }
        }

        /// <summary>
        /// Probes four points around the centre (feet, head, left edge and right edge) in that
        /// order, and each correction moves position before the next probe reads it. Only the mask
        /// values handled in each switch cause a response.
        /// </summary>
        private void HandleCollisions()
        {
            Vector2 newPosition = position;

            byte cmask = Globals.data.worldOnecollisionMask.GetCollisionMaskInfoAt(position + (height / 2) * Vector2.UnitY);
            switch (cmask)
            {
                //bottom
                case 2:
                    newPosition = Globals.data.worldOnecollisionMask.FindClosestVerticalPosition(position + (height / 2) * Vector2.UnitY);
                    // Value 2 under the feet: if the feet sink below the surface found, the bottom
                    // edge is put 0.6 past it. For example, with the surface at 300 and height 40,
                    // position.Y becomes 280.6 and the bottom edge 300.6.
                    if (position.Y > newPosition.Y + (.6f - height / 2))
                    {
                        position.Y = newPosition.Y + (.6f - height / 2);
                        // Landing drag removes 15% of horizontal speed, or only 2% in winter.
                        if (Globals.screens.game.world.sceneManager.season != Season.Winter)
                        {
                            velocity.X *= .85f;
                        }
                        else
                        {
                            velocity.X *= .98f;
                        }
                        velocity.Y = 0;
                        entityState = EntityState.OnGround;
                    }
                    break;
                //top
                case 1:
                    // Value 1 only stops an entity that is falling (velocity.Y below zero), so it
                    // can be passed through while rising.
                    if (velocity.Y < 0)
                    {
                        newPosition = Globals.data.worldOnecollisionMask.FindClosestVerticalPosition(position + (height / 2) * Vector2.UnitY);
                        // Snaps only when the surface found is above the feet probe.
                        if (newPosition.Y < position.Y + (height / 2))
                        {
                            position.Y = newPosition.Y + (.6f - height / 2);
                            if (Globals.screens.game.world.sceneManager.season != Season.Winter)
                            {
                                velocity.X *= .85f;
                            }
                            else
                            {
                                velocity.X *= .98f;
                            }
                            velocity.Y = 0;
                            entityState = EntityState.OnGround;
                        }

                    }
                    break;
            }

            // Head probe: only value 2 blocks upward motion. It places the head 0.5 past the
            // surface found and zeroes vertical velocity, which ends the jump.
            cmask = Globals.data.worldOnecollisionMask.GetCollisionMaskInfoAt(position - (height / 2) * Vector2.UnitY);
            switch (cmask)
            {
                //top
                case 2:
                    newPosition = Globals.data.worldOnecollisionMask.FindClosestVerticalPosition(position - (height / 2) * Vector2.UnitY);
                    if (newPosition.Y + (height / 2 + .5f) > position.Y)
                    {
                        position.Y = newPosition.Y + (height / 2 + .5f);
                        // Unlike the landing drag, this one is the same in every season.
                        velocity.X *= .85f;
                        velocity.Y = 0;
                    }
                    break;
            }

            // Left-edge probe: the last argument 1 is passed as given, the left edge is put on the
            // returned position, horizontal motion stops, and vertical speed loses 5% per frame
            // while touching.
            cmask = Globals.data.worldOnecollisionMask.GetCollisionMaskInfoAt(position - (width / 2) * Vector2.UnitX);
            switch (cmask)
            {
                //wall, left
                case 2:
                    newPosition = Globals.data.worldOnecollisionMask.FindClosestHorizontalPosition(position - (width / 2) * Vector2.UnitX, 1);
                    if (position.X < newPosition.X + (width / 2))
                    {
                        position.X = newPosition.X + (width / 2);
                        velocity.X = 0;
                        velocity.Y *= .95f;
                    }
                    break;
            }

            // Mirror of the left probe, passing -1 and placing the right edge.
            cmask = Globals.data.worldOnecollisionMask.GetCollisionMaskInfoAt(position + (width / 2) * Vector2.UnitX);
            switch (cmask)
            {
                //wall, right
                case 2:
                    newPosition = Globals.data.worldOnecollisionMask.FindClosestHorizontalPosition(position + (width / 2) * Vector2.UnitX, -1);
                    if (position.X > newPosition.X - (width / 2))
                    {
                        position.X = newPosition.X - (width / 2);
                        velocity.X = 0;
                        velocity.Y *= .95f;
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds the stick and D-pad to velocity.X and handles this player's jump, poison and pause
        /// events from Globals.controls, then caps velocity.X. buttonPressed is reset first, so it
        /// reflects only this frame's input when the autumn wind and Draw read it.
        /// </summary>
        private void HandleInput(float dt, bool stunned)
        {
            buttonPressed = false;
            GamePadState currentGamepadState = GamePad.GetState(playerNum);

            // Stick X is negated because positive velocity.X moves left; full tilt adds 0.75 × 230
            // = 172.5 per frame, not per second.
            velocity.X += -currentGamepadState.ThumbSticks.Left.X * (horizontalSpeed * .75f);
            if (currentGamepadState.ThumbSticks.Left.X > 0)
            {
                facingRight = true;
                buttonPressed = true;
            }
            else if (currentGamepadState.ThumbSticks.Left.X < 0)
            {
                facingRight = false;
                buttonPressed = true;
            }


            foreach (ControlEvent curEvent in Globals.controls.GetEvents(playerNum))
            {
                switch (curEvent.type)
                {
                    case ControlEventType.ButtonPressed:
                        switch (curEvent.button)
                        {
                            //A
                            case Buttons.A:
                                // A jump needs the InAir flag clear and no stun.
                                if ((entityState & EntityState.InAir) != 0 || stunned)
                                    break;
                                this.Jump();
                                break;

                            //Left
                            case Buttons.DPadLeft:
                                // Gives the same push as full stick tilt, once per ButtonPressed
                                // event.
                                velocity.X += horizontalSpeed * .75f;
                                facingRight = false;
                                buttonPressed = true;
                                break;
                            //Right
                            case Buttons.DPadRight:
                                velocity.X -= horizontalSpeed * .75f;
                                facingRight = true;
                                buttonPressed = true;
                                break;
                            //B, X
                            case Buttons.B:
                            case Buttons.X:
                                // B or X finds this entity's Player in Globals.players by player
                                // number and fires only while it holds the Poison power-up.
                                Player player = null;
                                foreach (Player p in Globals.players)
                                {
                                    if (p.PlayerNumber == playerNum)
                                    {
                                        player = p;
                                        break;
                                    }
                                }
                                if (player.PowerUp != PowerupType.Poison) break;
                                this.ShootPoison(player);
                                break;
                            //Start
                            case Buttons.Start:
                                Globals.screens.game.PauseGame(PlayerNum);
                                break;
                            default:
                                break;
                        }
                        break;
                    case ControlEventType.ButtonReleased:
                        break;
                }
            }
            //wind test
            if (Globals.screens.game.world.sceneManager.season == Season.Autumn)
            {
                // In autumn, while the stick or D-pad was used this frame, this adds four times
                // the wind term, unscaled by time.
                if (buttonPressed)
                {
                    velocity.X += 4 * (8.7f * (float)Math.Sin(Globals.theta) + 2.6f * (float)Math.Cos(Globals.theta));
                }
            }

            // A hard cap of 400 in either direction, applied after all input and wind pushes.
            if (velocity.X > 400)
                velocity.X = 400;
            if (velocity.X < -400)
                velocity.X = -400;
        }

        /// <summary>
        /// Adds the impulse to the current vertical velocity rather than replacing it; this method
        /// does not check the ground state itself, and HandleInput does that before calling it.
        /// </summary>
        public void Jump()
        {
            velocity += verticalSpeed * Vector2.UnitY;
            jumping = true;
        }

        /// <summary>
        /// Spawns eight poison clouds at the centre, four moving along the axes at 1.6 and four
        /// along the (±0.6, ±0.44) diagonals, then clears the player's power-up so each pickup
        /// fires once.
        /// </summary>
        public void ShootPoison(Player player)
        {
            Globals.audio.PlaySound("shootpoison", .4f);
            Globals.powerUpManager.AddPoisonCloud(position, (int)playerNum, new Vector2(1.6f, 0));
            Globals.powerUpManager.AddPoisonCloud(position, (int)playerNum, new Vector2(0, 1.6f));
            Globals.powerUpManager.AddPoisonCloud(position, (int)playerNum, new Vector2(-1.6f, 0));
            Globals.powerUpManager.AddPoisonCloud(position, (int)playerNum, new Vector2(0, -1.6f));
            Globals.powerUpManager.AddPoisonCloud(position, (int)playerNum, new Vector2(-.6f, -.44f));
            Globals.powerUpManager.AddPoisonCloud(position, (int)playerNum, new Vector2(.6f, .44f));
            Globals.powerUpManager.AddPoisonCloud(position, (int)playerNum, new Vector2(-.6f, .44f));
            Globals.powerUpManager.AddPoisonCloud(position, (int)playerNum, new Vector2(.6f, -.44f));
            player.ApplyPowerUp(PowerupType.None, 0);
        }

        /// <summary>
        /// Opens and closes its own sprite batch. The sheet is a grid of square cells four columns
        /// across, where row is animation and column is (int)frame.
        /// </summary>
        public void Draw(float elapsed, float rotation, float scale, Color colour)
        {
            // Takes the highest kill count among all players; every player equal to it gets a
            // crown, so ties, including everyone at zero, show several crowns.
            int maxKills = Globals.players.OrderByDescending(player => player.kills).ToArray()[0].kills;

            Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            int dim = (entityTexture.Width / 4);

            if (Globals.screens.game.world.sceneManager.season == Season.Winter && !buttonPressed && (int)frame == 0 && animation == 0)
                frame = 0;

            Rectangle source = new Rectangle((int)frame * dim, animation * dim, dim, dim);
            Vector2 pos = position;
            // Truncated to whole pixels so the sprite lands on pixel boundaries.
            pos.X = (int)pos.X;
            pos.Y = (int)pos.Y;
            SpriteEffects spr = SpriteEffects.None;
            // Frames are flipped when facing right, so the unflipped art faces left.
            if (facingRight)
                spr = SpriteEffects.FlipHorizontally;
            // Globals.players is indexed by player number here, unlike the search in HandleInput,
            // so its order must match PlayerIndex. Dead players draw at alpha 100 of 255.
            if (Globals.players[(int)playerNum].IsDead)
                colour.A= 100;
            Globals.spriteBatch.Draw(entityTexture, pos, source, colour, rotation, new Vector2(width / 2, height / 2), scale, spr, 0);

            // An invisible player shows no crown, arrow or label, but the sprite itself is still
            // drawn with the given colour.
            if (Globals.players[(int)playerNum].PowerUp != PowerupType.Invisible)
            {
                if (Globals.players[(int)playerNum].kills == maxKills)
                {
                    Vector2 originc = new Vector2(Globals.data.I_G_Crown.Width, Globals.data.I_G_Crown.Height) / 2;
                    Globals.spriteBatch.Draw(Globals.data.I_G_Crown, pos + new Vector2(0, -60), null, Color.White, 0f, originc, 1f, SpriteEffects.None, 0);
                }

                Vector2 origin = new Vector2(Globals.data.I_G_Arrow.Width, Globals.data.I_G_Arrow.Height)/2;
                Globals.spriteBatch.Draw(Globals.data.I_G_Arrow, pos + new Vector2(0, -15), null, Globals.PlayerColour(playerNum), 0f, origin, 1, SpriteEffects.None, 0);

                // The label is P1 to P4 from the zero-based index, or COM for a computer player,
                // drawn centred at half size 30 pixels above.
                string pn = "P" + ((int)playerNum + 1).ToString();
                if (Globals.players[(int)playerNum].isComputerControlled)
                {
                    pn = "COM";
                }

                Globals.spriteBatch.DrawString(Globals.data.F_chubby40, pn, pos + new Vector2(0, -30), Globals.PlayerColour(playerNum), 0f, Globals.data.F_chubby40.MeasureString(pn)/2, .5f, SpriteEffects.None, 0);
            }
            
            Globals.spriteBatch.End();
        }
    }
}
