/*
 * Immutable record of one day: its weekday, start and end times, and its moon phase and percent.
 */
using System;

namespace FinalFantasyXITools.Timer
{
    public class VanadielDayInfo
    {
        private VanaDay _day;
        public VanaDay Day { get { return _day; } }

        private DateTime _start;
        public DateTime Start { get { return _start; } }

        private DateTime _end;
        public DateTime End { get { return _end; } }

        private MoonPhase _moonPhase;
        public MoonPhase MoonPhase { get { return _moonPhase; } }

        private double _moonPercent;
        public double MoonPercent { get { return _moonPercent; } }

        public VanadielDayInfo(VanaDay day, DateTime Start, DateTime End, MoonPhase theMoonPhase, double MoonPercent)
        {
            _day = day;
            _start = Start;
            _end = End;
            _moonPhase = theMoonPhase;
            _moonPercent = MoonPercent;
        }

        public override string ToString()
        {
            // FFXITimer.MoonPhases is indexed by the enum's integer value, so that array must
            // follow MoonPhase order. The weekday itself is not printed.
            return string.Format("{0} to {1} : {2} {3}%", _start.ToString(), _end.ToString(), FFXITimer.MoonPhases[(int)_moonPhase], _moonPercent);
        }
    }
}
