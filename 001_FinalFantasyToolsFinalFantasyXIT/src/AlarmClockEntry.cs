/*
 * Holds one alarm set on either Vanadiel time or Earth time, with an optional day of the week, and
 * plays a sound file while it is due. UpdateState is called repeatedly: each call compares the
 * current time with the alarm's hour and minute. A match starts the sound and marks the entry
 * Alarming, and a later mismatch stops it. Clear silences a sounding alarm for the rest of its due
 * minute, while Reset lifts that block at once. AlarmClockSerializationHelper pairs an entry with
 * an enabled flag for storage.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using FinalFantasyXITools.Timer;

namespace FinalFantasyTools.FinalFantasyXITimer
{
    [Serializable()]
    public class AlarmClockEntry
    {
        /// <summary>
        /// True means the day of the week is ignored. Both day setters write it, so the one called
        /// last decides, whichever clock the entry uses.
        /// </summary>
        private bool _timeOnly = true;

        private AlarmState _state = AlarmState.NotAlarming;
        /// <summary>
        /// Not serialized, so a deserialized entry starts with no player and PlaySound creates one
        /// when needed.
        /// </summary>
        [NonSerialized]
        private SoundPlayer2 _soundPlayer = null;
        private bool _isVanadielTimeAlarm = true;

        private VanadielTime _vanaAlarmTime = null;
        private VanaDay _vanaAlarmDay = VanaDay.All;
        /// <summary>
        /// VanaDay.All stands for "nothing cleared". Otherwise it holds the Vanadiel day on which
        /// Clear was called, which blocks re-sounding until the due minute has passed.
        /// </summary>
        private VanaDay _vanaClearDay = VanaDay.All; // day cleared to prevent alarm from reenabling.

        private DateTime _earthAlarmTime = DateTime.MinValue;
        private Day _earthAlarmDay = Day.Default;
        /// <summary>
        /// -1 never equals a real minute (0 to 59), so it means "nothing cleared". Set back to -1
        /// once the due minute has passed.
        /// </summary>
        private int _earthClearMinute = -1;
        private string _description;
        private string _alarmSoundFilename;
        [NonSerialized]
        private Control _control;

        public VanadielTime VanadielAlarmTime { get { return _vanaAlarmTime; } set { _vanaAlarmTime = value; } }
        public VanaDay VanadielAlarmDay
        {
            get
            {
                return _vanaAlarmDay;
            }
            set
            {
                _vanaAlarmDay = value;
                if (value == VanaDay.All) _timeOnly = true;
                else _timeOnly = false;
            }
        }
        public DateTime EarthAlarmTime { get { return _earthAlarmTime; } set { _earthAlarmTime = value; } }
        public Day EarthAlarmDay
        {
            get
            {
                return _earthAlarmDay;
            }
            set
            {
                _earthAlarmDay = value;
                if (value == Day.Default) _timeOnly = true;
                else _timeOnly = false;
            }
        }
        public bool Alarming
        {
            get { return _state == AlarmState.Alarming; }
        }
        public string AlarmSoundFilename
        {
            get { return _alarmSoundFilename; }
            set
            {
                // Stops any playing sound first, so the next PlaySound opens the new file instead
                // of leaving the old one running.
                StopSound();
                _alarmSoundFilename = value;
            }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        public bool IsVanadielTimeAlarm
        {
            get { return _isVanadielTimeAlarm; }
            set { _isVanadielTimeAlarm = value; }
        }

        /// <summary>
        /// Each constructor sets the time for one clock only. The other clock's time stays null or
        /// DateTime.MinValue, and the day stays at its every-day default.
        /// </summary>
        internal AlarmClockEntry(VanadielTime TheAlarmTime, string TheAlarmSoundFilename, Control TheControl)
        {
            _vanaAlarmTime = TheAlarmTime;
            _alarmSoundFilename = TheAlarmSoundFilename;
            _control = TheControl;
            _isVanadielTimeAlarm = true;
        }
        internal AlarmClockEntry(DateTime TheAlarmTime, string TheAlarmSoundFilename, Control TheControl)
        {
            _earthAlarmTime = TheAlarmTime;
            _alarmSoundFilename = TheAlarmSoundFilename;
            _control = TheControl;
            _isVanadielTimeAlarm = false;
        }

        /// <summary>
        /// Each call checks a single moment. The alarm keeps sounding across calls within the due
        /// minute because PlaySound does nothing while a player exists.
        /// </summary>
        public void UpdateState()
        {
            if (_isVanadielTimeAlarm)
            {
                // Only hour, minute and day of week are compared, so the date parts of the stored
                // alarm time never matter.
                VanadielTime vt = FFXITimer.GetVanadielTime(DateTime.Now);
                if (_timeOnly)
                {
                    if (vt.Hour == _vanaAlarmTime.Hour && vt.Minute == _vanaAlarmTime.Minute &&
                        vt.DayOfWeek != _vanaClearDay)
                    {
                        PlaySound();
                        _state = AlarmState.Alarming;
                    }
                    else if (vt.Hour != _vanaAlarmTime.Hour || vt.Minute != _vanaAlarmTime.Minute)
                    {
                        // Reached only once the hour or minute differs. A match that is blocked by
                        // the clear day falls through both branches and leaves the state
                        // unchanged.
                        StopSound();
                        _state = AlarmState.NotAlarming;
                        _vanaClearDay = VanaDay.All;
                    }
                }
                else
                {
                    // The current day must equal the chosen day and must also differ from the day
                    // on which Clear ran.
                    if (vt.Hour == _vanaAlarmTime.Hour && vt.Minute == _vanaAlarmTime.Minute &&
                        vt.DayOfWeek == _vanaAlarmDay && vt.DayOfWeek != _vanaClearDay)
                    {
                        PlaySound();
                        _state = AlarmState.Alarming;
                    }
                    else if (vt.Hour != _vanaAlarmTime.Hour || vt.Minute != _vanaAlarmTime.Minute)
                    {
                        StopSound();
                        _state = AlarmState.NotAlarming;
                        _vanaClearDay = VanaDay.All;
                    }
                }
            }
            else
            {
                DateTime dt = DateTime.Now;
                if (_timeOnly)
                {
                    // The clear marker holds only a minute, so it blocks this match for the rest
                    // of the minute in which Clear ran. It is dropped once that minute passes.
                    if (dt.Hour == _earthAlarmTime.Hour && dt.Minute == _earthAlarmTime.Minute &&
                        dt.Minute != _earthClearMinute)
                    {
                        PlaySound();
                        _state = AlarmState.Alarming;
                    }
                    else if (dt.Hour != _earthAlarmTime.Hour || dt.Minute != _earthAlarmTime.Minute)
                    {
                        StopSound();
                        _state = AlarmState.NotAlarming;
                        _earthClearMinute = -1;
                    }
                }
                else
                {
                    // Maps the form's Day values to System.DayOfWeek. Sunday is both the start
                    // value and the result for any value not listed.
                    DayOfWeek dow = DayOfWeek.Sunday;
                    if (_earthAlarmDay == Day.Sunday) dow = DayOfWeek.Sunday;
                    else if (_earthAlarmDay == Day.Monday) dow = DayOfWeek.Monday;
                    else if (_earthAlarmDay == Day.Tuesday) dow = DayOfWeek.Tuesday;
                    else if (_earthAlarmDay == Day.Wednesday) dow = DayOfWeek.Wednesday;
                    else if (_earthAlarmDay == Day.Thursday) dow = DayOfWeek.Thursday;
                    else if (_earthAlarmDay == Day.Friday) dow = DayOfWeek.Friday;
                    else if (_earthAlarmDay == Day.Saturday) dow = DayOfWeek.Saturday;

                    if (dt.Hour == _earthAlarmTime.Hour && dt.Minute == _earthAlarmTime.Minute
                        && dt.DayOfWeek == dow && dt.Minute != _earthClearMinute)
                    {
                        PlaySound();
                        _state = AlarmState.Alarming;
                    }
                    else if (dt.Hour != _earthAlarmTime.Hour || dt.Minute != _earthAlarmTime.Minute)
                    {
                        StopSound();
                        _state = AlarmState.NotAlarming;
                        _earthClearMinute = -1;
                    }
                }
            }
        }
        /// <summary>
        /// Records the current Vanadiel day and Earth minute, so UpdateState will not restart the
        /// alarm before its due minute has passed. Example: cleared at 07:15, the 07:15 Earth alarm
        /// stays silent until the minute changes, and sounds again at its next 07:15.
        /// </summary>
        public void Clear()
        {
            StopSound();
            _state = AlarmState.NotAlarming;
            DateTime dt = DateTime.Now;
            _vanaClearDay = FFXITimer.GetVanadielTime(dt).DayOfWeek;
            _earthClearMinute = dt.Minute;
        }
        /// <summary>
        /// Removes the clear markers without waiting for the due minute to pass.
        /// </summary>
        public void Reset()
        {
            StopSound();
            _state = AlarmState.NotAlarming;
            _vanaClearDay = VanaDay.All;
            _earthClearMinute = -1;
        }
        /// <summary>
        /// Creates and starts a player only when none exists, so repeated calls during the due
        /// minute do not restart the sound.
        /// </summary>
        private void PlaySound()
        {
            if (_soundPlayer == null)
            {
                _soundPlayer = new SoundPlayer2();
                _soundPlayer.Init(_alarmSoundFilename, true);
                _soundPlayer.Play();
            }
        }

        /// <summary>
        /// Disposes and drops the player, so the next PlaySound builds a new one that picks up a
        /// changed filename.
        /// </summary>
        private void StopSound()
        {
            if (_soundPlayer != null)
            {
                _soundPlayer.Stop();
                _soundPlayer.Dispose();
                _soundPlayer = null;
            }
        }
    }

    /// <summary>
    /// Pairs an entry with an enabled flag so both are serialized together; the player and control
    /// inside the entry are left out.
    /// </summary>
    [Serializable()]
    public class AlarmClockSerializationHelper
    {
        public AlarmClockEntry _alarm;
        public bool _enabled;

        internal AlarmClockSerializationHelper(AlarmClockEntry alarm, bool enabled)
        {
            _alarm = alarm;
            _enabled = enabled;
        }
    }
}
