/*
 * Converts a DateTime into a Vana'diel date. The DateTime constructor counts game milliseconds
 * from a fixed UTC basis, then splits that count into year, month, day, hour, minute, second and
 * an eight-day weekday. The other constructors set the fields directly. The comparison operators
 * order instances by the six date and time fields only.
 */
using System;

namespace FinalFantasyXITools.Timer
{
    [Serializable]
    public class VanadielTime
    {
        /// <summary>
        /// Fixed UTC reference point; the input is converted to UTC before its distance from this
        /// point is taken.
        /// </summary>
        private static readonly DateTime _basisDate = new DateTime(2002, 6, 23, 15, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Milliseconds in one 24-hour day; the split below uses it as the length of one game day,
        /// so total is counted in game milliseconds.
        /// </summary>
        private static readonly long _msRealDay = 86400000;

        private DateTime _sourceDate = DateTime.MinValue;

        private int _year;
        public int Year { get { return _year; } }

        private int _month;
        public int Month { get { return _month; } }

        private int _day;
        public int Day { get { return _day; } }

        private int _hour;
        public int Hour { get { return _hour; } }

        private int _minute;
        public int Minute { get { return _minute; } }

        private int _second;
        public int Second { get { return _second; } }

        private VanaDay _dayOfWeek;
        public VanaDay DayOfWeek { get { return _dayOfWeek; } }

        public DateTime SourceDate { get { return _sourceDate; } }

        public VanadielTime()
        {
        }

        /// <summary>
        /// Sets the six fields as given with no range check; DayOfWeek stays Firesday (zero) and
        /// SourceDate stays DateTime.MinValue.
        /// </summary>
        public VanadielTime(int year, int month, int day, int hour, int minute, int second)
        {
            _year = year;
            _month = month;
            _day = day;
            _hour = hour;
            _minute = minute;
            _second = second;
        }


        internal VanadielTime(DateTime dateTime)
        {
            _sourceDate = dateTime;
            // The elapsed time since the basis date is scaled by 25, and then a fixed 323310 days
            // is added. At the basis date itself, total is exactly 323310 days.
            double total = ((323310L * _msRealDay) + ((FFXITimer.GetTime(dateTime.ToUniversalTime()) - FFXITimer.GetTime(_basisDate)) * 25));

            // Years are 360 days and months 30, and month and day are one-based. So 323310 days
            // gives year 898 with 30 days left over, then month 2, day 1 and time 00:00:00.
            _year = (int)Math.Floor(total / (360L * _msRealDay));
            _month = (int)Math.Floor((total % (360L * _msRealDay)) / (30L * _msRealDay)) + 1;
            _day = (int)Math.Floor((total % (30L * _msRealDay)) / _msRealDay) + 1;
            _hour = (int)Math.Floor((total % (_msRealDay)) / 3600000);
            _minute = (int)Math.Floor((total % 3600000) / 60000);
            _second = (int)Math.Floor((total % 60000) / 1000);
            // The weekday repeats every eight days; 323310 mod 8 is 6, which is Lightsday. For a
            // nonnegative total the index is 0 to 7, so All does not occur.
            _dayOfWeek = (VanaDay)(int)Math.Floor((total % (8L * _msRealDay)) / _msRealDay);
        }

        public override string ToString()
        {
            // Weekday name first, then zero-padded fields, for example "Lightsday : 0898-02-01
            // 00:00:00" for the basis date.
            return string.Format("{6} : {0}-{1}-{2} {3}:{4}:{5}",
                _year.ToString().PadLeft(4, '0'),
                _month.ToString().PadLeft(2, '0'),
                _day.ToString().PadLeft(2, '0'),
                _hour.ToString().PadLeft(2, '0'),
                _minute.ToString().PadLeft(2, '0'),
                _second.ToString().PadLeft(2, '0'),
                _dayOfWeek.ToString()
            );
        }

        /// <summary>
        /// Compares field by field from Year down to Second. DayOfWeek and SourceDate are ignored,
        /// and both operands must be non-null since their properties are read.
        /// </summary>
        public static bool operator <(VanadielTime t1, VanadielTime t2)
        {
            if (t1.Year != t2.Year) { return t1.Year < t2.Year; }
            if (t1.Month != t2.Month) { return t1.Month < t2.Month; }
            if (t1.Day != t2.Day) { return t1.Day < t2.Day; }
            if (t1.Hour != t2.Hour) { return t1.Hour < t2.Hour; }
            if (t1.Minute != t2.Minute) { return t1.Minute < t2.Minute; }
            return (t1.Second < t2.Second);
        }

        public static bool operator >(VanadielTime t1, VanadielTime t2)
        {
            if (t1.Year != t2.Year) { return t1.Year > t2.Year; }
            if (t1.Month != t2.Month) { return t1.Month > t2.Month; }
            if (t1.Day != t2.Day) { return t1.Day > t2.Day; }
            if (t1.Hour != t2.Hour) { return t1.Hour > t2.Hour; }
            if (t1.Minute != t2.Minute) { return t1.Minute > t2.Minute; }
            return (t1.Second > t2.Second);
        }

        /// <summary>
        /// Equal when all six date and time fields match, whatever DayOfWeek or SourceDate hold.
        /// </summary>
        public static bool operator ==(VanadielTime t1, VanadielTime t2)
        {
            return (t1.Year == t2.Year &&
                t1.Month == t2.Month &&
                t1.Day == t2.Day &&
                t1.Hour == t2.Hour &&
                t1.Minute == t2.Minute &&
                t1.Second == t2.Second);
        }

        public static bool operator !=(VanadielTime t1, VanadielTime t2)
        {
            return (t1.Year != t2.Year ||
                t1.Month != t2.Month ||
                t1.Day != t2.Day ||
                t1.Hour != t2.Hour ||
                t1.Minute != t2.Minute ||
                t1.Second != t2.Second);
        }
    }
}
