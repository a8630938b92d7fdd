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
            Host.Run(() => GameHost.SetField(Match, "timeLimit", 0.05f));
            double scale = 1;
            Assert.True(Host.WaitUntil(() => { scale = Globals.time.timeScale; return Match.slowDown; }, 3));
            Assert.True(scale < 1, "time slows down");
            Assert.True(Host.WaitUntil(() => Match.gameFinished, 10));
            Host.Run(() => Globals.time.timeScale = 8);        // on past the ten seconds
            Assert.True(Host.WaitUntil(() => Globals.screens.screen == "MainMenu", 10));
            Host.Run(() => { Assert.Empty(Globals.players); Assert.DoesNotContain(true, Globals.options.playerActive); });
        }

        [Fact]
        public void ABotsWinIsSkippedOnlyAfterThreeSeconds()
        {
            Host.Run(() => Globals.options.killLimit = 1);
            StartMatch(1, 0);
            Host.Run(() => { P(1).kills = 1; Match.CheckWinCondition(); });
            Assert.True(Host.WaitUntil(() => Match.gameFinished, 10));
            Host.Press(Keys.A);
            Assert.Equal("Game", Host.Run(() => Globals.screens.screen));
            Assert.True(Host.WaitUntil(() => (float)GameHost.Field(Match, "resTime") > 3, 10));
            Host.Press(Keys.A);
            Assert.Equal("MainMenu", Host.Run(() => Globals.screens.screen));
        }
    }
}
