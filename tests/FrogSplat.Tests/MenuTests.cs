/*
 * Drives the game's menus through the shared test host and checks what each key press or call
 * leaves behind. Host.Press sends a key, Host.Run runs code through the host and returns its
 * result, and the private menu fields are read with MenuField or written with GameHost.SetField.
 * Tests that depend on the version set Guide.IsTrialMode first, then open the menu and follow a
 * fixed key sequence, so each expected value rests on the buttons chosen before it.
 */
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace FrogSplat.Tests
{
    public class MenuTests : GameTest
    {
        public MenuTests(GameHost host) : base(host) { }

        [Fact]
        public void TheFullVersionHasNoBuyAndUpToFourFrogs()
        {
            Host.Run(() => Guide.IsTrialMode = false);
            OpenMenu();
            // The menu opens on PlayMenu, since Down returns there, and Up wraps straight to Quit,
            // so no Buy button sits between them in the full version.
            Host.Press(Keys.Up);
            Assert.Equal("Quit", MenuField("selectedButton").ToString());
            Host.Press(Keys.Down);
            Assert.Equal("PlayMenu", MenuField("selectedButton").ToString());
            Host.Press(Keys.A);
            Host.Press(Keys.Enter);
            // The play menu, confirmed with Enter, starts with three bots.
            Assert.Equal(3, Host.Run(() => Globals.options.numAI));
            Host.Press(Keys.X);
            Assert.Equal(1, Host.Run(() => Globals.options.numAI));    // 3 + 1 wraps to 0, and one human needs a bot
        }

        [Fact]
        public void BackGoesToTheParentMenuByItsNumber()
        {
            OpenMenu();
            Host.Press(Keys.Down);
            // Down moves from PlayMenu to SettingsMenu, and A opens that button's menu.
            Host.Press(Keys.A);
            Assert.Equal("Settings", MenuField("menu").ToString());
            Host.Press(Keys.B);
            Assert.Equal("Main", MenuField("menu").ToString());
            // Back restores the button that led into Settings, not the main menu's first button.
            Assert.Equal("SettingsMenu", MenuField("selectedButton").ToString());
        }

        [Fact]
        public void TheKillLimitStepsOnlyPastAFifthAndStaysInRange()
        {
            OpenMenu();
            Host.Run(() =>
            {
                // ChangeSliderValue is private, so it is fetched by reflection and invoked with a
                // float change.
                var change = Menu.GetType().GetMethod("ChangeSliderValue", BindingFlags.Instance | BindingFlags.NonPublic);
                // The KillLimit value is read as a static field of the enum type that
                // selectedButton already holds.
                GameHost.SetField(Menu, "selectedButton", GameHost.Field(Menu, "selectedButton").GetType().GetField("KillLimit").GetValue(null));
                // A change of 0.1 leaves the limit at 10, while 0.5 moves it to 11, one step.
                change.Invoke(Menu, new object[] { 0.1f });
                Assert.Equal(10, Globals.options.killLimit);
                change.Invoke(Menu, new object[] { 0.5f });
                Assert.Equal(11, Globals.options.killLimit);
                // At 50 a full change of 1 leaves the limit at 50, its upper end.
                Globals.options.killLimit = 50;
                change.Invoke(Menu, new object[] { 1f });
                Assert.Equal(50, Globals.options.killLimit);
                // The volume is set to 3 by hand, and a zero change with KillLimit selected still
                // brings it back to 1.
                Globals.options.musicVolume = 3;
                change.Invoke(Menu, new object[] { 0f });
                Assert.Equal(1f, Globals.options.musicVolume);         // every setting is clamped
            });
        }

        [Fact]
        public void TheFullVersionsQuitExitsAtOnce()
        {
            Host.Run(() => Guide.IsTrialMode = false);
            // ExitRequests is read before the quit so that only a new exit request counts.
            int exits = Host.ExitRequests;
            Host.Run(() => Globals.screens.ChangeScreen("Quit"));
            Assert.True(Host.ExitRequests > exits);
            // The menu is opened again after the exit request.
            OpenMenu();
        }

        [Fact]
        public void BuyGameAsksForTheDialogThatFitsTheGamer()
        {
            // With nobody signed in at PlayerIndex.One, the guide asks for a sign-in.
            Assert.Contains("sign-in", Host.GuideOutput(() => Globals.game.BuyGame(PlayerIndex.One)));
            var gamer = new SignedInGamer();
            Gamer.SignedInGamers[PlayerIndex.One] = gamer;
            // A signed-in gamer without the purchase privilege gets the refusal message.
            Assert.Contains("Your account can't buy content.", Host.GuideOutput(() => Globals.game.BuyGame(PlayerIndex.One)));
            gamer.Privileges.AllowPurchaseContent = true;
            string said = Host.GuideOutput(() => Globals.game.BuyGame(PlayerIndex.One));
            Assert.Contains("marketplace", said);
            // Once purchases are allowed, the output is a single line, so the marketplace prompt
            // comes with no sign-in or refusal message.
            Assert.Single(said.Trim().Split('\n'));
        }

        [Fact]
        public void LoadingFillsFreeSeatsWithBotsInSeatOrder()
        {
            StartMatch(1, 0, 2);
            Host.Run(() =>
            {
                // Seats 0 to 2 are active and seat 3 stays empty; the one bot takes seat 1, the
                // first seat that no human holds.
                Assert.Equal(new[] { true, true, true, false }, Globals.options.playerActive);
                Assert.True(P(1).isComputerControlled);
                Assert.False(P(0).isComputerControlled || P(2).isComputerControlled || P(3).isComputerControlled);
                Assert.Equal(1, Globals.options.numAI);
            });
        }
    }
}
