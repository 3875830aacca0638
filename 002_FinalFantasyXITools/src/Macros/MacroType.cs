/*
 * Names the two macro kinds, Alt and Ctrl, as enum values.
 */
namespace FinalFantasyXITools.Macros
{
    public enum MacroType
    {
        Alt,
        Ctrl
    }
}
