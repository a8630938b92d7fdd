/*
 * Plays through the game's features one fact at a time, mostly by pushing keys as a player would
 * and reading the game's state inside frames. Each test starts from the state that GameTest's
 * constructor resets: the trial, with nobody signed in on pad one. Each reaches its screen through
 * OpenSplash, OpenMenu or StartMatch. Pad buttons that no key maps to go through
 * ControlsTests.SendButton, and private fields are read and written by reflection.
 */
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

        [Fact]
        public void Job01_Start_OpensTheWindowAndTheSplashLogoFadesInAndOut()
        {
            Host.Run(() =>
            {
                // The back buffer is 1280 × 720, so (640, 360), which is read below, is the centre
                // of the screen.
                Assert.Equal(1280, Globals.graphics.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(720, Globals.graphics.GraphicsDevice.PresentationParameters.BackBufferHeight);
            });
            OpenSplash(true);
            Host.Run(() => Globals.time.timeScale = 0);     // the clock stands still while each moment is drawn
            byte At(float t)
            {
                // Setting the splash's start time t seconds before now shows the logo as it looks
                // t seconds in. Two frames draw it, and then the green of the centre pixel is
                // read.
                Host.Run(() => GameHost.SetField(Globals.screens.GetScreen("Splashscreen"), "_sStartTime", Globals.time.time - t));
                Host.Frames(2);
                return Host.Run(() => Pixel(Globals.screens.renderTarget, 640, 360).G);
            }
            // The moments are one, three and 4.6 seconds in, and the middle one must be brighter
            // than both.
            byte early = At(1), full = At(3), late = At(4.6f);
            // A running clock lets the splash's wait end and the menu open before the fades are
            // asserted.
            Host.Run(() => Globals.time.timeScale = 4);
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
                // By the time the menu is reached, every season cue is playing.
                var music = (Cue[])GameHost.Field(Globals.audio, "seasonMusic");
                Assert.All(music, cue => Assert.True(cue.IsPlaying));
            });
            // Locked this time, so with no press the splash stays for three frames. It moves on
            // only when its wait runs out, which a time scale of 10 speeds up.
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
            // Unlocked, the menu belongs to whichever pad presses first.
            Host.Run(() => Globals.activePlayerLocked = false);
            Host.Frames(2);
            Host.Press(Keys.P);     // B on the second pad
            Host.Run(() => { Assert.True(Globals.activePlayerLocked); Assert.Equal(PlayerIndex.Two, Globals.activePlayer); });
            Host.Press(Keys.Down);  // pad one is not the menu's pad now
            // The arrow keys act for pad one, so the lit button has not moved from PlayMenu.
            Assert.Equal("PlayMenu", MenuField("selectedButton").ToString());
            Host.Press(Keys.O);     // A on the second pad opens Play
            Assert.Equal("PlayGame", MenuField("menu").ToString());
            // No key is mapped to Start on pad two, so it is queued straight into that pad's
            // events, and it seats pad two in the lobby.
            ControlsTests.SendButton(Host, PlayerIndex.Two, Buttons.Start);
            Assert.True(Host.Run(() => Globals.options.playerActive[1]));
            Host.Press(Keys.P);     // the second pad leaves with B
            Assert.False(Host.Run(() => Globals.options.playerActive[1]));
            // B gives up the seat without leaving the lobby.
            Assert.Equal("PlayGame", MenuField("menu").ToString());
        }

        [Fact]
        public void Job04_MainMenu_UpDownMoveTheLitLeafAOpensBGoesBack()
        {
            OpenMenu();
            // Down walks PlayMenu → SettingsMenu → HelpMenu → Quit → Buy and then wraps back to
            // PlayMenu.
            foreach (var expected in new[] { "SettingsMenu", "HelpMenu", "Quit", "Buy", "PlayMenu" })
            {
                Host.Press(Keys.Down);
                Assert.Equal(expected, MenuField("selectedButton").ToString());
            }
            // Up walks the same ring backwards: Buy, then Quit, then HelpMenu.
            Host.Press(Keys.Up);
            Assert.Equal("Buy", MenuField("selectedButton").ToString());
            Host.Press(Keys.Up);
            Host.Press(Keys.Up);
            Assert.Equal("HelpMenu", MenuField("selectedButton").ToString());
            Assert.Equal("Actived", Host.Run(() => GameHost.Field(GameHost.Field(Menu, "help_button"), "status").ToString()));
            Host.Press(Keys.A);
            Assert.Equal("Help", MenuField("menu").ToString());
            // Opening Help pans the menu's sheet until its position is (265, 10).
            Assert.True(Host.WaitUntil(() => (Vector2)GameHost.Field(Menu, "position") == new Vector2(265, 10), 5), "the sheet pans to the help page");
            Host.Press(Keys.B);
            Assert.Equal("Main", MenuField("menu").ToString());
            // Back on the main menu, the leaf that was last opened stays lit.
            Assert.Equal("HelpMenu", MenuField("selectedButton").ToString());
        }

        [Fact]
        public void Job05_Lobby_PadsJoinAndLeaveXCyclesBotsAStarts()
        {
            OpenMenu();
            Host.Press(Keys.A);
            Assert.Equal("PlayGame", MenuField("menu").ToString());
            Host.Press(Keys.Enter);                     // pad one joins with Start
            // Seat two is filled directly, as a second human.
            Host.Run(() => Globals.options.playerActive[1] = true);   // a second human, joined on a pad
            Host.Press(Keys.Z);                         // the trial takes no third
            Assert.False(Host.Run(() => Globals.options.playerActive[3]));
            Host.Run(() => Globals.options.playerActive[1] = false);
            Host.Press(Keys.Z);
            Host.Run(() =>
            {
                Assert.True(Globals.options.playerActive[0] && Globals.options.playerActive[3]);
                // Two humans get one bot here, while one human gets two bots in Job11.
                Assert.Equal(1, Globals.options.numAI);  // trial: four frogs at most, less the two humans... of three
            });
            // X steps the bot count, here from 1 to 0.
            Host.Press(Keys.X);
            Assert.Equal(0, Host.Run(() => Globals.options.numAI));
            Host.Press(Keys.Down);                      // Game Settings is locked in the trial
            Assert.Equal("PlayGame", MenuField("menu").ToString());
            Host.Press(Keys.Y);                         // pad four leaves with B
            // After pad four leaves, the bot count reads 1 again.
            Host.Run(() => { Assert.False(Globals.options.playerActive[3]); Assert.Equal(1, Globals.options.numAI); });
            Host.Press(Keys.Z);                         // pad four joins again
            Host.Press(Keys.B);                         // pad one leaves
            Host.Press(Keys.B);                         // and goes back, pad four still in
            Assert.Equal("Main", MenuField("menu").ToString());
            Host.Press(Keys.A);                         // Play opens the lobby, and no more
            Assert.Equal("PlayGame", MenuField("menu").ToString());
            Assert.Equal("MainMenu", Host.Run(() => Globals.screens.screen));
            // A second A leaves the menu for the game screen.
            Host.Press(Keys.A);
            Assert.True(Host.WaitUntil(() => Globals.screens.screen == "Game", 30));
        }

        [Fact]
        public void Job06_GameSettings_FullVersionSlidersAndToggles()
        {
            // In the full version, Down in the lobby opens Game Settings.
            Host.Run(() => Guide.IsTrialMode = false);
            OpenMenu();
            Host.Press(Keys.A);
            Host.Press(Keys.Down);
            Assert.Equal("AdvSettings", MenuField("menu").ToString());
            Assert.Equal("SeasonTime", MenuField("selectedButton").ToString());
            Host.Press(Keys.A);
            Assert.True((bool)MenuField("editSlider"));
            // Holding Right for 30 frames drives the season time to 40.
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
            // Holding Left for 30 frames brings the time limit down to 60.
            Host.Press(Keys.Left, 30);
            Assert.Equal(60f, Host.Run(() => Globals.options.timeLimit));
            Host.Press(Keys.B);
            // The first B ends the slider edit, and the second leaves Game Settings for the lobby.
            Host.Press(Keys.B);
            Assert.Equal("PlayGame", MenuField("menu").ToString());
        }

        [Fact]
        public void Job07_Settings_VolumesHeardAtOnceAndShowDate()
        {
            OpenMenu();
            // One Down lights SettingsMenu, and A opens it.
            Host.Press(Keys.Down);
            Host.Press(Keys.A);
            Assert.Equal("Settings", MenuField("menu").ToString());
            var music = Host.Run(() => (Cue[])GameHost.Field(Globals.audio, "seasonMusic"));
            // Before the slider moves, the music plays at more than half volume.
            Assert.True(Host.WaitUntil(() => music.Max(c => c.GetVariable("Volume")) > 50, 2));
            Host.Press(Keys.A);
            // Ten frames of Left take the music volume to 0 from where a fresh Options leaves it.
            Host.Press(Keys.Left, 10);
            Assert.Equal(0f, Host.Run(() => Globals.options.musicVolume));
            Assert.True(Host.WaitUntil(() => music.All(c => c.GetVariable("Volume") == 0), 2), "the music volume is heard at once");
            Host.Press(Keys.B);
            // The next row is the sound volume, and the one after it is the in-game date.
            Host.Press(Keys.Down);
            Host.Press(Keys.A);
            Host.Press(Keys.Left, 10);
            Assert.Equal(0f, Host.Run(() => Globals.options.soundVolume));
            Host.Press(Keys.B);
            Host.Press(Keys.Down);
            Host.Press(Keys.A);
            // One A on the date row leaves the date off.
            Assert.False(Host.Run(() => Globals.options.showDateInGame));
        }

        [Fact]
        public void Job08_Help_SixTabsSwitchedByTheTriggers()
        {
            OpenMenu();
            Host.Press(Keys.Down);
            Host.Press(Keys.Down);
            Host.Press(Keys.A);
            Assert.Equal("Help", MenuField("menu").ToString());
            // No key is mapped to the triggers, so they are queued on pad one directly.
            ControlsTests.SendButton(Host, PlayerIndex.One, Buttons.RightTrigger);
            Assert.Equal(2, (int)MenuField("helpScreen"));
            // helpScreen counts from 1 while helpTab counts from 0, so screen 2's tab is
            // helpTab[1].
            Assert.True(Host.WaitUntil(() => ((float[])GameHost.Field(Menu, "helpTab"))[1] > 0.9f, 3), "the chosen tab comes down");
            ControlsTests.SendButton(Host, PlayerIndex.One, Buttons.LeftTrigger);
            ControlsTests.SendButton(Host, PlayerIndex.One, Buttons.LeftTrigger);
            // Two LeftTriggers from screen 2 go to 1 and then wrap to 6, the last of six tabs.
            Assert.Equal(6, (int)MenuField("helpScreen"));
        }

        [Fact]
        public void Job09_Quit_TrialBuyPageXAsksToBuyAQuits()
        {
            OpenMenu();
            // Two Ups from PlayMenu light Buy and then Quit.
            Host.Press(Keys.Up);
            Host.Press(Keys.Up);
            Host.Press(Keys.A);
            Assert.Equal("Quit", Host.Run(() => Globals.screens.screen));
            Host.Run(() => Assert.True(Globals.game.IsActive));
            // On the quit page in the trial, X writes a Guide line naming the sign-in dialog, with
            // nobody signed in on pad one, and the main menu comes back.
            Assert.Contains("sign-in", Host.GuideOutput(() => Host.Press(Keys.X)));
            Assert.Equal("MainMenu", Host.Run(() => Globals.screens.screen));
            Host.Run(() => Globals.screens.ChangeScreen("Quit"));
            // GameHost cancels every exit while the tests run and only counts it, so the one game
            // keeps serving. A on the quit page should add exactly one request.
            int exits = Host.ExitRequests;
            Host.Press(Keys.A);
            Assert.Equal(exits + 1, Host.ExitRequests);
        }

        [Fact]
        public void Job10_Buy_TheMenuAsksTheGuide()
        {
            OpenMenu();
            Host.Press(Keys.Up);
            Assert.Equal("Buy", MenuField("selectedButton").ToString());
            // A on the Buy leaf also writes a Guide line naming sign-in.
            Assert.Contains("sign-in", Host.GuideOutput(() => Host.Press(Keys.A)));
        }

        [Fact]
        public void Job11_LoadAMatch_FreeSeatsFilledByBots()
        {
            OpenMenu();
            Host.Press(Keys.A);
            // Pad one takes a seat with Start, and the trial fills two more seats with bots.
            Host.Press(Keys.Enter);
            Assert.Equal(2, Host.Run(() => Globals.options.numAI));
            Host.Press(Keys.A);
            Assert.True(Host.WaitUntil(() => Globals.screens.screen == "Game", 30));
            Host.Run(() =>
            {
                Assert.NotNull(Globals.data.worldOnecollisionMask);
                Assert.Equal(4, Globals.players.Count);
                Assert.False(P(0).isComputerControlled);
                Assert.True(P(1).isComputerControlled && P(2).isComputerControlled);
                // Four players are made, but only seats 0 to 2 are active: the human and the two
                // bots.
                Assert.Equal(new[] { true, true, true, false }, Globals.options.playerActive);
                // The human stands on the mask's first start spot.
                Assert.Equal(Globals.data.worldOnecollisionMask.GetStartLoctionFromIndex(0), P(0).Position);
            });
        }

        [Fact]
        public void Job12_PlayAMatch_ArrowsRunAJumpsFrogsStandOnTheLevel()
        {
            StartMatch(1, 0);
            // Setting gameTime back to 0 replays the countdown with both frogs placed above the
            // ground.
            Host.Run(() => { Place(0, 300, 500); Place(1, 1150, 500); Globals.time.gameTime = 0; });
            float held = 0;
            // P(0)'s height is sampled in each frame until the countdown passes two seconds.
            Assert.True(Host.WaitUntil(() => { held = P(0).Position.Y; return Globals.time.gameTime > 2; }, 5));
            Assert.Equal(500f, held);                                    // the countdown holds everyone
            // Once the countdown is over, the frog falls and comes to rest on the ground.
            Host.Run(() => Globals.time.gameTime = 3);
            Assert.True(Host.WaitUntil(() => P(0).entity.entityState == EntityState.OnGround, 5));
            float ground = Host.Run(() => P(0).Position.Y);
            Assert.InRange(ground, 520, 530);                            // on the ground at y 560
            Host.Press(Keys.A);
            Assert.True(Host.Run(() => P(0).Position.Y) < ground - 20, "A jumps");
            // Landing more than 100 above the ground it started on means the frog reached a
            // branch.
            Assert.True(Host.WaitUntil(() => P(0).entity.entityState == EntityState.OnGround && P(0).Position.Y < ground - 100, 3), "and lands on the left branch");
            float x = Host.Run(() => P(0).Position.X);
            Host.Press(Keys.Right, 5);
            Assert.True(Host.Run(() => P(0).Position.X) > x + 10, "Right runs");
        }

        [Fact]
        public void Job13_Seasons_TheDateAdvancesAndTheMusicFollows()
        {
            StartMatch(1, 0);
            // Short seasons and an eightfold clock let winter pass inside the ten-second wait.
            Host.Run(() => { Globals.options.seasonTime = 15; Globals.time.timeScale = 8; });
            Date start = Host.Run(() => Scene.date);
            Assert.Equal(Month.December, start.month);
            Assert.True(Host.WaitUntil(() => Scene.season == Season.Spring, 10), "winter gives way to spring");
            Host.Run(() =>
            {
                Assert.Equal(Month.March, Scene.date.month);
                var music = (Cue[])GameHost.Field(Globals.audio, "seasonMusic");
                Assert.True(music[3].GetVariable("Volume") > music[1].GetVariable("Volume"));
            });
        }

        [Fact]
        public void Job14_PowerUpFlies_TrialFrostSlowsAndStopsJumps()
        {
            StartMatch(1, 0);
            Host.Run(() =>
            {
                Place(0, 640, -3000);       // out of the flies' way while they spawn
                Place(1, 640, -3000);
                // Setting the power-up manager's season to Autumn makes it spawn that season's
                // flies within the next frames.
                GameHost.SetField(Globals.powerUpManager, "currentSeason", Season.Autumn);
            });
            Host.Frames(2);
            Host.Run(() =>
            {
                var flies = Globals.powerUpManager.Flies;
                // There are eight frost flies, and every other fly carries no power-up.
                Assert.Equal(8, flies.Count(f => f.PowerUpType == PowerupType.Frost));
                Assert.All(flies, f => Assert.Contains(f.PowerUpType, new[] { PowerupType.Frost, PowerupType.None }));
                var frost = flies.First(f => f.PowerUpType == PowerupType.Frost);
                // Moved onto a frost fly, frog 0 takes its power-up within two frames.
                P(0).entity.position = frost.Position;
            });
            Host.Frames(2);
            Assert.Equal(PowerupType.Frost, Host.Run(() => P(0).PowerUp));
            Host.Run(() => { Place(0, 300, 520); Place(1, 1150, 520); });
            Assert.True(Host.WaitUntil(() => P(0).entity.entityState == EntityState.OnGround, 5));
            Host.Run(() => Globals.time.timeScale = 0);     // the frost lasts however long the press takes
            Host.Press(Keys.A);
            // While frosted, the frog is still on the ground after A and keeps its horizontal
            // speed below 50.
            Host.Run(() => { Assert.Equal(EntityState.OnGround, P(0).entity.entityState); Assert.True(P(0).entity.horizontalSpeed < 50); });
        }

        [Fact]
        public void Job15_Bots_ChaseAndJump()
        {
            StartMatch(3, 0);
            Host.Run(() => { Place(0, 100, 520); P(0).kills = 5; });
            var before = Host.Run(() => Globals.players.Skip(1).Select(p => p.Position).ToArray());
            bool jumped = false;
            // Checks up to 60 frames, one per Run, for any bot whose vertical velocity exceeds
            // 100.
            for (int i = 0; i < 60 && !jumped; i++)
                jumped = Host.Run(() => Globals.players.Skip(1).Any(p => p.entity.velocity.Y > 100));
            var after = Host.Run(() => Globals.players.Skip(1).Select(p => p.Position).ToArray());
            Assert.True(jumped, "a bot jumps");
            // Every bot ends at a position different from where it began.
            Assert.True(before.Zip(after, (b, a) => b != a).All(moved => moved), "every bot moves");
        }

        [Fact]
        public void Job16_Pause_StartPausesStartOrBResumesBackLeaves()
        {
            StartMatch(1, 0);
            // An aura added through the scene manager and taken as the last entry of its private
            // list, so its alpha can be watched across the pause.
            var aura = Host.Run(() => { Scene.NewAura(new Vector2(640, 360), Globals.data.I_G_RespawnAura, Globals.data.I_G_RespawnAuraD, Color.White, 1.0f, 0.1f); return ((System.Collections.Generic.List<Aura>)GameHost.Field(Scene, "auras")).Last(); });
            // Enter is Start on pad one.
            Host.Press(Keys.Enter);
            Assert.True(Host.Run(() => Match.isPaused));
            var held = Host.Run(() => (P(1).Position, aura.colour.A));
            Host.Frames(10);
            // Ten paused frames change neither the bot's position nor the aura's alpha.
            Assert.Equal(held, Host.Run(() => (P(1).Position, aura.colour.A)));
            Assert.True(held.A > 0, "an aura holds its glow too");
            Host.Press(Keys.Enter);
            Assert.False(Host.Run(() => Match.isPaused));
            // Start pauses again, and this time B resumes.
            Host.Press(Keys.Enter);
            Host.Press(Keys.B);
            Assert.False(Host.Run(() => Match.isPaused));
            Host.Press(Keys.Enter);
            // No key is mapped to Back, so it is queued on pad one. From the pause it returns to
            // the main menu and frees every seat.
            ControlsTests.SendButton(Host, PlayerIndex.One, Buttons.Back);
            Host.Run(() =>
            {
                Assert.Equal("MainMenu", Globals.screens.screen);
                Assert.Empty(Globals.players);
                Assert.DoesNotContain(true, Globals.options.playerActive);
            });
        }

        [Fact]
        public void Job17_EndAndResults_AStompToTheKillLimitThenThePodium()
        {
            Host.Run(() => Globals.options.killLimit = 1);
            StartMatch(1, 0);
            Host.Run(() =>
            {
                Place(1, 640, 500);
                // Frog 0 starts 60 above the bot at the same x, with a vertical velocity of -400.
                // This stomp gives the one kill the limit needs.
                Place(0, 640, 440);
                P(0).entity.velocity.Y = -400;
            });
            Assert.True(Host.WaitUntil(() => Match.gameFinished, 10), "the round ends in slow motion");
            Host.Run(() =>
            {
                Assert.Equal(1, P(0).kills);
                Assert.Equal(new Vector2(640, 265), P(0).Position);        // first on the podium
                // When the results show, the clock is back at normal speed.
                Assert.Equal(1.0, Globals.time.timeScale);
            });
            Host.Press(Keys.A);
            Host.Run(() => { Assert.Equal("MainMenu", Globals.screens.screen); Assert.Empty(Globals.players); });
        }

        [Fact]
        public void Job18_DistortionPass_AnAuraShiftsThePicture()
        {
            StartMatch(1, 0);
            // A respawn aura at the centre of the screen is drawn into the distortion map.
            Host.Run(() => Scene.NewAura(new Vector2(640, 360), Globals.data.I_G_RespawnAura, Globals.data.I_G_RespawnAuraD, Color.White, 1.0f, 0.3f));
            Color[] map = null;
            // Waits until the map's centre differs from its top edge. The edge stays mid grey
            // (127, 127, 127), which EffectTests shows moves nothing.
            Assert.True(Host.WaitUntil(() => { map = new[] { Pixel(Globals.screens.distortMap, 640, 360), Pixel(Globals.screens.distortMap, 640, 10) }; return map[0] != map[1]; }, 5));
            Assert.Equal(new Color(127, 127, 127), map[1]);
        }

        [Fact]
        public void Job19_Sound_EffectsPlayWithPitchVariety()
        {
            StartMatch(1, 0);
            var effects = new[] { "jump", "squish", "fire", "respawn", "poison", "freeze", "powerup", "shootpoison" };
            Host.Run(() =>
            {
                var engine = (AudioEngine)GameHost.Field(Globals.audio, "engine");
                var active = (System.Collections.Generic.List<Cue>)GameHost.Field(engine, "ActiveCues");
                foreach (var name in effects)
                    Globals.audio.PlaySound(name, 0.5f);
                // Each of the eight names must appear among the engine's active cues.
                var played = active.Where(c => effects.Contains(c.Name)).ToList();
                Assert.Equal(effects.Length, played.Select(c => c.Name).Distinct().Count());
                // Pitch bends stay within ±0.25 and at least one is not 0. Volume is 100 at the
                // fresh options' sound volume.
                Assert.All(played, c => Assert.InRange(c.GetVariable("PitchBend"), -0.25f, 0.25f));
                Assert.All(played, c => Assert.Equal(100f, c.GetVariable("Volume")));
                Assert.Contains(played, c => c.GetVariable("PitchBend") != 0);
            });
        }

        [Fact]
        public void Job20_KeyboardAndPads_KeysReachTheirPadsEnterTogglesFullScreen()
        {
            Host.Run(() => Globals.screens.ChangeScreen("Default_Screen"));
            // T is A on pad four.
            Host.Press(Keys.T);
            Host.Run(() =>
            {
                var events = Globals.controls.GetEvents(PlayerIndex.Four);
                Assert.Equal(Buttons.A, Assert.Single(events).button);
            });
            // Enter toggles full screen here. The constructor had left the game windowed, so two
            // presses switch it on and off again.
            Host.Press(Keys.Enter);
            Assert.True(Host.Run(() => Globals.graphics.IsFullScreen));
            Host.Press(Keys.Enter);
            Assert.False(Host.Run(() => Globals.graphics.IsFullScreen));
        }
    }
}
