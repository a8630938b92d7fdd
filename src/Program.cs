#region Using Statements
#endregion

namespace FrogSplat
{
#if WINDOWS || XBOX
    /// <summary>
    /// Provides the application's entry point and manages the lifecycle of the main game instance.
    /// </summary>
    /// <remarks>The Program class contains the Main method, which serves as the entry point for the
    /// application. It is responsible for initializing and running the Game1 instance.</remarks>
    static class Program
    {

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
#endif
}
