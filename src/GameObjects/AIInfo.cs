/*
 * Holds AI decision data: indexes of players of interest, the area occupied and the one aimed for,
 * and a target position; Area lists named regions plus Unknown.
 */
using Microsoft.Xna.Framework;

namespace FrogSplat.GameObjects
{
    struct AIInfo
    {
        public int closestPlayerIndex;
        public int winningPlayerIndex;
        public int myPlayerIndex;
        public int targetPlayerIndex;
        public int avoidPlayerIndex;
        public Area area;
        public Area targetArea;
        public Vector2 targetPosition;
    }

    enum Area
    {
        Ground,
        LeftBranch,
        TopLeftBranch,
        TopRightBranch,
        MiddleBranch,
        RightBranch,
        VeryTopBranch,
        Unknown
    }
}
