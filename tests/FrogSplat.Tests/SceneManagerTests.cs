/*
 * Checks SceneManager's season, calendar date, time left in the season, fire puffs and seasonal
 * leaves and flowers. At builds a fresh SceneManager and sets its private _season with
 * GameHost.SetField, so each case names a point in the year directly. The tests then read season,
 * season_f, date, TimeLeftInSeason, or the private leaves and flowers lists after one Update.
 */
using System.Collections;
using Microsoft.Xna.Framework;
using FrogSplat.GameObjects;
using Xunit;

namespace FrogSplat.Tests
{
    public class SceneManagerTests : GameTest
    {
        public SceneManagerTests(GameHost host) : base(host) { }

        private static SceneManager At(float season)
        {
            var scene = new SceneManager();
            GameHost.SetField(scene, "_season", season);
            return scene;
        }

        [Fact]
        public void TheHemisphereShiftsTheSeasonByHalfAYear()
        {
            Host.Run(() =>
            {
                Assert.Equal(Season.Winter, At(0.5f).season);
                // In the north, 0.5 gives season_f 2.5, two whole seasons ahead of _season.
                Assert.Equal(2.5f, At(0.5f).season_f);
                Globals.options.SouthernHemisphere = true;
                // In the south the same 0.5 is Summer, half a year from Winter, and 3.9 is Spring.
                Assert.Equal(Season.Summer, At(0.5f).season);
                Assert.Equal(Season.Spring, At(3.9f).season);
            });
        }

        [Fact]
        public void TheDateRunsFromDecemberIntoJanuary()
        {
            Host.Run(() =>
            {
                Assert.Equal(Month.December, At(0f).date.month);
                // Each unit of _season spans three months: 0 is December 1, 0.34 has passed a
                // third into January, 0.5 is halfway through January on day 16, and 3.9 falls in
                // November.
                Assert.Equal(1, At(0f).date.day);
                Assert.Equal(Month.December, At(0.3f).date.month);
                Assert.Equal(Month.January, At(0.34f).date.month);
                Assert.Equal(16, At(0.5f).date.day);
                Assert.Equal(Month.November, At(3.9f).date.month);
            });
        }

        [Fact]
        public void TimeLeftInSeasonScalesTheRestOfTheSeason()
        {
            Host.Run(() =>
            {
                Globals.options.seasonTime = 60;
                // At 0.25 three quarters of the season remain: 0.75 × 60 = 45, checked to three
                // places.
                Assert.Equal(45f, At(0.25f).TimeLeftInSeason(), 3);
            });
        }

        [Fact]
        public void AFirePuffTravelsWithItsVelocity()
        {
            Host.Run(() =>
            {
                // No waft and no rise, so only the velocity moves it: ten steps of 600 px/s.
                var puff = new Fire(0, new Vector2(100, 100), 0, 0, 1, 0, false, new Vector2(600, 0));
                for (int i = 1; i <= 10; i++)
                    puff.Update(i * 0.001f);
                // The bounds use Globals.time.elapsed, not the values passed to Update, and allow
                // between eight and ten steps of it.
                Assert.InRange(puff.position.X, 100 + 8 * 600 * Globals.time.elapsed, 100 + 10 * 600 * Globals.time.elapsed);
            });
        }

        [Fact]
        public void AutumnDropsLeavesSpringGrowsFlowersWinterNeither()
        {
            Host.Run(() =>
            {
                Globals.options.SouthernHemisphere = true;
                // In the south, 1.2 is autumn, 3.2 is spring and 2.2 is winter.
                foreach (var (season, leaves, flowers) in new[] { (1.2f, true, false), (3.2f, false, true), (2.2f, false, false) })
                {
                    var scene = At(season);
                    // A single Update is enough for leaves or flowers to appear.
                    scene.Update();
                    // The private leaves and flowers lists are read as ICollection only to count
                    // them.
                    Assert.Equal(leaves, ((ICollection)GameHost.Field(scene, "leaves")).Count > 0);
                    Assert.Equal(flowers, ((ICollection)GameHost.Field(scene, "flowers")).Count > 0);
                }
            });
        }
    }
}
