/*
 * Holds sixteen TimeSpan slots for airship times: arriving and departing, to and from each of
 * Bastok, Kazham, Sandoria and Windurst. Each public property only reads its field. The fields and
 * the constructor are internal, so code inside this assembly creates the object and fills in the
 * values. Every slot starts at TimeSpan.MinValue, and a reader gets that value for any slot not
 * yet assigned.
 */
using System;

namespace FinalFantasyXITools.Timer
{
    public class AirshipSchedule
    {
        /// <summary>
        /// Compare a slot against TimeSpan.MinValue to tell an unassigned slot from a set one,
        /// because TimeSpan.Zero is a valid time and cannot serve that purpose.
        /// </summary>
        internal TimeSpan _toBastokArriving = TimeSpan.MinValue;
        public TimeSpan ToBastokArriving { get { return _toBastokArriving; } }

        internal TimeSpan _toBastokDeparting = TimeSpan.MinValue;
        public TimeSpan ToBastokDeparting { get { return _toBastokDeparting; } }

        internal TimeSpan _toKazhamArriving = TimeSpan.MinValue;
        public TimeSpan ToKazhamArriving { get { return _toKazhamArriving; } }

        internal TimeSpan _toKazhamDeparting = TimeSpan.MinValue;
        public TimeSpan ToKazhamDeparting { get { return _toKazhamDeparting; } }

        internal TimeSpan _toSandoriaArriving = TimeSpan.MinValue;
        public TimeSpan ToSandoriaArriving { get { return _toSandoriaArriving; } }

        internal TimeSpan _toSandoriaDeparting = TimeSpan.MinValue;
        public TimeSpan ToSandoriaDeparting { get { return _toSandoriaDeparting; } }

        internal TimeSpan _toWindurstArriving = TimeSpan.MinValue;
        public TimeSpan ToWindurstArriving { get { return _toWindurstArriving; } }

        internal TimeSpan _toWindurstDeparting = TimeSpan.MinValue;
        public TimeSpan ToWindurstDeparting { get { return _toWindurstDeparting; } }

        /// <summary>
        /// The from-group mirrors the to-group above, with the same four places and the same
        /// arriving and departing pair, so a change to one group's layout usually needs the same
        /// change in the other.
        /// </summary>
        internal TimeSpan _fromBastokArriving = TimeSpan.MinValue;
        public TimeSpan FromBastokArriving { get { return _fromBastokArriving; } }

        internal TimeSpan _fromBastokDeparting = TimeSpan.MinValue;
        public TimeSpan FromBastokDeparting { get { return _fromBastokDeparting; } }

        internal TimeSpan _fromKazhamArriving = TimeSpan.MinValue;
        public TimeSpan FromKazhamArriving { get { return _fromKazhamArriving; } }

        internal TimeSpan _fromKazhamDeparting = TimeSpan.MinValue;
        public TimeSpan FromKazhamDeparting { get { return _fromKazhamDeparting; } }

        internal TimeSpan _fromSandoriaArriving = TimeSpan.MinValue;
        public TimeSpan FromSandoriaArriving { get { return _fromSandoriaArriving; } }

        internal TimeSpan _fromSandoriaDeparting = TimeSpan.MinValue;
        public TimeSpan FromSandoriaDeparting { get { return _fromSandoriaDeparting; } }

        internal TimeSpan _fromWindurstArriving = TimeSpan.MinValue;
        public TimeSpan FromWindurstArriving { get { return _fromWindurstArriving; } }

        internal TimeSpan _fromWindurstDeparting = TimeSpan.MinValue;
        public TimeSpan FromWindurstDeparting { get { return _fromWindurstDeparting; } }

        /// <summary>
        /// The constructor does no work, so a new instance holds only MinValue slots until assembly
        /// code writes the internal fields directly.
        /// </summary>
        internal AirshipSchedule()
        {
        }
    }
}
