/*
 * Pairs an RseRace and an RseLocation with a start time, and derives the end time as eight game
 * days after that start.
 */
using System;

namespace FinalFantasyXITools.Timer
{
    public class RseSchedule
    {
        internal DateTime _start;
        public DateTime Start { get { return _start; } }

        internal DateTime _end = DateTime.MinValue;
        public DateTime End { get { return _end; } }

        internal RseRace _race;
        public RseRace Race { get { return _race; } }

        internal RseLocation _location;
        public RseLocation Location { get { return _location; } }

        internal RseSchedule(DateTime TheStart, RseRace TheRace, RseLocation TheLocation)
        {
            _start = TheStart;
            // End is start plus eight times FFXITimer.MillisecondsPerGameDay, truncated to int
            // milliseconds. The fields are internal, so a later change to _start does not move
            // _end.
            _end = _start + new TimeSpan(0, 0, 0, 0, (int)(FFXITimer.MillisecondsPerGameDay * 8));
            _race = TheRace;
            _location = TheLocation;
        }
    }
}
