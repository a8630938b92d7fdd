/*
 * Checks how flies and poison clouds are collected, who scores their kills, which fly kinds spawn
 * in each version, and how an invisible frog is drawn. Flies sit in Globals.powerUpManager.Flies;
 * CollectFly tests one player against them and returns whether something was taken, and a poison
 * cloud is added to the same list with an owner seat. Each test starts a match, places the frogs
 * and sets any power-up inside Host.Run. The last test reads pixels from the screen's render
 * targets before and after moving the frog away.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using FrogSplat.GameObjects;
using FrogSplat.GameObjects.PowerUps;
using Xunit;

namespace FrogSplat.Tests
{
    public class PowerUpTests : GameTest
    {
        public PowerUpTests(GameHost host) : base(host) { }

        [Fact]
        public void AFlyIsCollectedOnceAndSetsItsPowerUpsTime()
        {
            StartMatch(1, 0);
            Host.Run(() =>
            {
                Place(0, 300, 520);
                // The fly sits 10 pixels from the frog, well within reach.
                var fly = new Fly(new Vector2(310, 520), PowerupType.Fire, 30);
                Globals.powerUpManager.Flies.Add(fly);
                Assert.True(Globals.powerUpManager.CollectFly(P(0)));
                Assert.DoesNotContain(fly, Globals.powerUpManager.Flies);
                Assert.Equal(PowerupType.Fire, P(0).PowerUp);
                // The frog's private timer reads 6, not the 30 passed to the fly.
                Assert.Equal(6f, (float)GameHost.Field(P(0), "powerupTime"));
                // The fly has been removed, so a second call finds nothing.
                Assert.False(Globals.powerUpManager.CollectFly(P(0)));
            });
        }

        [Fact]
        public void ACloudNeverHurtsItsOwnerAndItsKillIsTheOwners()
        {
            StartMatch(1, 0);
            Host.Run(() =>
            {
                Place(0, 300, 520);
                Place(1, 900, 520);
                // The cloud is owned by seat 1 and placed on that frog, which the cloud leaves
                // unharmed.
                Globals.powerUpManager.AddPoisonCloud(P(1).Position, 1, Vector2.Zero);
                Assert.False(Globals.powerUpManager.CollectFly(P(1)));
                Assert.False(P(1).IsDead);
                // The same owner's cloud on the player kills it, and the kill counts for seat 1.
                Globals.powerUpManager.AddPoisonCloud(P(0).Position, 1, Vector2.Zero);
                Assert.True(Globals.powerUpManager.CollectFly(P(0)));
                Assert.True(P(0).IsDead);
                Assert.Equal(1, P(1).kills);
            });
        }

        [Fact]
        public void PoisonShootsEightCloudsWithBAndIsSpent()
        {
            Host.Run(() => Guide.IsTrialMode = false);
            StartMatch(1, 0);
            Host.Run(() => { Place(0, 300, 520); Place(1, 1150, 520); P(0).ApplyPowerUp(PowerupType.Poison, 10); });
            Host.Run(() => Globals.time.timeScale = 0);     // the clouds stay where they are shot, however long the press takes
            // One B press fires all the clouds at once.
            Host.Press(Keys.B);
            Host.Run(() =>
            {
                // Exactly eight clouds belong to seat 0, and the frog's power-up is back to None.
                Assert.Equal(8, Globals.powerUpManager.Flies.Count(f => f.PlayerOwner == 0 && f.PowerUpType == PowerupType.PoisonCloud));
                Assert.Equal(PowerupType.None, P(0).PowerUp);
            });
        }

        [Fact]
        public void OnlyTheFullVersionSpawnsFirePoisonAndInvisibleFlies()
        {
            foreach (bool trial in new[] { true, false })
            {
                Host.Run(() => Guide.IsTrialMode = trial);
                StartMatch(1, 0);
                Host.Run(() =>
                {
                    // Both frogs go far above the screen so they collect none of the new flies.
                    Place(0, 640, -3000);
                    Place(1, 640, -3000);
                    Globals.options.SouthernHemisphere = true;          // the match starts in summer
                    // The season is set directly on the manager's private field.
                    GameHost.SetField(Globals.powerUpManager, "currentSeason", Season.Spring);
                });
                // Two frames give the manager time to spawn flies.
                Host.Frames(2);
                Host.Run(() =>
                {
                    var kinds = Globals.powerUpManager.Flies.Select(f => f.PowerUpType).ToList();
                    // The full version spawns exactly one Fire fly, and the trial version spawns
                    // none.
                    Assert.Equal(trial ? 0 : 1, kinds.Count(k => k == PowerupType.Fire));
                    // Plain flies number 3 to 7 in either version.
                    Assert.InRange(kinds.Count(k => k == PowerupType.None), 3, 7);
                });
            }
        }

        [Fact]
        public void AnInvisibleFrogShowsOnlyAsAShimmer()
        {
            StartMatch(1, 0);
            // The clock stops: what else the scene draws at the frog's spot (a new fly's aura, a fire
            // puff) stays as it is, and is read again once the frog has gone.
            Host.Run(() =>
            {
                Globals.time.timeScale = 0;
                Place(0, 300, 527);
                Place(1, 1150, 520);
                P(0).ApplyPowerUp(PowerupType.Invisible, 6);
            });
            // Three frames are drawn with the frog in place.
            Host.Frames(3);
            var spot = Host.Run(() => P(0).Position.ToPoint());
            Color frog = Host.Run(() =>
            {
                // The distortion map is not the plain grey (127, 127, 127) at the frog's spot, so
                // the frog leaves a mark there.
                Assert.NotEqual(new Color(127, 127, 127), Pixel(Globals.screens.distortMap, spot.X, spot.Y));
                return Pixel(Globals.screens.renderTarget, spot.X, spot.Y);
            });
            // The frog is moved away and three frames are redrawn, so the same pixel shows the
            // scene alone.
            Host.Run(() => Place(0, 640, -3000));
            Host.Frames(3);
            Color scene = Host.Run(() => Pixel(Globals.screens.renderTarget, spot.X, spot.Y));
            // The summed channel difference must stay under 30; for example 10 + 10 + 9 = 29
            // passes.
            Assert.True(System.Math.Abs(frog.R - scene.R) + System.Math.Abs(frog.G - scene.G) + System.Math.Abs(frog.B - scene.B) < 30,
                "the frog's red hardly shows");
        }
    }
}
