/*
 * Enumerations for entity animation states, collision kinds, and a flags set where ground and air
 * states can combine.
 */
using System;

namespace FrogSplat.GameObjects
{
    enum AnimState
    {
        Stopped,
        Blinking,
        Walking1,
        Walking2,
        Jumping,
        Bouncing,
        Dying
    }

    enum CollisionType
    {
        NONE,
        PLATFORM,
        IMPENETRABLE
    }

    [Flags]
    public enum EntityState
    {
        OnGround = 1,
        InAir = 2
    }
}
