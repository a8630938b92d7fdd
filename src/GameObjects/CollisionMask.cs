using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace FrogSplat.GameObjects
{
    /// <summary>
    /// Built from a colour image in which each pixel's dominant channel sets a mask value, and blue
    /// pixels mark the four start spots.
    /// </summary>
    public class CollisionMask
    {
        private byte[,] _maskData;
        private Vector2[] _startingPos;
        private int _width;
        private int _height;
        private Vector2 positionOffset;

        public CollisionMask(Texture2D collisionMaskImage)
        {
            _width = collisionMaskImage.Width;
            _height = collisionMaskImage.Height;

            _maskData = new byte[_width, _height];

            _startingPos = new Vector2[4];
            positionOffset = Vector2.Zero;

            int screenPoint = 0;

            Color[] gColors = new Color[_width * _height];
            collisionMaskImage.GetData(gColors);

            // Pixels come in row-major order, so index i maps to column i % width and row i /
            // width. For example, width 320 and i 650 give (10, 2).
            for (int i = 0; i < gColors.Length; i++)
            {
                // The order of these tests matters. Dark pixels give 0, green ones 1, red ones 2,
                // and blue ones mark a start spot stored as 0. Any other colour, such as white,
                // keeps the array default of 0.
                if (gColors[i].G < 100 && gColors[i].R < 100 && gColors[i].B < 100)
                {
                    _maskData[i % _width, i / _width] = 0;
                }
                else if (gColors[i].R < 100 && gColors[i].B < 100)
                {
                    _maskData[i % _width, i / _width] = 1;
                }
                else if (gColors[i].G < 100 && gColors[i].B < 100)
                {
                    _maskData[i % _width, i / _width] = 2;
                }
                else if (gColors[i].R < 100 && gColors[i].G < 100)
                {
                    // Spots are recorded in scan order, top row first and left to right within a
                    // row.
                    _startingPos[screenPoint] = new Vector2(i % _width, i / _width);
                    _maskData[i % _width, i / _width] = 0;
                    screenPoint++;
                }
            }

            SortPositions();
        }

        private void SortPositions()
        {
            // Since they are top corners, any set of two points may be sorted from left to right.
            Vector2 temp;

            // Only the pairs 0-1 and 2-3 are ordered by X. The order between the two pairs comes
            // from the top-to-bottom scan.
            if (_startingPos[0].X > _startingPos[1].X)
            {
                temp = _startingPos[0];
                _startingPos[0] = _startingPos[1];
                _startingPos[1] = temp;
            }

            if (_startingPos[2].X > _startingPos[3].X)
            {
                temp = _startingPos[2];
                _startingPos[2] = _startingPos[3];
                _startingPos[3] = temp;
            }
        }

        public byte GetCollisionMaskInfoAt(Vector2 position)
        {

            int x = (int)(position.X - positionOffset.X);
            int y = (int)(position.Y - positionOffset.Y);

            // Positions outside the image read as 0, the same as open space.
            if (x >= 0 && x < _width && y >= 0 && y < _height)
            {
                return _maskData[x, y];
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// At each distance, up is tested before down, so ties go upward. The input is returned
        /// unchanged when no 0 exists in the column, or when it lies outside the image, which reads
        /// as 0.
        /// </summary>
        public Vector2 FindClosestVerticalPosition(Vector2 position)
        {
            /*
             * Check all positions vertically (+/-) x away from player origin. Go until you find a 0.
             * Return the position found, or the given position if there is none.
             */

            int x = (int)(position.X - positionOffset.X);
            int y = (int)(position.Y - positionOffset.Y);

            int distance = 0;
            int direction = 1;

            if (x < 0 || x >= _width || y < 0 || y >= _height)
                return position;

            for (distance = 0; true; distance++)
            {
                if ((y) - distance < 0 && (y) + distance >= _height)
                {
                    // Reached the end of both directions.
                    return position;
                }

                if ((y) - distance >= 0 && _maskData[x, (y) - distance] == 0)
                {
                    // Found it on the up.
                    direction = -1;
                    break;
                }
                else if ((y) + distance < _height && _maskData[x, (y) + distance] == 0)
                {
                    // Found it below.
                    direction = 1;
                    break;
                }
            }

            // The found result is in mask coordinates with the offset removed, unlike the
            // fallback, which returns the raw input.
            return new Vector2(x, (y + direction * distance));
        }

        /// <summary>
        /// A negative direction searches left only, a positive one right only, and 0 searches both
        /// with left winning ties. The loop still ends once both edges have been passed.
        /// </summary>
        public Vector2 FindClosestHorizontalPosition(Vector2 position, int direction)
        {
            /*
             * Check all positions horizontally (+/-) x away from player origin, in the direction given (both if 0).
             * Return the position found, or the given position if there is none.
             */

            int x = (int)(position.X - positionOffset.X);
            int y = (int)(position.Y - positionOffset.Y);

            int distance = 0;
            int found_direction = 1;

            if (x < 0 || x >= _width || y < 0 || y >= _height)
                return position;

            for (distance = 0; true; distance++)
            {
                if ((x) - distance < 0 && (x) + distance >= _width)
                {
                    // Reached the end of both directions.
                    return position;
                }

                else if (direction <= 0 && (x) - distance >= 0 && _maskData[(x) - distance, y] == 0)
                {
                    // Found it on the left.
                    found_direction = -1;
                    break;
                }
                else if (direction >= 0 && (x) + distance < _width && _maskData[(x) + distance, y] == 0)
                {
                    // Found it on the right.
                    found_direction = 1;
                    break;
                }

            }

            // As with the vertical search, the found result is in mask coordinates, while the
            // fallback is the raw input.
            return new Vector2(x + found_direction * distance, y);
        }

        public Vector2 GetStartLoctionFromIndex(int index)
        {
            // An index outside 0 to 3 yields Vector2.Zero instead of throwing.
            if (index < 0 || index > 3)
                return Vector2.Zero;

            return _startingPos[index];
        }
    }
}
