/*
 * Checks the season-music crossfade and the sound-effect volume against the game's audio manager,
 * reading private fields through GameHost's reflection helpers. The test sets the options, forces
 * one music update and waits two frames. It then compares each cue's Volume variable with the
 * loudness the sound bank made of it.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace FrogSplat.Tests
{
    public class AudioTests : GameTest
    {
        public AudioTests(GameHost host) : base(host) { }

        /// <summary>
        /// The cue's playing sound: its _cueVolume and _cuePitch hold what the bank made of the
        /// Volume and PitchBend variables.
        /// </summary>
        private static object Sound(Cue cue) { return GameHost.Field(cue, "_curSound"); }

        [Fact]
        public void TheCrossfadeWeighsTwoNeighboursAndTheOptionsScaleIt()
        {
            OpenMenu();
            var music = Host.Run(() =>
            {
                Globals.options.SouthernHemisphere = true;
                Globals.options.musicVolume = 0.5f;
                GameHost.SetField(Globals.audio, "last_time", -10f);
                Globals.audio.UpdateSeasonMusic(1.75f);      // a quarter of the way from autumn to winter
                return (Cue[])GameHost.Field(Globals.audio, "seasonMusic");
            });
            Host.Frames(2);
            Host.Run(() =>
            {
                float[] volume = music.Select(c => c.GetVariable("Volume")).ToArray();
                Assert.Equal(0f, volume[0]);
                // Of the four season cues, only the two neighbours sound. The first gets 100 ×
                // 0.866 × the 0.5 music volume = 43.3, and the second gets 100 × 0.5 × 0.5 = 25.
                Assert.Equal(100 * 0.866f * 0.5f, volume[1], 1);
                Assert.Equal(100 * 0.5f * 0.5f, volume[2], 1);
                Assert.Equal(0f, volume[3]);
                // The bank's curve turns Volume into loudness in proportion.
                Assert.Equal(0.433f, (float)GameHost.Field(Sound(music[1]), "_cueVolume"), 1);
                Assert.True((float)GameHost.Field(Sound(music[0]), "_cueVolume") < 0.001f);

                Globals.options.soundVolume = 0.5f;
                Globals.audio.PlaySound("squish", 0.4f);
                var engine = GameHost.Field(Globals.audio, "engine");
                var squish = ((List<Cue>)GameHost.Field(engine, "ActiveCues")).Last(c => c.Name == "squish");
                // Volume 50 is 100 × the 0.5 sound volume, so the 0.4 passed to PlaySound does not
                // scale it.
                Assert.Equal(50f, squish.GetVariable("Volume"));
                Assert.Equal(squish.GetVariable("PitchBend"), (float)GameHost.Field(Sound(squish), "_cuePitch"), 3);
            });
        }
    }
}
