/*
 * Immutable holder for one new-moon window and one full-moon window, each given as a start and an
 * end DateTime. The constructor stores the four values in its parameter order, and nothing checks
 * that a start comes before its end.
 */
using System;

namespace FinalFantasyXITools.Timer
{
    public class MoonSchedule
    {
        private DateTime _newMoonStart;
        public DateTime NewMoonStart { get { return _newMoonStart; } }

        private DateTime _newMoonEnd;
        public DateTime NewMoonEnd { get { return _newMoonEnd; } }

        private DateTime _fullMoonStart;
        public DateTime FullMoonStart { get { return _fullMoonStart; } }

        private DateTime _fullMoonEnd;
        public DateTime FullMoonEnd { get { return _fullMoonEnd; } }

        public MoonSchedule(DateTime TheNewMoonStart, DateTime TheNewMoonEnd, DateTime TheFullMoonStart, DateTime TheFullMoonEnd)
        {
            _newMoonStart = TheNewMoonStart;
            _newMoonEnd = TheNewMoonEnd;
            _fullMoonStart = TheFullMoonStart;
            _fullMoonEnd = TheFullMoonEnd;
        }
    }
}
