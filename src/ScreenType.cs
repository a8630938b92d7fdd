/*
 * Kinds of screen; QuitScreen sets Quit as its type.
 */
namespace FrogSplat
{
    public enum ScreenType
    {
        SplashScreen,
        Menu,
        Loading,
        Game,
        Results,
        Quit
    }
}
