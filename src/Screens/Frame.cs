/*
 * Frame draws a menu tile whose leaf image depends on its FrameStatus, plus a lobby box image,
 * both at a fixed top-left point and inside a sprite batch the caller must already have begun.
 * setStatus changes the image shown on the next DrawFrame. InitialRectangle separately lays out a
 * 3×3 grid of 12-pixel cells from a given origin.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace FrogSplat.Screens
{
    class Frame
    {
        private const int EDGE_VALUE = 12;
        private const int START_X_BUTTON_WAITING = 71;
        private const int START_X_BUTTON_ACTIVED = 35;
        private const int START_X_BUTTON_PRESSED = 0;

        Vector2 Start_Point;
        Rectangle B_rectangle_TL;
        Rectangle B_rectangle_T;
        Rectangle B_rectangle_TR;
        Rectangle B_rectangle_L;
        Rectangle B_rectangle_C;
        Rectangle B_rectangle_R;
        Rectangle B_rectangle_BL;
        Rectangle B_rectangle_B;
        Rectangle B_rectangle_BR;
        FrameStatus status;
        int lengthCount;
        int widthCount;

        /// <summary>
        /// The constructor only stores its arguments; the grid rectangles stay empty until
        /// InitialRectangle is called.
        /// </summary>
        public Frame(Vector2 top_left, int lengthBy12, int widthBy12, FrameStatus init_status)
        {
            Start_Point = top_left;
            lengthCount = lengthBy12;
            widthCount = widthBy12;
            status = init_status;
        }

        public void setStatus(FrameStatus New_status)
        {
            status = New_status;
        }

        /// <summary>
        /// Neighbouring cells step by EDGE_VALUE - 1 = 11, so they overlap by one pixel; with
        /// startX 0 the columns start at 0, 11 and 23, and the grid spans 35 px.
        /// </summary>
        public void InitialRectangle(int startX, int startY)
        {
            B_rectangle_TL = new Rectangle(startX, startY, EDGE_VALUE, EDGE_VALUE);
            B_rectangle_T = new Rectangle(startX + EDGE_VALUE-1, startY, EDGE_VALUE, EDGE_VALUE);
            B_rectangle_TR = new Rectangle(startX + 2 * EDGE_VALUE -1, startY, EDGE_VALUE, EDGE_VALUE);
            B_rectangle_L = new Rectangle(startX, startY + EDGE_VALUE - 1, EDGE_VALUE, EDGE_VALUE);
            B_rectangle_C = new Rectangle(startX + EDGE_VALUE - 1, startY + EDGE_VALUE - 1, EDGE_VALUE, EDGE_VALUE);
            B_rectangle_R = new Rectangle(startX + 2 * EDGE_VALUE - 1, startY + EDGE_VALUE - 1, EDGE_VALUE, EDGE_VALUE);
            B_rectangle_BL = new Rectangle(startX, startY + 2 * EDGE_VALUE - 1, EDGE_VALUE, EDGE_VALUE);
            B_rectangle_B = new Rectangle(startX + EDGE_VALUE - 1, startY + 2 * EDGE_VALUE - 1, EDGE_VALUE, EDGE_VALUE);
            B_rectangle_BR = new Rectangle(startX + 2 * EDGE_VALUE - 1, startY + 2 * EDGE_VALUE - 1, EDGE_VALUE, EDGE_VALUE);
        }

        public void DrawFrame()
        {
            // Any other status value draws nothing.
            switch (status)
            {
                case FrameStatus.Actived:
                    // The leaf is drawn at 60% scale with its top-left corner at Start_Point,
                    // unlike DrawFrameBox, which draws at full size.
                    Globals.spriteBatch.Draw(Globals.data.M_Leaf, Start_Point, null, Color.White, 0, new Vector2(0, 0), 0.6f, 0, 0);
                    break;
                case FrameStatus.Pressed:
                    Globals.spriteBatch.Draw(Globals.data.M_LeafSelected, Start_Point, null, Color.White, 0, new Vector2(0, 0), 0.6f, 0, 0);
                    break;
                case FrameStatus.Waiting:
                    Globals.spriteBatch.Draw(Globals.data.M_LeafInactive, Start_Point, null, Color.White, 0, new Vector2(0, 0), 0.6f, 0, 0);
                    break;
                default:
                    break;
            }
        }

        public void DrawFrameBox()
        {
            Globals.spriteBatch.Draw(Globals.data.M_Lobby, Start_Point, null, Color.White, 0, new Vector2(0, 0), 1, 0, 0);
        }
    }
}
