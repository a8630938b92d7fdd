using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FrogSplat.GameObjects;
using FrogSplat.GameObjects.PowerUps;
using Xunit;

namespace FrogSplat.Tests
{
    /// <summary>One test a job of shared/JOBS.md, driven by keys where a player would press them.</summary>
    public class JobTests : GameTest
    {
        public JobTests(GameHost host) : base(host) { }

        private Color SceneCentre()
        {
            var pixels = new Color[1280 * 720];
            Globals.screens.renderTarget.GetData(pixels);
            return pixels[360 * 1280 + 640];
        }

        [Fact]
        public void Job01_Start_OpensTheWindowAndTheSplashLogoFadesInAndOut()
        {
            Host.Run(() =>
            {
                Assert.Equal(1280, Globals.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(720, Globals.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight);
            });
            OpenSplash(true);
            Host.Frames(3);
            byte early = Host.Run(() => SceneCentre().G);
            Host.Run(() => Globals.time.timeScale = 4);
            Func<bool> after(float t) => () => (float)GameHost.Field(Globals.screens.GetScreen("Splashscreen"), "_screenTime") > t;
            Assert.True(Host.WaitUntil(after(2.5f), 10));
            byte full = Host.Run(() => SceneCentre().G);
            Assert.True(Host.WaitUntil(after(4.6f), 10));
            byte late = Host.Run(() => SceneCentre().G);
            Assert.True(Host.WaitUntil(() => Globals.screens.screen == "MainMenu", 10));
            Assert.True(early < full, "the logo fades in");
            Assert.True(late < full, "the logo fades out");
        }

        [Fact]
        public void Job02_SplashToMenu_OnStartOrAfterTheWait()
        {
            OpenSplash(false);
            Host.Frames(2);
            Host.Press(Keys.Z);     // Start on the fourth pad
            Host.Run(() =>
            {
                Assert.Equal("MainMenu", Globals.screens.screen);
                Assert.Equal(PlayerIndex.Four, Globals.activePlayer);
                Assert.True(Globals.activePlayerLocked);
                var music = (Cue[])GameHost.Field(Globals.audio, "seasonMusic");
                Assert.All(music, cue => Assert.True(cue.IsPlaying));
            });
            OpenSplash(true);
            Host.Frames(3);
            Assert.Equal("Splashscreen", Host.Run(() => Globals.screens.screen));
            Host.Run(() => Globals.time.timeScale = 10);
            Assert.True(Host.WaitUntil(() => Globals.screens.screen == "MainMenu", 5));
        }

        [Fact]
        public void Job03_ClaimTheMenu_ThePadThatPressesDrivesIt()
        {
            OpenMenu();
            Host.Run(() => Globals.activePlayerLocked = false);
            Host.Frames(2);
            Host.Press(Keys.P);     // B on the second pad
            Host.Run(() => { Assert.True(Globals.activePlayerLocked); Assert.Equal(PlayerIndex.Two, Globals.activePlayer); });
            Host.Press(Keys.Down);  // pad one is not the menu's pad now
            Assert.Equal("PlayMenu", MenuField("selectedButton").ToString());
            Host.Press(Keys.O);     // A on the second pad opens Play
            Assert.Equal("PlayGame", MenuField("menu").ToString());
        }

        [Fact]
        public void Job04_MainMenu_UpDownMoveTheLitLeafAOpensBGoesBack()
        {
            OpenMenu();
            foreach (var expected in new[] { "SettingsMenu", "HelpMenu", "Quit", "Buy", "PlayMenu" })
            {
                Host.Press(Keys.Down);
                Assert.Equal(expected, MenuField("selectedButton").ToString());
            }
            Host.Press(Keys.Up);
            Assert.Equal("Buy", MenuField("selectedButton").ToString());
            Host.Press(Keys.Up);
            Host.Press(Keys.Up);
            Assert.Equal("HelpMenu", MenuField("selectedButton").ToString());
            Assert.Equal("Actived", Host.Run(() => GameHost.Field(GameHost.Field(Menu, "help_button"), "status").ToString()));
            Host.Press(Keys.A);
            Assert.Equal("Help", MenuField("menu").ToString());
            Assert.True(Host.WaitUntil(() => (Vector2)GameHost.Field(Menu, "position") == new Vector2(265, 10), 5), "the sheet pans to the help page");
            Host.Press(Keys.B);
            Assert.Equal("Main", MenuField("menu").ToString());
            Assert.Equal("HelpMenu", MenuField("selectedButton").ToString());
        }

        [Fact]
        public void Job05_Lobby_PadsJoinAndLeaveXCyclesBotsAStarts()
        {
            OpenMenu();
            Host.Press(Keys.A);
            Assert.Equal("PlayGame", MenuField("menu").ToString());
            Host.Press(Keys.Enter);                     // pad one joins with Start
            Host.Run(() => Globals.options.playerActive[1] = true);   // a second human, joined on a pad
            Host.Press(Keys.Z);                         // the trial takes no third
            Assert.False(Host.Run(() => Globals.options.playerActive[3]));
            Host.Run(() => Globals.options.playerActive[1] = false);
            Host.Press(Keys.Z);
            Host.Run(() =>
            {
                Assert.True(Globals.options.playerActive[0] && Globals.options.playerActive[3]);
                Assert.Equal(1, Globals.options.numAI);  // trial: four frogs at most, less the two humans... of three
            });
            Host.Press(Keys.X);
            Assert.Equal(0, Host.Run(() => Globals.options.numAI));
            Host.Press(Keys.Down);                      // Game Settings is locked in the trial
            Assert.Equal("PlayGame", MenuField("menu").ToString());
            Host.Press(Keys.Y);                         // pad four leaves with B
            Host.Run(() => { Assert.False(Globals.options.playerActive[3]); Assert.Equal(1, Globals.options.numAI); });
            Host.Press(Keys.A);
            Assert.True(Host.WaitUntil(() => Globals.screens.screen == "Game", 30));
        }

        [Fact]
        public void Job06_GameSettings_FullVersionSlidersAndToggles()
        {
            Host.Run(() => Guide.IsTrialMode = false);
            OpenMenu();
            Host.Press(Keys.A);
            Host.Press(Keys.Down);
            Assert.Equal("AdvSettings", MenuField("menu").ToString());
            Assert.Equal("SeasonTime", MenuField("selectedButton").ToString());
            Host.Press(Keys.A);
            Assert.True((bool)MenuField("editSlider"));
            Host.Press(Keys.Right, 30);
            Assert.Equal(40f, Host.Run(() => Globals.options.seasonTime));
            Host.Press(Keys.B);
            Assert.False((bool)MenuField("editSlider"));
            Host.Press(Keys.Down);
            Host.Press(Keys.A);                         // hemisphere
            Host.Press(Keys.Down);
            Host.Press(Keys.A);                         // game type: time
            Host.Run(() => { Assert.True(Globals.options.SouthernHemisphere); Assert.False(Globals.options.killWin); });
            Host.Press(Keys.Down);
            Assert.Equal("TimeLimit", MenuField("selectedButton").ToString());
            Host.Press(Keys.A);
            Host.Press(Keys.Left, 30);
            Assert.Equal(60f, Host.Run(() => Globals.options.timeLimit));
            Host.Press(Keys.B);
            Host.Press(Keys.B);
            Assert.Equal("PlayGame", MenuField("menu").ToString());
        }

        [Fact]
        public void Job07_Settings_VolumesHeardAtOnceAndShowDate()
        {
            OpenMenu();
            Host.Press(Keys.Down);
            Host.Press(Keys.A);
            Assert.Equal("Settings", MenuField("menu").ToString());
            var music = Host.Run(() => (Cue[])GameHost.Field(Globals.audio, "seasonMusic"));
            Assert.True(Host.WaitUntil(() => music.Max(c => c.GetVariable("Volume")) > 50, 2));
            Host.Press(Keys.A);
            Host.Press(Keys.Left, 10);
            Assert.Equal(0f, Host.Run(() => Globals.options.musicVolume));
            Assert.True(Host.WaitUntil(() => music.All(c => c.GetVariable("Volume") == 0), 2), "the music volume is heard at once");
            Host.Press(Keys.B);
            Host.Press(Keys.Down);
            Host.Press(Keys.A);
            Host.Press(Keys.Left, 10);
            Assert.Equal(0f, Host.Run(() => Globals.options.soundVolume));
            Host.Press(Keys.B);
            Host.Press(Keys.Down);
            Host.Press(Keys.A);
            Assert.False(Host.Run(() => Globals.options.showDateInGame));
        }

        [Fact]
        public void Job08_Help_SixTabsSwitchedLeftAndRight()
        {
            OpenMenu();
            Host.Press(Keys.Down);
            Host.Press(Keys.Down);
            Host.Press(Keys.A);
            Assert.Equal("Help", MenuField("menu").ToString());
            Host.Press(Keys.Right);
            int tab = (int)MenuField("helpScreen");
            Assert.InRange(tab, 2, 6);
            Assert.True(Host.WaitUntil(() => ((float[])GameHost.Field(Menu, "helpTab"))[tab - 1] > 0.9f, 3), "the chosen tab comes down");
            Host.Press(Keys.Left);
            Assert.NotEqual(tab, (int)MenuField("helpScreen"));
        }

        [Fact]
        public void Job09_Quit_TrialBuyPageXAsksToBuyAQuits()
        {
            OpenMenu();
            Host.Press(Keys.Up);
            Host.Press(Keys.Up);
            Host.Press(Keys.A);
            Assert.Equal("Quit", Host.Run(() => Globals.screens.screen));
            Host.Run(() => Assert.True(Globals.game.IsActive));
            Assert.Contains("sign-in", Host.GuideOutput(() => Host.Press(Keys.X)));
            Assert.Equal("MainMenu", Host.Run(() => Globals.screens.screen));
            Host.Run(() => Globals.screens.ChangeScreen("Quit"));
            int exits = Host.ExitRequests;
            Host.Press(Keys.A);
            Assert.Equal(exits + 1, Host.ExitRequests);
        }
    }
}
