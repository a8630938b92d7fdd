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
    }
}
