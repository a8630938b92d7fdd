/*
 * Three frame states: Waiting, Actived and Pressed.
 */
namespace FrogSplat.Screens
{
    enum FrameStatus
    {
        Waiting,
        Actived,
        Pressed
    }
}
