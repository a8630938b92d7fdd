/*
 * Draws the in-game overlay: the calendar date with the day number rolling from the old value to
 * the new, a kill panel in a screen corner for each active player, and a 3-2-1 start countdown.
 * Update and Draw share day and dayT: Update starts a roll when the scene date's day differs from
 * day, drives dayT to 1 and then commits the new day, while Draw uses both to place, scale and
 * fade the two numbers. Draw opens and closes its own sprite batch.
 */
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using FrogSplat.Screens;

namespace FrogSplat.GameObjects
{
    class HUD
    {
        GameScreen game;

        /// <summary>
        /// Day number being rolled away from; it catches up to the scene date only when a roll
        /// finishes.
        /// </summary>
        int day = -1;
        /// <summary>
        /// Roll progress from 0 to 1; at 1 the display is settled.
        /// </summary>
        float dayT = 0;

        public HUD(GameScreen game)
        {
            this.game = game;

            day = game.world.sceneManager.date.day;
        }

        public void Update()
        {
            Date date = game.world.sceneManager.date;
            // A new roll starts only after the previous one has ended; changes made during a roll
            // are absorbed when day is committed.
            if (date.day != day && dayT >= 1)
            {
                dayT = 0;
            }

            if (dayT < 1)
            {
                // Advances ten times tfs per call, e.g. a tfs of 0.016 adds 0.16, so the roll
                // reaches 1 on the seventh call.
                dayT += 10 * Globals.time.tfs;
            }

            if (dayT < 0)
            {
                dayT = 0;
            }
            // Clamping keeps the scales and alphas Draw derives from dayT within 0 to 1; reaching
            // 1 also commits the new day.
            if (dayT >= 1)
            {
                dayT = 1;
                day = date.day;
            }
        }

        public void Draw(List<Player> players)
        {
            Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            if (Globals.options.showDateInGame)
            {
                // Date in the middle
                Date date = game.world.sceneManager.date;

                Vector2 originMonth = Globals.data.F_chubby40.MeasureString(date.month.ToString()) / 2;

                originMonth.X = (int)originMonth.X;
                originMonth.Y = (int)originMonth.Y;

                Globals.spriteBatch.DrawString(Globals.data.F_chubby40, date.month.ToString(), new Vector2(580, 680), Color.White, 0, originMonth, 1, SpriteEffects.None, 0);

                Vector2 MsDay = Globals.data.F_chubby40.MeasureString(day.ToString());
                Vector2 ScaleMDay = new Vector2(1, 1 - dayT);

                Vector2 MsDay2 = Globals.data.F_chubby40.MeasureString(date.day.ToString());
                Vector2 ScaleMDay2 = new Vector2(1, (dayT));

                // The old number is centred around (720, 680) and squashed to 1 - dayT of its
                // height; the new one starts right below that squashed height and grows to dayT,
                // e.g. height 40 and dayT 0.25 give an old number 30 tall and a new one starting
                // 30 lower and 10 tall, so it rolls up from underneath while fading in.
                Vector2 originDay = new Vector2(720 - MsDay.X / 2, 680 - MsDay.Y/2);
                Vector2 originDay2 = originDay;
                originDay2.Y += MsDay.Y * (ScaleMDay.Y);

                originDay2.X = 720 - MsDay2.X / 2;

                originDay.X = (int)originDay.X;
                originDay.Y = (int)originDay.Y;

                originDay2.X = (int)originDay2.X;
                originDay2.Y = (int)originDay2.Y;

                Color c = new Color(1, 1, 1, (1 - dayT));
                Color c2 = new Color(1, 1, 1, dayT);

                Globals.spriteBatch.DrawString(Globals.data.F_chubby40, day.ToString(), originDay, c, 0, Vector2.Zero, ScaleMDay, SpriteEffects.None, 0);
                Globals.spriteBatch.DrawString(Globals.data.F_chubby40, date.day.ToString(), originDay2, c2, 0, Vector2.Zero, ScaleMDay2, SpriteEffects.None, 0);
            }

            if (Globals.players != null)
            {
                // Highest kill count in the list; this needs at least one player, and every player
                // sharing it gets a crown, including everyone at zero kills.
                int winningPlayersKills = Globals.players.OrderByDescending(player => player.kills).ToArray()[0].kills;

                for (int i = 0; i < Globals.players.Count; i++)
                {
                    if (Globals.players[i] != null && Globals.options.playerActive[i])
                    {
                        Vector2 origin = Vector2.Zero;
                        // i % 2 picks x 40 or 1040 and i / 2 picks y 0 or 620, so player index 3
                        // sits at (1040, 620).
                        origin.X = (1000 * (i % 2) + 40);
                        origin.Y = (620 * (i / 2));
                        Globals.spriteBatch.Draw(Globals.data.PlayerKillCounter, origin, null, new Color(1, 1, 1, 0.5f), 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                        Globals.spriteBatch.Draw(Globals.data.playerSprite[i], origin + new Vector2(45, 45), new Rectangle((int)Globals.players[i].entity.frame * 64, Globals.players[i].entity.animation * 64, 64, 64), new Color(1, 1, 1, 0.5f), 0, new Vector2(64, 64) * 0.5f, 1, Globals.players[i].entity.facingRight ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0);

                        // Adding 1 before truncating rounds up: 2.3 left shows 3 in red, 1.4 shows
                        // 2 in orange and 0.3 shows 1 in green.
                        int respawn = (int)(Globals.players[i].timeTillRespawn + 1);
                        if (Globals.players[i].timeTillRespawn > 0)
                        {
                            Color c = Color.Red;
                            if (respawn == 2)
                            {
                                c = Color.Orange;
                            }
                            if (respawn == 1)
                            {
                                c = Color.LimeGreen;
                            }
                            Globals.spriteBatch.DrawString(Globals.data.F_chubby40, respawn.ToString(), origin + new Vector2(45, 55), c, 0, Globals.data.F_chubby40.MeasureString(respawn.ToString()) * 0.5f, 1, SpriteEffects.None, 0);
                        }                        

                        string txt = Globals.players[i].kills.ToString();
                        Globals.spriteBatch.DrawString(Globals.data.F_chubby40, txt, origin + new Vector2(150, 55), Color.White, 0, Globals.data.F_chubby40.MeasureString(txt) * 0.5f, 1 , SpriteEffects.None, 0);

                        if (Globals.players[i].kills == winningPlayersKills)
                        {
                            Globals.spriteBatch.Draw(Globals.data.I_G_Crown, origin + new Vector2(90, 45), Color.White);
                        }

                    }

                }

                // Drawn at four times size in the screen centre while gameTime is under 3: 0.5
                // shows 3 in red, 1.2 shows 2 in orange, 2.9 shows 1 in green.
                if (Globals.time.gameTime < 3)
                {
                    Color c = Color.Red;
                    if ((3 - (int)Globals.time.gameTime) == 2)
                    {
                        c = Color.Orange;
                    }
                    if ((3 - (int)Globals.time.gameTime) == 1)
                    {
                        c = Color.Green;
                    }
                    Globals.spriteBatch.DrawString(Globals.data.F_chubby40, (3 - (int)Globals.time.gameTime).ToString(), new Vector2(640, 360), c, 0, Globals.data.F_chubby40.MeasureString((3 - (int)Globals.time.gameTime).ToString()) * 0.5f, 4, SpriteEffects.None, 0);
                }

            }

            Globals.spriteBatch.End();
        }


    }
}
