using System;

namespace FinalFantasyXITools.Timer
{
	public partial class FFXITimer
	{
		#region Static Data
		static FFXITimer() {
			_unixDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			_basisDate = new DateTime(2002, 6, 23, 15, 0, 0, DateTimeKind.Utc);
			_mnDate = new DateTime(2004, 1, 25, 2, 31, 12, DateTimeKind.Utc);
			_rseDate = new DateTime(2004, 1, 28, 9, 14, 24, DateTimeKind.Utc);
			_msRealDay = 86400000;
			_msGameDay = _msRealDay / 25;

			_moonPhases = new string[] { "Full Moon", "Waning Gibbous", "Last Quarter", "Waning Crescent", "New Moon", "Waxing Crescent", "First Quarter", "Waxing Gibbous" };
			_rseRaces = new string[] { "Hume Male", "Hume Female", "Elvaan Male", "Elvaan Female", "Tarutaru Male", "Tarutaru Female", "Mithra", "Galka" };
			_rseLocations = new string[] { "Gusgen Mines", "Maze of Shakrami", "Ordelle Caves" };

			// GetFerrySchedule passes BoatSched2 with the arrival countdown and day, BoatSched with
			// the departure ones. The 22:30 arrival falls on the day before the 00:00 departure.
			BoatDayOffset = new int[] { 0, 0, 7 };
			BoatSched = new string[] { "08:00", "16:00", "00:00" };
			BoatSched2 = new string[] { "06:30", "14:30", "22:30" };
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Works out a guild's status from the current game time, with the countdown to its next
		/// opening or closing.
		/// </summary>
		/// <param name="Open">Opening game hour</param>
		/// <param name="Close">Closing game hour</param>
		/// <param name="Holiday">Weekday (VanaDay value) on which the guild stays closed</param>
		private static void GuildHelper(int Open, int Close, int Holiday, out TimeSpan Countdown, out GuildStatus Status) {
			VanadielTime vt = GetVanadielTime(DateTime.Now);
			double msGameHour = _msGameDay / 24d;
			double now = vt.Hour * msGameHour + vt.Minute * msGameHour / 60 + vt.Second * msGameHour / 3600;
			double toMidnight = _msGameDay - now;
			int day = (int)vt.DayOfWeek;
			double countdown;

			if(day == Holiday && vt.Hour < Close) {
				Status = GuildStatus.ClosedForHoliday;
				countdown = toMidnight + Open * msGameHour;
			} else if(vt.Hour < Open) {
				Status = GuildStatus.ClosedOpenToday;
				countdown = Open * msGameHour - now;
			} else if(vt.Hour < Close) {
				Status = GuildStatus.OpenForBusiness;
				countdown = Close * msGameHour - now;
			} else if((day + 1) % 8 == Holiday) {
				Status = GuildStatus.ClosedHolidayTomorrow;
				countdown = toMidnight + _msGameDay + Open * msGameHour;
			} else {
				Status = GuildStatus.ClosedOpenTomorrow;
				countdown = toMidnight + Open * msGameHour;
			}
			Countdown = new TimeSpan(0, 0, 0, 0, (int)countdown);
		}

		/// <summary>
		/// Countdowns to an airship route's next arrival and departure. A route leaves every
		/// quarter of a game day from Offset on, and arrives one game hour before it leaves.
		/// </summary>
		/// <param name="Elapsed">Milliseconds elapsed in the current game day</param>
		/// <param name="Offset">Milliseconds into the game day of the route's first departure</param>
		/// <param name="Weekday">Current weekday, from 0 to 7</param>
		private static void AirHelper(double Elapsed, double Offset, double Weekday, out TimeSpan Arriving, out TimeSpan Departing) {
			double period = _msGameDay / 4d;
			double departure = Offset + Math.Max(0, Math.Ceiling((Elapsed - Offset) / period)) * period;
			double arrival = departure - _msGameDay / 24d;

			Departing = new TimeSpan(0, 0, 0, 0, (int)(departure - Elapsed));
			Arriving = new TimeSpan(0, 0, 0, 0, (int)Math.Max(0, arrival - Elapsed));
		}
		#endregion
	}
}
