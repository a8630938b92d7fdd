/*
 * Fly is a pickup that either hovers around its spawn point or, when built with an owning player,
 * travels in a straight line as a poison cloud trailing fire puffs. The constructor chooses the
 * texture, Update moves the fly on each unpaused frame, and Draw renders it centred on its
 * position. Hovering flies advance ActiveTime until EndOfLife turns true.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FrogSplat.GameObjects.PowerUps
{
    public class Fly
    {
        private Vector2 position;
        private Vector2 initialPosition;
        private PowerupType powerUpType;
        public Vector2 Position { get { return position; } }
        public PowerupType PowerUpType { get { return powerUpType; } }
        private Texture2D flyTexture;
        private float activeTime;
        public float ActiveTime { get { return activeTime;  } }
        private float maxActiveTime;
        public float MaxActiveTime { get { return maxActiveTime; } }
        public bool EndOfLife { get { return activeTime >= maxActiveTime; } }

        /// <summary>
        /// -1 means no owner, and Update uses it to pick hovering over straight-line motion.
        /// </summary>
        private int playerOwner;
        public int PlayerOwner { get { return playerOwner; } }
        private Vector2 direction;


        public Fly(Vector2 position, PowerupType powerUpType, float timeTillEndOfSeason)
        {
            this.position = position;
            this.initialPosition = position;
            this.powerUpType = powerUpType;
            this.maxActiveTime = timeTillEndOfSeason;
            this.playerOwner = -1;
            switch (powerUpType)
            {
                case PowerupType.Fire:
                    flyTexture = Globals.content.Load<Texture2D>(@"Images\Flies\fly-fire");
                    break;
                case PowerupType.Frost:
                    flyTexture = Globals.content.Load<Texture2D>(@"Images\Flies\fly-frost");
                    break;
                case PowerupType.Invisible:
                    flyTexture = Globals.content.Load<Texture2D>(@"Images\Flies\fly-invisible");
                    break;
                case PowerupType.Poison:
                    flyTexture = Globals.content.Load<Texture2D>(@"Images\Flies\fly-poison");
                    break;
                case PowerupType.None:
                    // The season is read once here, so a later season change does not swap the
                    // texture.
                    if (Globals.screens.game.world.sceneManager.season != Season.Winter)
                    {
                        flyTexture = Globals.content.Load<Texture2D>(@"Images\Flies\fly");
                    }
                    else
                    {
                        flyTexture = Globals.content.Load<Texture2D>(@"Images\Flies\fly-snow");
                    }
                    break;
                case PowerupType.PoisonCloud:
                    flyTexture = Globals.data.I_G_PoisonCloud;
                    break;
            }
            // A random start in [0, 5) gives each fly its own phase in the sine motion and
            // shortens its life by the same amount.
            activeTime = (float)Globals.random.NextDouble() * 5;
        }

        /// <summary>
        /// Pushed fly from other player
        /// </summary>
        public Fly(Vector2 position, int player, Vector2 direction)
            : this(position, PowerupType.PoisonCloud, 10)
        {
            this.direction = direction;
            // Math.Abs keeps a pushed fly from ever holding the -1 no-owner marker.
            this.playerOwner = Math.Abs(player);
        }

        private bool makePuff = true;

        public void Update(float dt)
        {
            if (Globals.screens.game.isPaused)
                return;

            if (playerOwner == -1)
            {
                // This is a bob of ±20 px with a 2 s period plus a ±9 px sway with a period of
                // about 1.57 s; at activeTime 0.5, Y is initial + 20 and X is about initial + 8.2.
                this.position.Y = this.initialPosition.Y + 20 * (float)Math.Sin(activeTime * MathHelper.Pi);
                this.position.X = this.initialPosition.X + 9 * (float)Math.Sin(activeTime * 4);

                this.position.Y += (float)Globals.random.NextDouble() * 4 - 2;
                this.activeTime += dt;
            }
            else
            {
                this.position += direction * 350 * dt;
              
                // Time is counted in 60ths of a second, and a puff is due on multiples of 4;
                // makePuff stops several updates within the same 60th from each spawning one, e.g.
                // time 1.000 gives 60 and puffs, 1.010 still gives 60 but is blocked, and 1.020
                // gives 61 and re-arms.
                if (((int)(Globals.time.time * 60)) % 4 == 0 && makePuff)
                {
                    Globals.screens.game.world.sceneManager.NewFirePuff(position, 4f, 1f, 2f, 0.1f, true, direction*350);
                    makePuff = false;
                }
                if (((int)(Globals.time.time * 60)) % 4 > 0)
                    makePuff = true;

            }


        }

        public void Draw()
        {

            // If Begin throws, such as when the caller already began a batch, the fly draws into
            // that batch and End is left to the caller.
            bool drawBegan = false;
            try
            {
                Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                drawBegan = true;
            }
            catch (Exception) { }


            float rot = 0;

            if (powerUpType == PowerupType.PoisonCloud && !Globals.screens.game.isPaused)
            {
                rot = (float)Math.Sin((Globals.time.time - activeTime) * 5) * 0.4f;
            }


            // Power-up flies are drawn at 1.4 times the size of plain ones.
            Globals.spriteBatch.Draw(flyTexture, position, null, Color.White, rot, new Vector2(flyTexture.Width / 2f, flyTexture.Height / 2f), (this.powerUpType == PowerupType.None ? 1 : 1.4f), 0, 0);


            if (drawBegan)
            {

                Globals.spriteBatch.End();
            }
        }
    }
}
