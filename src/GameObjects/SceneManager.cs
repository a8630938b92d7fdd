/*
 * Runs a repeating four-season cycle. Update advances a season clock, updates flower, leaf, fire
 * and aura particles, and spawns leaves and flowers during set parts of the cycle. The three draw
 * methods render level art, rain and particles for the current point in the cycle, crossfading
 * adjacent seasons' art with the blend offset by half a season. DrawFront also removes particles
 * flagged as finished, so the lists only shrink when it is called.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace FrogSplat.GameObjects
{
    public class SceneManager
    {
        /// <summary>
        /// Counts seasons in [0,4); one unit passes every Globals.options.seasonTime seconds of
        /// scaled game time.
        /// </summary>
        private float _season;
        public float season_f
        {
            get
            {
                // The northern hemisphere shifts the cycle by two seasons: _season 0.5 gives 2.5
                // there and 0.5 in the southern setting.
                return (_season + (Globals.options.SouthernHemisphere ? 0 : 2)) % 4;
            }
        }
        public void ResetSeason()
        {
            this._season = 0;
        }

        public Season season
        {
            get
            {
                // The whole part of season_f picks the Season value.
                return (Season)((int)season_f);
            }
        }
        public Date date
        {
            get
            {
                // Follows _season without the hemisphere shift, at three months per season.
                // _season 0.5 gives a month index of (1 - 1 + 12) % 12 = 0 and a day of 31 × 0.5 +
                // 1 = 16.5, truncated to 16, while _season 0 wraps the month index to 11.
                Date ret = new Date();
                ret.month = (Month)(((int)(_season * 3) - 1 + 12) % 12);
                ret.day = (int)(daysInMonth[(int)ret.month] * ((_season * 3) % 1) + 1);
                return ret;
            }
        }

        /// <summary>
        /// Indexed by the month index that date computes; the second entry is 29.
        /// </summary>
        int[] daysInMonth = new int[]
        {
            31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31
        };

        List<Flower> flowers = new List<Flower>();
        List<Leaf> leaves = new List<Leaf>();
        List<Fire> fires = new List<Fire>();
        List<Aura> auras = new List<Aura>();

        /// <summary>
        /// Spawn latches for Update: each is set when the cycle counter leaves its spawn window and
        /// cleared when one item spawns inside it.
        /// </summary>
        bool placeFlower = true;
        bool placeLeaf = true;


        public float TimeLeftInSeason()
        {
            // For example, season_f 2.25 with seasonTime 60 leaves 0.75 × 60 = 45 seconds.
            float seasonLeft = 1 - (season_f % 1);
            return seasonLeft * Globals.options.seasonTime;
        }

        public void NewFirePuff(Vector2 pos, float w, float r, float scale, float spin, bool poison, Vector2 velo)
        {
            // Each fire records the season_f at which it was created.
            fires.Add(new Fire(season_f, pos, w, r, scale, spin, poison, velo));
        }

        public void NewAura(Vector2 pos, Texture2D tex, Texture2D dtex, Color col, float sc, float speedscale)
        {
            auras.Add(new Aura(pos, tex, dtex, col, sc, speedscale));
        }

        public void Update()
        {
            // Scaled elapsed time divided by seasonTime, then wrapped into [0,4).
            _season += Globals.time.elapsed * (1 / Globals.options.seasonTime);
            _season %= 4;

            // Music follows the raw _season, not the hemisphere-shifted value.
            Globals.audio.UpdateSeasonMusic(_season);

            foreach (Flower f in flowers)
            {
                f.Update(season_f);
            }

            foreach (Leaf l in leaves)
            {
                l.Update(season_f);
            }

            foreach (Fire fi in fires)
            {
                fi.Update(season_f);
            }

            auras.ForEach(delegate(Aura a)
            {
                a.Update();
            });


            #region spawnparticles
            // Leaves spawn while season_f is between 1 and 1.5. The counter (int)(season_f × 600)
            // cycles through remainders 0 to 4: one leaf is added on entering 0–2, and the latch
            // reopens at 3–4. That allows at most one leaf per five steps, up to 60 over the half
            // season, and a frame that jumps over 0–2 spawns nothing for that cycle.
            if (season_f > 1 && season_f < 1.5f)
            {
                if (((int)(season_f * 600)) % 5 > 2 && !placeLeaf)
                {
                    placeLeaf = true;
                }

                if (((int)(season_f * 600)) % 5 <= 2 && placeLeaf)
                {
                    placeLeaf = false;
                    // fs and sway get random values in [60,90) and [15,35).
                    Leaf l = new Leaf(season_f);
                    l.origposition = LeafSpot();
                    l.fs = (float)Globals.random.NextDouble() * 30 + 60;
                    l.sway = (float)Globals.random.NextDouble() * 20 + 15;
                    leaves.Add(l);
                }
            }
            // Flowers use the same latch with a 14-step cycle over season_f 3 to 4, giving roughly
            // 43 at most. Each is placed up to 18 pixels right and down from a LeafSpot point at a
            // random rotation.
            if (season_f > 3 && season_f < 4)
            {
                if (((int)(season_f * 600)) % 14 > 2 && !placeFlower)
                {
                    placeFlower = true;
                }

                if (((int)(season_f * 600)) % 14 <= 2 && placeFlower)
                {
                    placeFlower = false;
                    Flower f = new Flower(season_f);
                    f.position = LeafSpot();
                    f.position.X += (float)Globals.random.NextDouble() * 18;
                    f.position.Y += (float)Globals.random.NextDouble() * 18;
                    f.rotation = (float)Globals.random.NextDouble() * MathHelper.TwoPi;
                    flowers.Add(f);
                }
            }
            #endregion
        }

        /// <summary>
        /// Picks one of 14 fixed screen points with equal chance; NextDouble is below 1, so r is 0
        /// to 13.
        /// </summary>
        public Vector2 LeafSpot()
        {
            int r = (int)(Globals.random.NextDouble() * 14);
            Vector2 ret = new Vector2() ;
            switch (r)
            {
                case 0: ret = new Vector2(395, 150);
                    break;
                case 1: ret = new Vector2(265, 390);
                    break;
                case 2: ret = new Vector2(545, 330);
                    break;
                case 3: ret = new Vector2(645, 310);
                    break;
                case 4: ret = new Vector2(730, 300);
                    break;
                case 5: ret = new Vector2(750, 260);
                    break;
                case 6: ret = new Vector2(810, 250);
                    break;
                case 7: ret = new Vector2(845, 225);
                    break;
                case 8: ret = new Vector2(885, 215);
                    break;
                case 9: ret = new Vector2(1045, 430);
                    break;
                case 10: ret = new Vector2(930, 110);
                    break;
                case 11: ret = new Vector2(1040, 105);
                    break;
                case 12: ret = new Vector2(295, 385);
                    break;
                case 13: ret = new Vector2(1035, 205);
                    break;
            }
            return ret;
        }

        public void DrawBack()
        {
            // Shifted back half a season and wrapped into [0,4), since % keeps the sign. For
            // example, season_f 0.2 gives -0.3 and then 3.7, so art 3 is drawn with art 0 over it
            // at alpha 0.7. A season's art is therefore shown alone at its midpoint and half
            // blended at its start.
            float ssn = (season_f - .5f) % 4;
            if (ssn < 0)
            {
                ssn += 4;
            }
            // Each flips between two animation frames, 40 and 32 times per season.
            int grassAnim = ((int)(ssn * 40)) % 2;
            int plantAnim = ((int)(ssn * 32)) % 2;

            int ssn_i = (int)ssn;
            int ssn_j = ssn_i + 1;
            ssn_j %= 4;
            float seasonFrac = ssn % 1;
            // The ground and plant layers draw the current season opaque and fade the next one in
            // on top.
            Color colour2 = new Color(1f, 1f, 1f, seasonFrac);
            

            Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            Globals.spriteBatch.Draw(Globals.data.worldOne[ssn_i, 0, grassAnim], Vector2.Zero, Color.White);
            Globals.spriteBatch.Draw(Globals.data.worldOne[ssn_j, 0, grassAnim], Vector2.Zero, colour2);

            float rainAmount = 0;
            // Rain fades in a triangle over ssn 1.35 to 2.35, peaking at 1.85, and the square root
            // widens it; for example, ssn 1.6 gives 0.5 and then about 0.71.
            if (ssn > 1.35 && ssn < 2.35)
            {
                rainAmount = 1 - (float)Math.Abs(1 - (ssn - 1.35f) * 2);
            }
            rainAmount = (float)Math.Sqrt(rainAmount);
            Color rainColour = new Color(1f, 1f, 1f, rainAmount);

            // Rain layers scroll with the season clock at different speeds; each is drawn twice,
            // one screen width apart, so the wrapped offset leaves no gap.
            float rain1 = season_f * 45000;
            float rain2 = season_f * 28500;
            rain1 %= Globals.SCREEN_WIDTH;
            rain2 %= Globals.SCREEN_WIDTH;

            Globals.spriteBatch.Draw(Globals.data.I_G_Rain[2], new Vector2(rain1, 0), rainColour);
            Globals.spriteBatch.Draw(Globals.data.I_G_Rain[2], new Vector2(rain1 - Globals.SCREEN_WIDTH, 0), rainColour);
            Globals.spriteBatch.Draw(Globals.data.I_G_Rain[1], new Vector2(rain2, 0), rainColour);
            Globals.spriteBatch.Draw(Globals.data.I_G_Rain[1], new Vector2(rain2 - Globals.SCREEN_WIDTH, 0), rainColour);
            
            Globals.spriteBatch.Draw(Globals.data.worldOne[ssn_i,1, plantAnim], Vector2.Zero, Color.White);
            Globals.spriteBatch.Draw(Globals.data.worldOne[ssn_j, 1, plantAnim], Vector2.Zero, colour2);

            //draw fire
            foreach (Fire f in fires)
            {
                Texture2D t = f.isPoison ? Globals.data.I_G_Poison : Globals.data.I_G_Fire;
                Vector2 origin = new Vector2(Globals.data.I_G_Fire.Width, Globals.data.I_G_Fire.Height);
                Globals.spriteBatch.Draw(t,
                    f.position,
                    null,
                    new Color(1f, 1f, 1f, f.alpha * 0.5f),
                    f.rot,
                    origin / 2f,
                    f.scale,
                    SpriteEffects.None,
                    0);
            }
            Globals.spriteBatch.End();

            //aura
            Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            // Auras go in a separate additive batch after the fires.
            foreach (Aura a in auras)
            {
                Vector2 originA = new Vector2(a.tex.Width, a.tex.Height) / 2;
                Globals.spriteBatch.Draw(a.tex, a.position, null, a.colour, 0f, originA, a.scale, SpriteEffects.None, 0);
            }
            Globals.spriteBatch.End();
        }

        public void DrawFront()
        {
            float rain1 = season_f * 66000;
            rain1 %= Globals.SCREEN_WIDTH;

            float ssn = (season_f - .5f) % 4;
            if (ssn < 0)
            {
                ssn += 4;
            }

            float seasonFrac = (ssn) % 1;

            int ssn_i = (int)ssn;
            int ssn_j = ssn_i + 1;
            ssn_j %= 4;

            // The front layer fades the current season out as the next fades in, unlike the back
            // layers, where the current one stays opaque.
            Color colour1 = new Color(1f, 1f, 1f, 1 - seasonFrac);
            Color colour2 = new Color(1f, 1f, 1f, seasonFrac);

            Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            Globals.spriteBatch.Draw(Globals.data.worldOne[ssn_i, 2, 0], Vector2.Zero, colour1);
            Globals.spriteBatch.Draw(Globals.data.worldOne[ssn_j, 2, 0], Vector2.Zero, colour2);
            
            float rainAmount = 0;
            if (ssn > 1.35 && ssn < 2.35)
            {
                rainAmount = 1 - (float)Math.Abs(1 - (ssn - 1.35f) * 2);
            }
            rainAmount = (float)Math.Sqrt(rainAmount);
            // Front rain is tripled and clamped to 1 so it reaches full opacity sooner: ssn 1.4
            // gives about 0.32, which becomes 0.95.
            rainAmount *= 3;
            rainAmount = MathHelper.Clamp(rainAmount, 0, 1);
            Color rainColour = new Color(1f, 1f, 1f, rainAmount);

            Globals.spriteBatch.Draw(Globals.data.I_G_Rain[0], new Vector2(rain1, 0), rainColour);
            Globals.spriteBatch.Draw(Globals.data.I_G_Rain[0], new Vector2(rain1 - Globals.SCREEN_WIDTH, 0), rainColour);


            //flowers
            foreach (Flower f in flowers)
            {
                Vector2 origin = new Vector2(Globals.data.I_G_Flower.Width, Globals.data.I_G_Flower.Height);
                // Flowers and leaves bob with their life, up to 2 pixels sideways and up to 4
                // pixels upward, since the absolute value is subtracted from Y.
                Globals.spriteBatch.Draw(Globals.data.I_G_Flower,
                    f.position - new Vector2((float)Math.Sin(f.life * 25) * 2f, (float)Math.Abs(Math.Sin(f.life * 30) * 4)),
                    null,
                        Color.White,
                        f.rotation,
                        origin / 2f,
                        f.scale * .5f,
                        SpriteEffects.None,
                        0);
            }

            //leaves
            foreach (Leaf l in leaves)
            {
                Vector2 origin = new Vector2(Globals.data.I_G_Leaf.Width, Globals.data.I_G_Leaf.Height);
                Globals.spriteBatch.Draw(Globals.data.I_G_Leaf,
                    l.position - new Vector2((float)Math.Sin(l.life * 25) * 2f, (float)Math.Abs(Math.Sin(l.life * 30) * 4)),
                    null,
                        Color.White,
                        l.rot,
                        origin / 2f,
                        l.scale,
                        SpriteEffects.None,
                        0);
            }

            //killem
            for (int i = 0; i < flowers.Count; i++)
			{
			    // Finished particles are removed after drawing, and i-- revisits the index that
			    // the next element shifts into.
			    if (!flowers[i].alive)
                    flowers.RemoveAt(i--);
            }
            for (int i = 0; i < leaves.Count; i++)
			{
			    if (!leaves[i].alive)
                    leaves.RemoveAt(i--);
            }
            for (int i = 0; i < fires.Count; i++)
            {
                if (fires[i].killme)
                    fires.RemoveAt(i--);
            }
            for (int i = 0; i < auras.Count; i++)
            {
                if (auras[i].killme)
                    auras.RemoveAt(i--);
            }

            Globals.spriteBatch.End();
        }

        /// <summary>
        /// Draws the distortion pass: the shimmer texture at each fire at twice its scale, and each
        /// aura's distortion texture.
        /// </summary>
        public void DrawDistort()
        {
            
            Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            //draw fire
            foreach (Fire f in fires)
            {
                Vector2 origin = new Vector2(Globals.data.E_D_Shimmer.Width, Globals.data.I_G_Fire.Height);
                Globals.spriteBatch.Draw(Globals.data.E_D_Shimmer,
                    f.position,
                    null,
                    new Color(1f, 1f, 1f, f.alpha * 0.5f),
                    f.rot,
                    origin / 2f,
                    f.scale * 2f,
                    SpriteEffects.None,
                    0);
            }

            //aura
            foreach (Aura a in auras)
            {
                Vector2 originA = new Vector2(a.tex.Width, a.tex.Height) / 2;
                // The distortion uses a third of the aura's alpha, on a copy of its colour, so the
                // stored colour drawn by DrawBack is left as it is.
                Color colourD = a.colour;
                colourD.A /= 3;
                Globals.spriteBatch.Draw(a.dtex, a.position, null, colourD, 0f, originA, a.scale, SpriteEffects.None, 0);
            }

            Globals.spriteBatch.End();
        }
    }

    
}
