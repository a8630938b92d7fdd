/*
 * Plays short matches through the host and checks how frogs kill each other, where they respawn,
 * how bots leave branches and how the ground slides in winter. Each test starts a match with
 * StartMatch, places frogs and sets their state inside Host.Run, then lets frames pass with
 * Host.Frames or Host.WaitUntil, whose second argument bounds the wait. Results are read back
 * through P(seat), and a y value that grows downward puts larger values lower on the screen.
 */
using Microsoft.Xna.Framework;
using FrogSplat.GameObjects;
using FrogSplat.GameObjects.PowerUps;
using Xunit;

namespace FrogSplat.Tests
{
    public class PlayerTests : GameTest
    {
        public PlayerTests(GameHost host) : base(host) { }

        [Fact]
        public void TheFrogOnTopWinsWhicheverOfTheTwoChecks()
        {
            StartMatch(1, 0);
            Host.Run(() =>
            {
                Place(0, 640, 500);
                // The bot starts 60 pixels above the player, at the same x.
                Place(1, 640, 440);
                P(1).entity.velocity.Y = -400;     // the bot comes down on the player
            });
            Assert.True(Host.WaitUntil(() => P(0).IsDead, 3));
            // The kill is credited to the frog on top, and the frog below gets none.
            Host.Run(() => { Assert.Equal(1, P(1).kills); Assert.False(P(1).IsDead); Assert.Equal(0, P(0).kills); });
        }

        [Fact]
        public void FireBeatsNoFireAndTwoFiresPassThrough()
        {
            StartMatch(1, 0);
            Host.Run(() =>
            {
                Place(0, 600, 520);
                Place(1, 620, 520);
                P(0).ApplyPowerUp(PowerupType.Fire, 6);
                // Both frogs carry Fire for 6 and start 20 pixels apart, so they touch.
                P(1).ApplyPowerUp(PowerupType.Fire, 6);
            });
            Host.Frames(10);
            // After ten frames both are alive; then the bot loses its fire and both are placed
            // together again.
            Host.Run(() => { Assert.False(P(0).IsDead || P(1).IsDead); P(1).ApplyPowerUp(PowerupType.None, 0); Place(1, 620, 520); Place(0, 600, 520); });
            Assert.True(Host.WaitUntil(() => P(1).IsDead, 3));
            // The frog that kept its fire wins and scores the kill.
            Host.Run(() => { Assert.Equal(1, P(0).kills); Assert.False(P(0).IsDead); });
        }

        [Fact]
        public void TheDeadRespawnInAQuarterNobodyHolds()
        {
            // Four frogs: the player plus three others, placed one in each of three quarters split
            // at x 640 and y 360.
            StartMatch(3, 0);
            Host.Run(() =>
            {
                Place(1, 300, 100);      // top left
                Place(2, 1000, 100);     // top right
                Place(3, 300, 500);      // bottom left
                P(0).KillPlayer();
                // A respawn time of 0.01 brings the dead frog back almost at once.
                P(0).timeTillRespawn = 0.01f;
            });
            Assert.True(Host.WaitUntil(() => !P(0).IsDead, 3));
            Host.Run(() => Assert.True(P(0).Position.X >= 640 && P(0).Position.Y >= 360, "the bottom right quarter"));
        }

        [Fact]
        public void ABotWalksOffTheEndOfItsBranchTowardItsTarget()
        {
            // The bot's start on a branch, its still target's spot, and the branch's height.
            foreach (var (bot, target, branch) in new[] {
                (new Vector2(300, 368), new Vector2(200, 528), 400f),     // left branch, target on the ground
                (new Vector2(300, 128), new Vector2(200, 528), 160f),     // top left branch, target on the ground
                (new Vector2(950, 80), new Vector2(1100, 408), 112f) })   // very top branch, target on the right branch
            {
                StartMatch(1, 0);
                // The start time is taken from the game clock so the wait can stop after 5 game
                // seconds.
                float start = Host.Run(() => { Place(0, target.X, target.Y); Place(1, bot.X, bot.Y); return Globals.time.time; });
                // The wait ends when the bot drops below its branch or the time runs out, and the
                // result is checked on the next line.
                Host.WaitUntil(() => P(1).Position.Y > branch || Globals.time.time > start + 5, 30);
                Assert.True(Host.Run(() => P(1).Position.Y) > branch, "the bot leaves the branch at " + bot);
            }
        }

        [Fact]
        public void WinterGroundIsSlippery()
        {
            // Runs a fresh match and returns how far the player moves from x 300 in 0.3 game
            // seconds.
            float Slide(bool winter)
            {
                StartMatch(1, 0);
                float start = Host.Run(() =>
                {
                    Globals.options.SouthernHemisphere = !winter;     // the match starts in northern winter
                    Place(1, 1150, 520);
                    Place(0, 300, 527);
                    // The frog is forced onto the ground so the slide starts from a run on the
                    // ground, not a fall.
                    P(0).entity.entityState = EntityState.OnGround;
                    P(0).entity.velocity.X = -300;                   // running right
                    return Globals.time.time;
                });
                float x = 0;
                // x is refreshed on every poll, so the value read last, at the time limit, is
                // kept.
                Host.WaitUntil(() => { x = P(0).Position.X; return Globals.time.time > start + 0.3f; }, 10);
                return x - 300;
            }
            // A winter slide must be more than twice as long as a slide in another season.
            Assert.True(Slide(true) > 2 * Slide(false));
        }
    }
}
