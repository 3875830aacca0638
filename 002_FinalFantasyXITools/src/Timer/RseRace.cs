/*
 * Names eight race values plus an All value, used by RseSchedule.
 */
namespace FinalFantasyXITools.Timer
{
    public enum RseRace
    {
        HumeM,
        HumeF,
        ElvaanM,
        ElvaanF,
        TarutaruM,
        TarutaruF,
        Mithra,
        Galka,
        All
    }
}
