/*
 * Checks FFXITimer's calendar arithmetic against values recomputed in the tests: the Vana'diel
 * clock, moon phases and their schedule, weekday and RSE listings, guild hours, airship and ferry
 * countdowns, day images and countdown formatting. Most tests start from DateTime.Now and turn a
 * returned countdown or start back into a Vana'diel time to see where it lands. One second is
 * added before converting, so an instant on a boundary counts toward the period that begins there.
 */
using System;
using System.Collections.Generic;
using FinalFantasyXITools.Timer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FinalFantasyXITools.Tests
{
	public class TimerTests
	{
		/// <summary>
		/// These are the same instants as the basis and moon dates in FFXITimer's static data.
		/// GameDay is 86,400,000 ms ÷ 25.
		/// </summary>
		private static readonly DateTime Basis = new DateTime(2002, 6, 23, 15, 0, 0, DateTimeKind.Utc);
		private static readonly DateTime MoonBasis = new DateTime(2004, 1, 25, 2, 31, 12, DateTimeKind.Utc);
		private const double GameDay = 3456000;

		[Fact]
		public void VanadielClockAndComparisons() {
			VanadielTime start = FFXITimer.GetVanadielTime(Basis);
			Assert.Equal("Lightsday : 0898-02-01 00:00:00", start.ToString());
			Assert.Equal(Basis, start.SourceDate);

			// One real hour is 25 game hours: a day and an hour later.
			VanadielTime later = FFXITimer.GetVanadielTime(Basis.AddMinutes(60).AddSeconds(2.4));
			Assert.Equal(new int[] { 898, 2, 2, 1, 1, 0 }, new int[] { later.Year, later.Month, later.Day, later.Hour, later.Minute, later.Second });
			Assert.Equal(VanaDay.Darksday, later.DayOfWeek);

			Assert.True(start < later && later > start && start != later);
			Assert.False(start > later || later < start || start == later);
			// == ignores SourceDate, so a time built from the same fields equals the converted
			// one.
			Assert.True(new VanadielTime(898, 2, 1, 0, 0, 0) == start);
		}

		[Theory]
		[InlineData(0, -100, MoonPhase.FullMoon)]
		[InlineData(3, -93, MoonPhase.WaningGibbous)]
		[InlineData(20, -52, MoonPhase.LastQuarter)]
		[InlineData(37, -12, MoonPhase.WaningCrescent)]
		[InlineData(38, -10, MoonPhase.NewMoon)]
		[InlineData(42, 0, MoonPhase.NewMoon)]
		[InlineData(58, 38, MoonPhase.WaxingCrescent)]
		[InlineData(63, 50, MoonPhase.FirstQuarter)]
		[InlineData(79, 88, MoonPhase.WaxingGibbous)]
		[InlineData(80, 90, MoonPhase.FullMoon)]
		public void MoonPhaseOfCycleDay(int day, int percent, MoonPhase phase) {
			int p;
			MoonPhase mp;
			// Each case samples the middle of a cycle day so the day edges cannot shift it. Across
			// the 84-day cycle, the percent climbs from -100 on day 0 through 0 at day 42 (new
			// moon) to +90 on day 80.
			FFXITimer.GetMoonPhase(MoonBasis.AddMilliseconds((day + 0.5) * GameDay), out p, out mp);
			Assert.Equal(percent, p);
			Assert.Equal(phase, mp);
			Assert.Equal(8, FFXITimer.MoonPhases.Length);
		}

		[Fact]
		public void MoonScheduleLiesAheadAndMatchesPhases() {
			MoonSchedule[] moons = FFXITimer.GetMoonSchedule(3);
			Assert.Equal(3, moons.Length);
			// At least one end of the first entry is still ahead, so moons already over are not
			// listed.
			Assert.True(moons[0].NewMoonEnd >= DateTime.Now || moons[0].FullMoonEnd >= DateTime.Now);
			for (int i = 0; i < moons.Length; i++) {
				Assert.Equal(7 * GameDay, (moons[i].NewMoonEnd - moons[i].NewMoonStart).TotalMilliseconds, 0);
				Assert.Equal(7 * GameDay, (moons[i].FullMoonEnd - moons[i].FullMoonStart).TotalMilliseconds, 0);
				Assert.Equal(MoonPhase.NewMoon, PhaseAt(moons[i].NewMoonStart));
				Assert.Equal(MoonPhase.FullMoon, PhaseAt(moons[i].FullMoonStart));
				// Consecutive full moons end 84 game days apart, one whole cycle.
				if (i > 0)
					Assert.Equal(84 * GameDay, (moons[i].FullMoonEnd - moons[i - 1].FullMoonEnd).TotalMilliseconds, 0);
			}
		}

		private static MoonPhase PhaseAt(DateTime time) {
			int percent;
			MoonPhase phase;
			FFXITimer.GetMoonPhase(time.AddSeconds(1), out percent, out phase);
			return phase;
		}

		[Fact]
		public void DayScheduleForAllDaysOneDayAndOnePhase() {
			VanadielDayInfo[] all = FFXITimer.GetDaySched(10, VanaDay.All);
			Assert.Equal(10, all.Length);
			// A day is listed until an hour after it starts.
			Assert.InRange((DateTime.Now - all[0].Start).TotalMinutes, -60, 60);
			for (int i = 0; i < all.Length; i++) {
				CheckDay(all[i]);
				if (i > 0) Assert.Equal(all[i - 1].End, all[i].Start);
			}

			VanadielDayInfo[] iceDays = FFXITimer.GetDaySched(3, VanaDay.Iceday);
			for (int i = 0; i < iceDays.Length; i++) {
				Assert.Equal(VanaDay.Iceday, iceDays[i].Day);
				CheckDay(iceDays[i]);
				// With eight weekdays, each Iceday begins eight game days after the last.
				if (i > 0) Assert.Equal(8 * GameDay, (iceDays[i].Start - iceDays[i - 1].Start).TotalMilliseconds, 0);
			}

			foreach (VanadielDayInfo info in FFXITimer.GetDaySched(2, VanaDay.Firesday, MoonPhase.NewMoon)) {
				Assert.Equal(VanaDay.Firesday, info.Day);
				Assert.Equal(MoonPhase.NewMoon, info.MoonPhase);
				CheckDay(info);
			}
		}

		private static void CheckDay(VanadielDayInfo info) {
			Assert.Equal(GameDay, (info.End - info.Start).TotalMilliseconds, 0);
			Assert.Equal(info.Day, FFXITimer.GetVanadielTime(info.Start.AddSeconds(1)).DayOfWeek);
			Assert.Equal(info.MoonPhase, PhaseAt(info.Start));
			Assert.Contains(FFXITimer.MoonPhases[(int)info.MoonPhase], info.ToString());
		}

		[Fact]
		public void RseScheduleByRaceAndLocation() {
			// Race cycles through 8 and location through 3, so each pairing returns every 24
			// entries. The 64 entries cover every start the filtered calls below return; for
			// example, the second HumeF entry at Gusgen Mines falls within the first 48.
			RseSchedule[] cycle = FFXITimer.GetRseSchedule(64, RseRace.All, RseLocation.All);
			Assert.True(cycle[0].End >= DateTime.Now && cycle[0].Start <= DateTime.Now);
			Dictionary<DateTime, RseSchedule> byStart = new Dictionary<DateTime, RseSchedule>();
			for (int i = 0; i < cycle.Length; i++) {
				byStart[cycle[i].Start] = cycle[i];
				if (i > 0) {
					Assert.Equal(cycle[i - 1].End, cycle[i].Start);
					Assert.Equal(((int)cycle[i - 1].Race + 1) % 8, (int)cycle[i].Race);
					Assert.Equal(((int)cycle[i - 1].Location + 1) % 3, (int)cycle[i].Location);
				}
			}
			CheckRse(byStart, FFXITimer.GetRseSchedule(2, RseRace.Galka, RseLocation.All), RseRace.Galka, null);
			CheckRse(byStart, FFXITimer.GetRseSchedule(3, RseRace.All, RseLocation.OrdelleCaves), null, RseLocation.OrdelleCaves);
			CheckRse(byStart, FFXITimer.GetRseSchedule(2, RseRace.HumeF, RseLocation.GusgenMines), RseRace.HumeF, RseLocation.GusgenMines);
			Assert.Equal(8, FFXITimer.RseRaces.Length);

			// East of UTC the event running now is listed first too.
			string zone = Environment.GetEnvironmentVariable("TZ");
			Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
			// TimeZoneInfo caches the local zone, so the cache is cleared after each change for TZ
			// to take effect. The finally block restores TZ even when the assert fails.
			TimeZoneInfo.ClearCachedData();
			try {
				RseSchedule current = FFXITimer.GetRseSchedule(1, RseRace.All, RseLocation.All)[0];
				Assert.True(current.Start <= DateTime.Now && DateTime.Now <= current.End);
			} finally {
				Environment.SetEnvironmentVariable("TZ", zone);
				TimeZoneInfo.ClearCachedData();
			}
			Assert.Equal(3, FFXITimer.RseLocations.Length);
		}

		private static void CheckRse(Dictionary<DateTime, RseSchedule> byStart, RseSchedule[] found, RseRace? race, RseLocation? location) {
			Assert.NotEmpty(found);
			foreach (RseSchedule rs in found) {
				Assert.True(rs.End >= DateTime.Now);
				// A filtered entry must carry the same race and location as the full cycle's entry
				// at the same start.
				Assert.Equal(byStart[rs.Start].Race, rs.Race);
				Assert.Equal(byStart[rs.Start].Location, rs.Location);
				if (race.HasValue) Assert.Equal(race.Value, rs.Race);
				if (location.HasValue) Assert.Equal(location.Value, rs.Location);
			}
		}

		[Fact]
		public void GuildStatusFollowsHoursAndHolidays() {
			// Opening hour, closing hour and holiday of each guild, in Guild order.
			int[,] hours = { { 8, 23, 6 }, { 8, 23, 2 }, { 8, 23, 3 }, { 8, 23, 4 }, { 6, 21, 0 }, { 6, 21, 7 }, { 3, 18, 4 }, { 3, 18, 5 }, { 5, 20, 7 } };
			for (int g = 0; g < hours.GetLength(0); g++) {
				DateTime now;
				VanadielTime vt;
				TimeSpan countdown;
				GuildStatus status;
				do {
					now = DateTime.Now;
					vt = FFXITimer.GetVanadielTime(now);
					FFXITimer.GetGuildInfo((Guild)g, out countdown, out status);
				} while (FFXITimer.GetVanadielTime(DateTime.Now).Hour != vt.Hour);
				int open = hours[g, 0], close = hours[g, 1], holiday = hours[g, 2], day = (int)vt.DayOfWeek;

				GuildStatus expected;
				// For example, take the first row (open 8, close 23, holiday 6). On weekday 5 at
				// hour 23 the guild is past closing and (5 + 1) % 8 is 6, so the status is
				// ClosedHolidayTomorrow.
				if (day == holiday && vt.Hour < close) expected = GuildStatus.ClosedForHoliday;
				else if (vt.Hour < open) expected = GuildStatus.ClosedOpenToday;
				else if (vt.Hour < close) expected = GuildStatus.OpenForBusiness;
				else if ((day + 1) % 8 == holiday) expected = GuildStatus.ClosedHolidayTomorrow;
				else expected = GuildStatus.ClosedOpenTomorrow;
				Assert.Equal(expected, status);
				Assert.NotEqual("", FFXITimer.GetGuildStatusString(status));

				// The countdown ends at the next opening (or closing, while open), on the day the
				// status names.
				VanadielTime then = FFXITimer.GetVanadielTime(now + countdown + TimeSpan.FromSeconds(1));
				Assert.Equal(status == GuildStatus.OpenForBusiness ? close : open, then.Hour);
				Assert.Equal(0, then.Minute);
				// In that example, the countdown skips the holiday and ends at hour 8 on weekday
				// (5 + 2) % 8 = 7.
				int days = status == GuildStatus.ClosedHolidayTomorrow ? 2 : status == GuildStatus.ClosedForHoliday || status == GuildStatus.ClosedOpenTomorrow ? 1 : 0;
				Assert.Equal((day + days) % 8, (int)then.DayOfWeek);
			}
			Assert.Equal("", FFXITimer.GetGuildStatusString(GuildStatus.Undefined));
		}

		[Fact]
		public void AirshipCountdownsWithinAQuarterDay() {
			DateTime now = DateTime.Now;
			AirshipSchedule air = FFXITimer.GetAirshipSchedule();
			TimeSpan[] times = { air.ToBastokArriving, air.ToBastokDeparting, air.ToKazhamArriving, air.ToKazhamDeparting,
				air.ToSandoriaArriving, air.ToSandoriaDeparting, air.ToWindurstArriving, air.ToWindurstDeparting,
				air.FromBastokArriving, air.FromBastokDeparting, air.FromKazhamArriving, air.FromKazhamDeparting,
				air.FromSandoriaArriving, air.FromSandoriaDeparting, air.FromWindurstArriving, air.FromWindurstDeparting };
			// Arrivals sit at even indices, each followed by its departure.
			for (int i = 0; i < times.Length; i += 2) {
				// Departures repeat every quarter game day (864,000 ms), so the next one is never
				// further off.
				Assert.InRange(times[i + 1].TotalMilliseconds, 0, GameDay / 4);
				Assert.InRange(times[i].TotalMilliseconds, 0, times[i + 1].TotalMilliseconds);
				// An arrival already past reads as zero. Only an arrival still ahead must fall one
				// game hour (144,000 ms) before its departure.
				if (times[i] > TimeSpan.Zero)
					Assert.Equal(GameDay / 24, (times[i + 1] - times[i]).TotalMilliseconds, 0);
			}
			// To San d'Oria leaves 168,000 ms into each quarter day: 1:10 game time, then every six hours.
			VanadielTime leaves = FFXITimer.GetVanadielTime(now + air.ToSandoriaDeparting + TimeSpan.FromSeconds(1));
			Assert.Equal(1, leaves.Hour % 6);
			Assert.Equal(10, leaves.Minute);
		}

		[Fact]
		public void FerryRunsFollowTheTimetable() {
			DateTime now = DateTime.Now;
			FerrySchedule[] runs = FFXITimer.GetFerrySchedule(4);
			Assert.Equal(4, runs.Length);
			for (int i = 0; i < runs.Length; i++) {
				Assert.Contains(runs[i].DepartureTime, new string[] { "08:00", "16:00", "00:00" });
				Assert.InRange(runs[i].ArrivalCountdown.TotalMilliseconds, 0, runs[i].DepartureCountdown.TotalMilliseconds);
				CheckFerryTime(now + runs[i].DepartureCountdown, runs[i].DepartureDay, runs[i].DepartureTime);
				if (runs[i].ArrivalCountdown > TimeSpan.Zero)
					CheckFerryTime(now + runs[i].ArrivalCountdown, runs[i].ArrivalDay, runs[i].ArrivalTime);
				// Departures come a third of a game day apart, 1,152,000 ms or eight game hours.
				if (i > 0)
					Assert.Equal(GameDay / 3, (runs[i].DepartureCountdown - runs[i - 1].DepartureCountdown).TotalMilliseconds, 0);
			}
		}

		private static void CheckFerryTime(DateTime when, VanaDay day, string time) {
			VanadielTime vt = FFXITimer.GetVanadielTime(when.AddSeconds(1));
			// Hour and minute are padded to two digits to match the timetable's "HH:MM" strings.
			Assert.Equal(time, vt.Hour.ToString().PadLeft(2, '0') + ":" + vt.Minute.ToString().PadLeft(2, '0'));
			Assert.Equal(day, vt.DayOfWeek);
		}

		[Fact]
		public void DayImageForEveryWeekday() {
			foreach (VanaDay day in Enum.GetValues(typeof(VanaDay)))
				Assert.True(FFXITimer.GetDayImage(day).Width > 0);
		}

		[Fact]
		public void CountdownFormats() {
			Assert.Equal("01:02:03", FFXITimer.FormatTimeSpanHours(new TimeSpan(1, 2, 3)));
			Assert.Equal("04:05", FFXITimer.FormatTimeSpanMinutes(new TimeSpan(0, 4, 5)));
		}
	}
}
