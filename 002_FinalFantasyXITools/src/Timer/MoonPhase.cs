/*
 * Eight moon phases; FFXITimer.MoonPhases must list its names in this order.
 */
namespace FinalFantasyXITools.Timer
{
    public enum MoonPhase
    {
        FullMoon,
        WaningGibbous,
        LastQuarter,
        WaningCrescent,
        NewMoon,
        WaxingCrescent,
        FirstQuarter,
        WaxingGibbous
    }
}
