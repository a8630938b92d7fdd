/*
 * World forwards each update and each of its three draw passes straight to its single
 * SceneManager, so scene logic and draw order live there.
 */
namespace FrogSplat.GameObjects
{
	public class World
	{
		public SceneManager sceneManager = new SceneManager();

		public World()
		{
		}

        public void Update()
        {
            sceneManager.Update();
        }

        public void DrawBack()
        {
            sceneManager.DrawBack();
        }

        public void DrawFront()
        {
            sceneManager.DrawFront();
        }

        public void DrawDistort()
        {
            sceneManager.DrawDistort();
        }
    }
}
