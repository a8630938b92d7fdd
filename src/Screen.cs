/*
 * Base class for game screens: subclasses override the empty hooks, and the base tracks screenTime
 * as Globals.time.time elapsed since the last GainFocus.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace FrogSplat
{
    public class Screen
    {
        protected ScreenType _type;
        public ScreenType type { get { return _type; } }

        private float _sStartTime;
        private float _screenTime;
        protected float screenTime { get { return _screenTime; } }

        public Screen()
        {

        }

        public virtual void Update(GameTime gameTime)
        {
            // Subclasses must call base.Update for screenTime to advance; before any GainFocus the
            // start is 0.
            _screenTime = Globals.time.time - _sStartTime;
        }

        public virtual void Draw(GameTime gameTime)
        {
            
        }

        public virtual void PostDraw(GameTime gameTime)
        {
            
        }

        public virtual void DrawDistort(GameTime gameTime)
        {
           
        }

        public virtual void LoseFocus()
        {

        }

        public virtual void GainFocus()
        {
            _sStartTime = Globals.time.time;
        }
    }
}
