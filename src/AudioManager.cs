/*
 * Loads the audio engine, wave bank and sound bank in Initialize, then plays four season music
 * cues together and crossfades between them by setting each cue's Volume variable. SetVolume
 * scales every cue by the options music or sound volume, chosen by the cue name's prefix.
 * Initialize must run before StartMusic or PlaySound, and Update has to call engine.Update each
 * frame for Volume and PitchBend changes to be heard.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace FrogSplat
{
    public class AudioManager : Microsoft.Xna.Framework.GameComponent
    {
        private AudioEngine engine;
        private WaveBank waveBank;
        private SoundBank soundBank;

        /// <summary>
        /// Index order is summer, autumn, winter, spring, as filled in Initialize;
        /// UpdateSeasonMusic picks indexes 0 to 3 from it.
        /// </summary>
        private Cue[] seasonMusic = new Cue[4];

        public AudioManager(Game game)
            : base(game)
        {

        }

        public override void Initialize()
        {
            engine = new AudioEngine("Content/Audio/Sound.xgs");
            waveBank = new WaveBank(engine, "Content/Audio/Wave Bank.xwb");
            soundBank = new SoundBank(engine, "Content/Audio/Sound Bank.xsb");

            seasonMusic[0] = soundBank.GetCue("music_summer");
            seasonMusic[1] = soundBank.GetCue("music_autumn");
            seasonMusic[2] = soundBank.GetCue("music_winter");
            seasonMusic[3] = soundBank.GetCue("music_spring");
        }

        private void SetSeasonVolume(int season, float volume)
        {
            SetVolume(seasonMusic[season], volume);
        }

        private void SetVolume(Cue cue, float volume)
        {
            // Cues named with the "music" prefix follow the music volume and all others follow the
            // sound volume; the product is scaled by 100.
            if (cue.Name.StartsWith("music"))
                cue.SetVariable("Volume", 100 * (volume * Globals.options.musicVolume));
            else
                cue.SetVariable("Volume", 100 * (volume * Globals.options.soundVolume));
        }

        /// <summary>
        /// All four cues play at once, and only their volumes decide which seasons are heard.
        /// </summary>
        public void StartMusic(float season)
        {
            UpdateSeasonMusic(season);

            seasonMusic[0].Play();
            seasonMusic[1].Play();
            seasonMusic[2].Play();
            seasonMusic[3].Play();
        }

        private float last_time = 0;
        /// <summary>
        /// Example with SouthernHemisphere set and season 1.25: f is 0.75, a is 0, b is 1 and frac
        /// is 0.75. Summer gets sqrt(0.25) = 0.5 and autumn gets sqrt(0.75) ≈ 0.87. The squares add
        /// up to 1, so loudness holds steady through the fade. Otherwise season gets 2 added, which
        /// shifts it half a year.
        /// </summary>
        public void UpdateSeasonMusic(float season)
        {
            if (!Globals.options.SouthernHemisphere)
                season += 2;
            season %= 4;

            // The 0.5 offset gives frac 0 at season a + 0.5, so each cue is loudest at the middle
            // of its season.
            float f = season - 0.5f;
            if (f < 0)
                f += 4;
            //only update at most every 0.1 seconds 
            if (Globals.time.time - last_time < 0.1)
                return;
            last_time = Globals.time.time;

            int a = (int)f;
            // The modulo wraps b from 3 to 0, so spring fades into summer.
            int b = ((int)f + 1) % 4;

            float frac = f - a;

            // Every cue is zeroed first, which leaves only a and b audible.
            SetSeasonVolume(0, 0);
            SetSeasonVolume(1, 0);
            SetSeasonVolume(2, 0);
            SetSeasonVolume(3, 0);
            SetSeasonVolume(a, (float)Math.Pow(1 - frac, 0.5));
            SetSeasonVolume(b, (float)Math.Pow(frac, 0.5));
        }

        public void PlaySound(string cueName, float variedness)
        {
            Cue cue = soundBank.GetCue(cueName);
            // Pitch bend is random in [-variedness/2, variedness/2), and zero variedness gives
            // none.
            cue.SetVariable("PitchBend", (float)Globals.random.NextDouble() * variedness - variedness / 2);
            SetVolume(cue, 1);
            cue.Play();
        }

        public override void Update(GameTime gameTime)
        {
            // Applies the cues' variables (volume, pitch) to what is playing.
            engine.Update();
            base.Update(gameTime);
        }
    }
}
