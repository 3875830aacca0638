/*
 * Guild open and closed states; Undefined is value zero and so the default.
 */
namespace FinalFantasyXITools.Timer
{
    public enum GuildStatus
    {
        Undefined,
        ClosedOpenTomorrow,
        ClosedOpenToday,
        ClosedForHoliday,
        OpenForBusiness,
        ClosedHolidayTomorrow
    }
}
