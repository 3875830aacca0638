/*
 * Names three locations plus an All value, used by RseSchedule.
 */
namespace FinalFantasyXITools.Timer
{
    public enum RseLocation
    {
        GusgenMines,
        MazeOfShakrami,
        OrdelleCaves,
        All
    }
}
