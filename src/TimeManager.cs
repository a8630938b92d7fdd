/*
 * Keeps the game's scaled clock as a game component: each Update multiplies the frame's elapsed
 * seconds by timeScale and exposes the result as elapsed, as tf and as the running total time.
 */
using Microsoft.Xna.Framework;

namespace FrogSplat
{
    public class TimeManager : GameComponent
    {
        private double _time;
        public float time
        {
            get
            {
                return (float)_time;
            }
        }
        public double time_d
        {
            get
            {
                return _time;
            }
        }
        private double _tf;
        public float tf
        {
            get
            {
                return (float)_tf;
            }
        }
        public float tfs
        {
            get
            {
                // tf divided by 60, which equals elapsed in seconds.
                return (float)(_tf / 60);
            }
        }
        private double _elapsed;
        public float elapsed
        {
            get
            {
                return (float)_elapsed;
            }
        }

        public double timeScale = 1;
        /// <summary>
        /// Update never advances gameTime; Entity waits for it to reach 3.
        /// </summary>
        public float gameTime = 0;
        public bool frozen = false;

        public TimeManager(Game game)
            : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            // While frozen, elapsed and tf are zero, so nothing driven by them moves.
            if (frozen)
            {
                _elapsed = _tf = 0;
                return;
            }
            
            _elapsed = gameTime.ElapsedGameTime.TotalSeconds * timeScale;
            // tf is elapsed measured in 60 Hz frames, so 1/30 s gives 2.
            _tf = _elapsed / (1 / 60.0);
            _time += _elapsed;

            base.Update(gameTime);
        }

    }

}
