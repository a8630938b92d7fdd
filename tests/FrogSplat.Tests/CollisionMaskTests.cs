/*
 * Builds small collision masks from rows of letters drawn into textures, and checks how
 * CollisionMask reads them. It covers the value each colour gives, the order of start spots, and
 * the vertical and horizontal searches for the nearest air. Each Mask call creates its texture
 * inside a game frame, on the game's graphics device. The queries then run on the test thread.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FrogSplat.GameObjects;
using Xunit;

namespace FrogSplat.Tests
{
    public class CollisionMaskTests : GameTest
    {
        public CollisionMaskTests(GameHost host) : base(host) { }

        /// <summary>
        /// The colours the mask is built from; any letter other than R, G, B or W becomes Air.
        /// </summary>
        private static readonly Color Air = Color.Black, Ground = Color.Red, Branch = Color.Lime, Spot = Color.Blue;

        /// <summary>A mask from rows of letters: . air, R ground, G branch, B start spot, W white.</summary>
        private CollisionMask Mask(params string[] rows)
        {
            return Host.Run(() =>
            {
                // Pixels go row by row, with the width taken from the first row. For the rows
                // "...B.B" and "......", the pixel at (5, 0) lands at index 5 and the one at (0,
                // 1) at index 6.
                var pixels = new Color[rows.Length * rows[0].Length];
                for (int y = 0; y < rows.Length; y++)
                    for (int x = 0; x < rows[0].Length; x++)
                        pixels[y * rows[0].Length + x] = "RGBW".IndexOf(rows[y][x]) < 0 ? Air : new[] { Ground, Branch, Spot, Color.White }["RGBW".IndexOf(rows[y][x])];
                var texture = new Texture2D(Globals.graphics.GraphicsDevice, rows[0].Length, rows.Length);
                texture.SetData(pixels);
                return new CollisionMask(texture);
            });
        }

        [Fact]
        public void EachColourGivesItsValueAndTheEdgesReadAsAir()
        {
            // Green (branch) reads as 1 and red (ground) as 2. Blue start spots, white and points
            // outside the image all read as 0.
            var mask = Mask(".GRBW");
            Assert.Equal(0, mask.GetCollisionMaskInfoAt(new Vector2(0, 0)));
            Assert.Equal(1, mask.GetCollisionMaskInfoAt(new Vector2(1, 0)));
            Assert.Equal(2, mask.GetCollisionMaskInfoAt(new Vector2(2, 0)));
            Assert.Equal(0, mask.GetCollisionMaskInfoAt(new Vector2(3, 0)));
            Assert.Equal(0, mask.GetCollisionMaskInfoAt(new Vector2(4, 0)));
            Assert.Equal(0, mask.GetCollisionMaskInfoAt(new Vector2(2, -1)));
            Assert.Equal(0, mask.GetCollisionMaskInfoAt(new Vector2(9, 0)));
        }

        [Fact]
        public void StartSpotsComeTopPairThenBottomPairEachLeftToRight()
        {
            // The start spots at (3,0), (5,0), (0,2) and (4,2) are numbered 0 to 3 in that order.
            // An index past the last gives Vector2.Zero.
            var mask = Mask("...B.B", "......", "B...B.");
            Assert.Equal(new Vector2(3, 0), mask.GetStartLoctionFromIndex(0));
            Assert.Equal(new Vector2(5, 0), mask.GetStartLoctionFromIndex(1));
            Assert.Equal(new Vector2(0, 2), mask.GetStartLoctionFromIndex(2));
            Assert.Equal(new Vector2(4, 2), mask.GetStartLoctionFromIndex(3));
            Assert.Equal(Vector2.Zero, mask.GetStartLoctionFromIndex(4));
        }

        [Fact]
        public void VerticalSearchFindsTheNearestAirUpFirst()
        {
            // Column 0 has air at rows 0 and 3, column 2 at rows 0 and 4, and column 1 has none.
            // From (2,2), air lies two steps up and two steps down, and the upward one wins.
            var mask = Mask(".R.", "RRR", "RRR", ".RR", "RR.");
            Assert.Equal(new Vector2(0, 0), mask.FindClosestVerticalPosition(new Vector2(0, 1)));   // up, by one
            Assert.Equal(new Vector2(0, 3), mask.FindClosestVerticalPosition(new Vector2(0, 2)));   // down, by one
            Assert.Equal(new Vector2(2, 0), mask.FindClosestVerticalPosition(new Vector2(2, 2)));   // a tie goes up
            // These points come back unchanged: one with no air in its column inside the image,
            // and ones already in air above or beside the image.
            Assert.Equal(new Vector2(1, 4.5f), mask.FindClosestVerticalPosition(new Vector2(1, 4.5f))); // none: as given
            Assert.Equal(new Vector2(1, -3), mask.FindClosestVerticalPosition(new Vector2(1, -3)));   // above the image: air, as given
            Assert.Equal(new Vector2(5, 1), mask.FindClosestVerticalPosition(new Vector2(5, 1)));     // beside it
        }

        [Fact]
        public void HorizontalSearchKeepsToItsDirection()
        {
            // Row 0 has air only at x 0 and x 4, and row 1 has none. Direction -1 searches left
            // only, 1 searches right only, and 0 searches both ways; from x 2 both are two steps
            // away, and the tie goes left.
            var mask = Mask(".RRR.", "RRRRR");
            Assert.Equal(new Vector2(0, 0), mask.FindClosestHorizontalPosition(new Vector2(2, 0), -1));
            Assert.Equal(new Vector2(4, 0), mask.FindClosestHorizontalPosition(new Vector2(2, 0), 1));
            Assert.Equal(new Vector2(0, 0), mask.FindClosestHorizontalPosition(new Vector2(2, 0), 0));  // a tie goes left
            // From x 3, the air on the right is one step away and the air on the left three, so a
            // two-way search goes right.
            Assert.Equal(new Vector2(4, 0), mask.FindClosestHorizontalPosition(new Vector2(3, 0), 0));
            Assert.Equal(new Vector2(2.5f, 1), mask.FindClosestHorizontalPosition(new Vector2(2.5f, 1), 0)); // none: as given
            Assert.Equal(new Vector2(-2, 1), mask.FindClosestHorizontalPosition(new Vector2(-2, 1), 1));    // left of the image: air, as given
            Assert.Equal(new Vector2(2, 5), mask.FindClosestHorizontalPosition(new Vector2(2, 5), 0));      // below it
        }
    }
}
