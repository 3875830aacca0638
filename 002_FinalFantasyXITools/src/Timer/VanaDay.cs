/*
 * Weekdays in order; VanadielTime maps indexes 0 to 7 onto them.
 */
namespace FinalFantasyXITools.Timer
{
    public enum VanaDay
    {
        Firesday,
        Earthsday,
        Watersday,
        Windsday,
        Iceday,
        Lightningday,
        Lightsday,
        Darksday,
        All
    }

}
