/*
 * Drives whole matches to their end through the shared game and checks how the game screen closes
 * them. It covers slow motion at the time limit, podium places on a tie, a frozen clock, and the
 * delay before a finished round can be skipped. Tests shorten a round by writing the screen's
 * private timeLimit once the match has started.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace FrogSplat.Tests
{
    public class GameScreenTests : GameTest
    {
        public GameScreenTests(GameHost host) : base(host) { }

        [Fact]
        public void TheTimeLimitEndsTheRoundInSlowMotionThenTheMenuComesBack()
        {
            Host.Run(() => { Globals.options.killWin = false; Globals.options.timeLimit = 60; });
            StartMatch(1, 0);
            // Set after StartMatch so that this round runs out after 0.05 s.
            Host.Run(() => GameHost.SetField(Match, "timeLimit", 0.05f));
            double scale = 1;
            // timeScale is read in the same frame in which slowDown is first seen.
            Assert.True(Host.WaitUntil(() => { scale = Globals.time.timeScale; return Match.slowDown; }, 3));
            Assert.True(scale < 1, "time slows down");
            Assert.True(Host.WaitUntil(() => Match.gameFinished, 10));
            Host.Run(() => Globals.time.timeScale = 8);        // on past the ten seconds
            Assert.True(Host.WaitUntil(() => Globals.screens.screen == "MainMenu", 10));
            Host.Run(() => { Assert.Empty(Globals.players); Assert.DoesNotContain(true, Globals.options.playerActive); });
        }

        [Fact]
        public void ATieRanksOnlyTheFrogsInTheMatchAndTheFirstSkips()
        {
            Host.Run(() => { Globals.options.killWin = false; Globals.options.timeLimit = 60; });
            // No bots, and humans on seats two and three. The first of them ends on the podium's
            // top spot, (640, 265), with nobody scoring.
            StartMatch(0, 2, 3);
            Host.Run(() => { GameHost.SetField(Match, "timeLimit", 0.05f); Globals.options.endTimeScale = 100; });
            Assert.True(Host.WaitUntil(() => Match.gameFinished, 10));
            Host.Run(() =>
            {
                Assert.Equal(new Vector2(640, 265), P(2).Position);     // first of the two, nobody scoring
                Assert.Equal(new Vector2(560, 320), P(3).Position);
            });
            Host.Press(Keys.W);                                         // A on the first's pad, pad three
            Assert.Equal("MainMenu", Host.Run(() => Globals.screens.screen));
        }

        [Fact]
        public void AFrozenClockHoldsTheMatch()
        {
            StartMatch(1, 0);
            Host.Run(() => Globals.time.frozen = true);
            float gameTime = Host.Run(() => Globals.time.gameTime);
            Host.Frames(5);
            Assert.Equal(gameTime, Host.Run(() => Globals.time.gameTime));
        }

        [Fact]
        public void ABotsWinIsSkippedOnlyAfterThreeSeconds()
        {
            Host.Run(() => Globals.options.killLimit = 1);
            StartMatch(1, 0);
            // Seat 1 is the bot, and one kill reaches the kill limit of 1.
            Host.Run(() => { P(1).kills = 1; Match.CheckWinCondition(); });
            Assert.True(Host.WaitUntil(() => Match.gameFinished, 10));
            // Pressed before resTime passes 3, A leaves the results showing.
            Host.Press(Keys.A);
            Assert.Equal("Game", Host.Run(() => Globals.screens.screen));
            Assert.True(Host.WaitUntil(() => (float)GameHost.Field(Match, "resTime") > 3, 10));
            Host.Press(Keys.A);
            Assert.Equal("MainMenu", Host.Run(() => Globals.screens.screen));
        }
    }
}
