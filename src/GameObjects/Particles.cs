/*
 * Four particle types, each recomputing its own drawing state (position, scale, rotation, alpha)
 * in Update. Leaf, Flower and Fire measure age as the current season_f minus the value stored at
 * creation. When the current value is below that start, 4 is added first, so age stays
 * non-negative across the wrap. Aura ages by Globals.time.elapsed instead. Each type raises an
 * alive or killme flag that its owner checks before removing it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FrogSplat.GameObjects
{
    public class Leaf
    {
        /// <summary>
        /// origposition, fs and sway are not set by the constructor, so the creator has to assign
        /// them.
        /// </summary>
        public Vector2 position, origposition;
        public float life;
        public float fs;
        public float sway;
        public float scale = 1.0f;
        public float startTime, orot, rot;
        public bool alive = true;

        public Leaf(float season_f)
        {
            startTime = season_f;
            orot = rot = (float)Globals.random.NextDouble() * (float)Math.PI * 2;
            // Scale falls in [0.5, 1.5).
            scale = (float)Globals.random.NextDouble() * 1 + 0.5f;
        }

        public void Update(float season_f)
        {
            // Position is rebuilt from origposition using the life of the previous update, because
            // life is only refreshed below. Life 0.25 gives a drop of 400 units.
            position = origposition;
            position.Y += life * 1600;
            position.X += (float)Math.Sin(life * fs) * sway;
            rot = orot + (float)Math.Sin(life * fs) * 0.4f;

            if (season_f < startTime)
                season_f += 4;
            life = season_f - startTime;

            // The leaf dies once it falls past Y = 750.
            if (position.Y > 750)
                alive = false;
        }
    }

    public class Flower
    {
        public Vector2 position;
        public float scale;
        /// <summary>
        /// Values run 0 to 3 and only increase; the ifs in Update advance them.
        /// </summary>
        public int state;

        public float life, startTime, rotation;
        public bool alive = true;

        public Flower(float t)
        {
            startTime = t;
        }

        public void Update(float season_f)
        {
            // The three checks run in sequence, so one call can move the state forward more than
            // one step, for example from 0 to 2 if life is already above 0.3.
            if (scale > 1 && state == 0) state = 1;
            if (life > 0.3 && state == 1) state = 2;
            if (scale > 1.1 && state == 2) state = 3;

            // Each case moves scale 1/11 of the way toward a target: 1.2, then 1, then 1.2, then
            // -0.1. From a scale of 0, state 0 gives about 0.109 on the first step. Because the
            // last target is below zero, the scale really does drop under 0.05 and the flower dies
            // in a finite number of steps.
            switch (state)
            {
                case 0:
                    scale = scale * 10 /11 + 1.2f/11;
                    break;
                case 1:
                    scale = scale * 10/11+ 1f/11;
                    break;
                case 2:
                    scale = scale * 10/11 + 1.2f/11;
                    break;
                case 3:
                    scale = scale * 10/11 - 0.1f/11;
                    break;
            }

            if (scale < 0.05f)
            {
                alive = false;
            }

            if (season_f < startTime)
                season_f += 4;
            life = season_f - startTime;
        }
    }

    public class Aura
    {
        public Vector2 position;
        private float life = 0;
        public float scale, alpha;
        public bool killme = false;
        public Color colour;
        public float sc;
        public float speed;

        public Texture2D tex, dtex;
        public Aura(Vector2 position, Texture2D texture, Texture2D dtexture, Color col, float sc, float speedscale)
        {
            this.position = position;
            tex = texture;
            dtex = dtexture;
            colour = col;
            this.sc = sc;
            speed = speedscale;
        }

        public void Update()
        {
            // Speed scales how fast life grows; 5 units of life per second at speed 1.
            life += Globals.time.elapsed * 5 * speed;

            scale = life * 0.5f * sc;

            alpha = life;
            // Alpha follows life up to 1, then drops from life 3: life 3.2 gives (3.4 - 3.2) * 2.5
            // = 0.5, and it reaches 0 at 3.4. killme comes at 3.5, after the aura is already
            // invisible.
            if (life > 3) alpha = (3.4f - life) * 2.5f;
            if (life > 3.5f) killme = true;

            alpha = MathHelper.Clamp(alpha, 0, 1);
            colour.A = (byte)(alpha * 255);
        }
    }

    public class Fire
    {
        public Vector2 oposition, position;
        public float alpha = 1.0f;
        private float waft, rise;
        public float scale = 1.0f;
        public float oscale;
        private float spin;
        public float rot;
        private float startTime;
        public bool killme = false;
        private float ranfac;

        public bool isPoison;

        public Vector2 velocity;

        public Fire(float season_f, Vector2 pos, float w, float r, float scale, float spin, bool poison, Vector2 velo)
        {
            velocity = velo;
            isPoison = poison;

            // The parameter is scaled by 0.4. waft, oscale and spin each get a random factor in
            // [0.75, 1.25), ranfac falls in [0.4, 1.2), and drawn scale starts at 0.
            scale *= 0.4f;
            startTime = season_f;
            position = oposition = pos;
            waft = w * ((float)Globals.random.NextDouble() * 0.5f + 0.75f);
            rise = r;
            oscale = scale * ((float)Globals.random.NextDouble() * 0.5f + 0.75f);
            this.scale = 0;
            this.spin = spin * ((float)Globals.random.NextDouble() * 0.5f + 0.75f);
            rot = (float)Globals.random.NextDouble() * (float)Math.PI * 2;
            ranfac = (float)Globals.random.NextDouble() * 0.8f + 0.4f;
        }

        public void Update(float season_f)
        {
            if (season_f < startTime)
                season_f += 4;
            // Poison particles age at 3.2 per season unit instead of 3.8, so they last longer.
            float time = (season_f - startTime) * (isPoison ? 3.2f : 3.8f);

            // Four sine and cosine terms with different rates make the wobble around oposition;
            // rise then lifts the particle 100 * rise per unit of time.
            position = oposition;
            position.X += (float)Math.Cos(time * 30 * ranfac) * waft;
            position.Y += (float)Math.Sin(time * 80 * ranfac) * waft;
            position.X += (float)Math.Sin(time * 70 * ranfac) * waft * 0.75f;
            position.Y += (float)Math.Cos(time * 100 * ranfac) * waft * 0.75f;
            position.Y -= time * 100 * rise;

            // Alpha reaches 1 at time 1/12 and is reflected to 2 - alpha after that. It hits 0 at
            // time 1/6, which sets killme; that is an age of about 0.044 season units for fire.
            alpha = time * 12;
            scale = 0.5f + oscale * (time * 4);
            if (scale < 0) scale = 0;
            rot += spin * time;
            if (alpha > 1) alpha = 2 - alpha;
            if (alpha <= 0)
            {
                killme = true;
                alpha = 0;
            }

            // Velocity moves the point the particle wafts around, so it builds up from frame to
            // frame; this frame's step shows from the next update.
            oposition += velocity * Globals.time.elapsed;
        }
    }
}
