/*
 * Draws a known scene through the screen manager's distortion pass and compares the result pixel
 * by pixel. In the scene, red rises with x and green with y. The distortion map is mid grey except
 * for a 100 by 100 patch whose red is raised to 227.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace FrogSplat.Tests
{
    public class EffectTests : GameTest
    {
        public EffectTests(GameHost host) : base(host) { }

        [Fact]
        public void MidGreyLeavesTheSceneAndAColouredPatchShiftsIt()
        {
            Host.Run(() =>
            {
                var device = Globals.graphics.GraphicsDevice;
                var scene = new Color[1280 * 720];
                var map = new Color[1280 * 720];
                for (int i = 0; i < scene.Length; i++)
                {
                    int x = i % 1280, y = i / 1280;
                    scene[i] = new Color(x * 255 / 1279, y * 255 / 719, 64);
                    bool patch = x >= 600 && x < 700 && y >= 300 && y < 400;
                    map[i] = patch ? new Color(227, 127, 127) : new Color(127, 127, 127);
                }
                Globals.screens.renderTarget.SetData(scene);
                Globals.screens.distortMap.SetData(map);
                var target = new RenderTarget2D(device, 1280, 720);
                device.SetRenderTarget(target);
                device.Clear(Color.Black);
                Globals.screens.PostDraw();
                device.SetRenderTarget(null);
                var shown = new Color[1280 * 720];
                target.GetData(shown);
                target.Dispose();

                // Points left of, right of, below and far from the patch come out unchanged, so
                // mid grey in the map moves nothing.
                foreach (int i in new[] { 100 * 1280 + 100, 350 * 1280 + 500, 500 * 1280 + 650, 350 * 1280 + 710 })
                    Assert.Equal(scene[i], shown[i]);
                int inPatch = 350 * 1280 + 650;
                Assert.Equal(scene[inPatch].G, shown[inPatch].G);          // green is neutral: no shift up or down
                // The scene's red rises by about 255 / 1279 per pixel, so a shift of some 50
                // pixels changes it by about 10.
                Assert.InRange(shown[inPatch].R - scene[inPatch].R, 8, 12); // red moves it about 50 px across
            });
        }
    }
}
