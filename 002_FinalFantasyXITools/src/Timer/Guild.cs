/*
 * Names nine guilds as enum values, with Alchemy first at zero.
 */
namespace FinalFantasyXITools.Timer
{
    public enum Guild
    {
        Alchemy,
        Smithing,
        Boneworking,
        Goldsmithing,
        Clothcraft,
        Woodworking,
        Leathercraft,
        Fishing,
        Cooking,
    }
}
