/*
 * Kinds of power-up a fly can carry; None means none.
 */
namespace FrogSplat.GameObjects.PowerUps
{
    public enum PowerupType
    {
        None,
        Fire,
        Frost,
        Invisible,
        Poison,
        PoisonCloud
    }
}
