/*
 * Derives in-game calendar data from the real clock. GetTime turns every time into milliseconds
 * since _unixDate. Positions within game cycles come from dividing elapsed milliseconds by
 * _msGameDay or _msRealDay and taking a modulus, and FormatDate turns a millisecond value back
 * into a local DateTime. The 8-day week, the 84-day moon cycle, the thirds of a game day used for
 * ferries and the 8- and 64-day blocks used for RSE entries are all measured from the static
 * reference dates. Several schedule methods loop with a skip filter until Count entries are found.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Drawing;

namespace FinalFantasyXITools.Timer
{
	public partial class FFXITimer
	{
		#region Constants
		private static readonly DateTime _basisDate;
		private static readonly DateTime _mnDate;
		private static readonly DateTime _rseDate;
		private static readonly DateTime _unixDate;
		private static readonly long _msRealDay;
		private static readonly long _msGameDay;
		#endregion
		#region Arrays
	
		private static string[] _moonPhases;
		private static string[] _rseLocations;
		private static string[] _rseRaces;
		/// <summary>
		/// BoatDayOffset, BoatSched and BoatSched2 are indexed by ((int)_12hour + i) % 3 in
		/// GetFerrySchedule, so each needs at least three entries.
		/// </summary>
		private static int[] BoatDayOffset;
		private static string[] BoatSched;
		private static string[] BoatSched2;
		#endregion

		#region Properties
		public static string[] MoonPhases
		{
			get { return _moonPhases; }
		}

		public static string[] RseRaces
		{
			get { return _rseRaces; }
		}

		public static string[] RseLocations
		{
			get { return _rseLocations; }
		}

		internal static long MillisecondsPerGameDay
		{
			get { return _msGameDay; }
		}
		#endregion

		/// <summary>
		/// Gets the milliseconds elapsed between the basis date and the provided DateTime.
		/// </summary>
		internal static double GetTime(DateTime dt) {
			// DateTime subtraction ignores Kind, so callers convert to UTC first (UtcNow or
			// ToUniversalTime) to keep offsets consistent with the reference dates.
			return (dt - _unixDate).TotalMilliseconds;
		}

		/// <summary>
		/// Converts a given Percentage-of-Moon-Full into its equivalent enumerated type.
		/// </summary>
		private static MoonPhase GetMoonPhaseFromMoonPercentage(double MoonPercent) {
			// The tests run in order and the first match wins. 37 and 38 pass both the
			// waxing-crescent and first-quarter ranges, so they come back as WaxingCrescent.
			// Anything not caught falls through to FullMoon at the end.
			if(MoonPercent <= -94.0f) { //-94.0f to -101.0f
				return MoonPhase.FullMoon;
			}
			if(MoonPercent >= 90.0f) { //90 to 100
				return MoonPhase.FullMoon;
			}
			if(MoonPercent >= -93.0f && MoonPercent <= -62.0f) { //waning gibbous
				return MoonPhase.WaningGibbous;
			}
			if(MoonPercent >= -61.0f && MoonPercent <= -41.0f) { //lq
				return MoonPhase.LastQuarter;
			}
			if(MoonPercent >= -40.0f && MoonPercent <= -11.0f) { //waning cresc
				return MoonPhase.WaningCrescent;
			}
			if(MoonPercent >= -10.0f && MoonPercent <= 6.0f) { //new
				return MoonPhase.NewMoon;
			}
			if(MoonPercent >= 7.0f && MoonPercent <= 38.0f) { //waxing cresc
				return MoonPhase.WaxingCrescent;
			}
			if(MoonPercent >= 37.0f && MoonPercent <= 56.0f) { //fq
				return MoonPhase.FirstQuarter;
			}
			if(MoonPercent >= 57.0f && MoonPercent <= 89.0f) {
				return MoonPhase.WaxingGibbous;
			}
			return MoonPhase.FullMoon;
		}

		public static void GetMoonPhase(DateTime dateTime, out int Percent, out MoonPhase Phase) {
			double epoch = GetTime(dateTime.ToUniversalTime());
			// miv is the whole number of game days since _mnDate, reduced to the 84-day cycle.
			// lunacy maps it linearly: miv 0 gives -100, 21 gives -50 (LastQuarter), 42 gives 0,
			// 63 gives 50 (FirstQuarter) and 83 gives 98.
			double miv = Math.Floor((epoch - GetTime(_mnDate)) / (double)_msGameDay) % 84;
			double lunacy = -Math.Round(((42f - miv) / 42f * 100f));

			Percent = (int)lunacy;
			Phase = GetMoonPhaseFromMoonPercentage(Percent);
		}

		/// <summary>
		/// Retrieves information about the current guild.
		/// </summary>
		public static void GetGuildInfo(Guild TheGuild, out TimeSpan Countdown, out GuildStatus Status) {
			// A guild with no case below gets these defaults back.
			Countdown = TimeSpan.MinValue;
			Status = GuildStatus.Undefined;
				
			switch(TheGuild) {
				case Guild.Alchemy:
					GuildHelper(8, 23, 6, out Countdown, out Status);
					break;
				case Guild.Smithing:
					GuildHelper(8, 23, 2, out Countdown, out Status);
					break;
				case Guild.Boneworking:
					GuildHelper(8, 23, 3, out Countdown, out Status);
					break;
				case Guild.Goldsmithing:
					GuildHelper(8, 23, 4, out Countdown, out Status);
					break;
				case Guild.Clothcraft:
					GuildHelper(6, 21, 0, out Countdown, out Status);
					break;
				case Guild.Woodworking:
					GuildHelper(6, 21, 7, out Countdown, out Status);
					break;
				case Guild.Leathercraft:
					GuildHelper(3, 18, 4, out Countdown, out Status);
					break;
				case Guild.Fishing:
					GuildHelper(3, 18, 5, out Countdown, out Status);
					break;
				case Guild.Cooking:
					GuildHelper(5, 20, 7, out Countdown, out Status);
					break;
				default:
					break;
			}
		}

		public static string GetGuildStatusString(GuildStatus status) {
			if(status == GuildStatus.ClosedForHoliday) {
				return "Closed for Holiday.";
			}
			if(status == GuildStatus.Undefined) {
				// Undefined, and any status not matched, returns an empty string.
				return "";
			}
			if(status == GuildStatus.ClosedHolidayTomorrow) {
				return "Closed. Holiday Tomorrow.";
			}
			if(status == GuildStatus.ClosedOpenToday) {
				return "Closed. Open Today.";
			}
			if(status == GuildStatus.ClosedOpenTomorrow) {
				return "Closed. Open Tomorrow.";
			}
			if(status == GuildStatus.OpenForBusiness) {
				return "Open for Business.";
			}
			return "";
		}

		/// <summary>
		/// Retrieve Vanadiel day information
		/// </summary>
		/// <param name="Count">Number of days to retrieve information about</param>
		/// <param name="Day">Day to retrieve information about</param>
		/// <returns>Array of <see cref="VanadielDayInfo"/> for the day specified in the <paramref name="Day"/> argument</returns>
		public static VanadielDayInfo[] GetDaySched(int Count, VanaDay Day) {
			DateTime UtcNow = DateTime.UtcNow;
			double epoch = GetTime(UtcNow);
			double miv = epoch - GetTime(_mnDate);
			// lastWeekday is now minus the time elapsed in the current 8-day week counted from
			// _mnDate, so it marks the start of that week.
			double lastWeekday = epoch - (miv % (8*FFXITimer.MillisecondsPerGameDay));
			double dayOfWeek = (int)Day;

			VanadielDayInfo[] ret = new VanadielDayInfo[Count];

			double start = 0;
			double end = 0;
			double miv2 = 0;
			double lunacy = 0;
			MoonPhase Phase = MoonPhase.FullMoon;
			int index = 0;
			int offset = 0;
			while(index < Count) {
				if(Day == VanaDay.All) {
					// With VanaDay.All, each offset steps one game day, starting (dayOfWeek - 14)
					// days from the week start. For a single day, each offset steps a whole 8-day
					// week, starting (dayOfWeek - 6) days from it.
					start = lastWeekday + (dayOfWeek-14)*FFXITimer.MillisecondsPerGameDay + FFXITimer.MillisecondsPerGameDay*offset;
				} else {
					start = lastWeekday + (dayOfWeek - 6)*FFXITimer.MillisecondsPerGameDay + (8*FFXITimer.MillisecondsPerGameDay)*offset;
				}
				//trim up the measurement to account for time.
				DateTime ttt = FormatDate(start);
				// An entry that started more than an hour before now is skipped without using a
				// slot. The loop keeps advancing offset until Count entries are stored, so Count 0
				// returns an empty array.
				if((DateTime.Now - ttt).TotalMinutes > 60) {
					///skip it. We're past the date.
				} else {
					end = start + FFXITimer.MillisecondsPerGameDay;
					// Same moon arithmetic as GetMoonPhase, applied to the entry's start instead
					// of to now.
					miv2 = Math.Floor(((start - GetTime(_mnDate)) / FFXITimer.MillisecondsPerGameDay)) % 84;
					lunacy = -Math.Round(((42d - miv2) / 42d * 100.0f));

					Phase = GetMoonPhaseFromMoonPercentage(lunacy);
					
					if(Day == VanaDay.All) {
						// The weekday label is (dayOfWeek + offset) % 8, advancing one day per
						// step.
						ret[index++] = new VanadielDayInfo((VanaDay)((dayOfWeek+offset) % 8), FormatDate(start), FormatDate(end), Phase, lunacy);
					} else {
						ret[index++] = new VanadielDayInfo(Day, FormatDate(start), FormatDate(end), Phase, lunacy);
					}
				}
				offset++;
			}
			return ret;
		}
		/// <summary>
		/// Walks the same way as the other overload, but an entry fills a slot only when its
		/// computed phase equals Phase. Finding Count matches can therefore take many more steps.
		/// </summary>
		public static VanadielDayInfo[] GetDaySched(int Count, VanaDay Day, MoonPhase Phase) {
			DateTime now = DateTime.UtcNow;
			double epoch = GetTime(now);
			double miv = epoch - GetTime(_mnDate);
			double lastWeekday = epoch - (miv % (8*FFXITimer.MillisecondsPerGameDay));
			double dayOfWeek = (int)Day;

			VanadielDayInfo[] ret = new VanadielDayInfo[Count];

			double start = 0;
			double end = 0;
			double miv2 = 0;
			double lunacy = 0;
			MoonPhase mphase = MoonPhase.FullMoon;
			int index = 0;
			int offset = 0;
			while(index < Count) {
				if(Day == VanaDay.All) {
					start = lastWeekday + (dayOfWeek-14)*FFXITimer.MillisecondsPerGameDay + FFXITimer.MillisecondsPerGameDay*offset;
				} else {
					start = lastWeekday + (dayOfWeek - 6)*FFXITimer.MillisecondsPerGameDay + (8*FFXITimer.MillisecondsPerGameDay)*offset;
				}
				//trim up the measurement to account for time.
				DateTime ttt = FormatDate(start);
				if((DateTime.Now - ttt).TotalMinutes > 60) {
					///skip it. We're past the date.
				} else {
					end = start + FFXITimer.MillisecondsPerGameDay;
					miv2 = Math.Floor(((start - GetTime(_mnDate)) / (double)FFXITimer.MillisecondsPerGameDay)) % 84;
					lunacy = -Math.Round(((42.0f - miv2) / 42.0f * 100.0f));

					mphase = GetMoonPhaseFromMoonPercentage(lunacy);
					if(mphase == Phase) {
						if(Day == VanaDay.All) {
							ret[index++] = new VanadielDayInfo((VanaDay)((dayOfWeek+offset) % 8), FormatDate(start), FormatDate(end), mphase, lunacy);
						} else {
							ret[index++] = new VanadielDayInfo(Day, FormatDate(start), FormatDate(end), mphase, lunacy);
						}
					}
				}
				offset++;
			}
			return ret;
		}

		/// <summary>
		/// Retrieves the Vanadiel Time for the given date
		/// </summary>
		/// <returns><see cref="VanadielTime"/> object containing the Vanadiel Time</returns>
		public static VanadielTime GetVanadielTime(DateTime dateTime) { //optimal usage would be to do this once, and only once, at the start.
			return new VanadielTime(dateTime);
		}

		public static AirshipSchedule GetAirshipSchedule() {
			DateTime now = DateTime.UtcNow;
			double epoch = GetTime(now);
			// diff is the time elapsed within the current game day, counted from _basisDate.
			double diff = (epoch-GetTime(_basisDate)) % FFXITimer.MillisecondsPerGameDay; //one full gameday.

			
			double v = (323310L * _msRealDay + ((epoch-GetTime(_basisDate))) * 25);
			// v is the elapsed time scaled by 25 plus a fixed offset in real-day units. miv is
			// which of 8 real-day slices of v that falls in, 0–7.
			double miv = Math.Floor(v%(8L * _msRealDay) / ((double)_msRealDay));
			double bastok_end = 168000; // return to Bastok
			double kazham_end = 384000; // return to Kazham
			double sandoria_end = 600000; // return to San d'Oria
			double windurst_end = 804000; // return to Windurst
			double first = 828000; // Bastok >> Kazham || Kazham >> Bastok
			
			AirshipSchedule sched = new AirshipSchedule();

			// Each route passes diff, miv and one of the five offsets to AirHelper, which fills
			// that route's arrival and departure fields. Several routes share an offset.
			AirHelper(diff, sandoria_end, miv, out sched._toBastokArriving, out sched._toBastokDeparting);
			AirHelper(diff, windurst_end, miv, out sched._toKazhamArriving, out sched._toKazhamDeparting);
			AirHelper(diff, bastok_end, miv, out sched._toSandoriaArriving, out sched._toSandoriaDeparting);
			AirHelper(diff, kazham_end, miv, out sched._toWindurstArriving, out sched._toWindurstDeparting);
			AirHelper(diff, bastok_end, miv, out sched._fromBastokArriving, out sched._fromBastokDeparting);
			AirHelper(diff, kazham_end, miv, out sched._fromKazhamArriving, out sched._fromKazhamDeparting);
			AirHelper(diff, sandoria_end, miv, out sched._fromSandoriaArriving, out sched._fromSandoriaDeparting);
			AirHelper(diff, first, miv, out sched._fromWindurstArriving, out sched._fromWindurstDeparting);

			return sched;
		}
		
		/// <summary>
		/// Retrieves the ferry timetable.
		/// </summary>
		/// <param name="Count">Number of stops to get data about.</param>
		public static FerrySchedule[] GetFerrySchedule(int Count) {
			DateTime now = DateTime.UtcNow;
			double epoch = GetTime(now);
			double diff = epoch - GetTime(_basisDate);
			// _12hour is the third of the current game day that now falls in (0–2). dayOffset is
			// the milliseconds left until that third ends.
			double _12hour = Math.Floor(diff / (FFXITimer.MillisecondsPerGameDay/3) % 3);
			double dayOffset = FFXITimer.MillisecondsPerGameDay/3 - ((diff) % (FFXITimer.MillisecondsPerGameDay/3));
			double v = 323310L * _msRealDay + (diff * 25);
			double miv = Math.Floor(v % (8L * _msRealDay) / ((double)_msRealDay));
			double pushoff = 0;
			ArrayList arr = new ArrayList();
			for(int i=0;i<Count;i++) {
				pushoff = dayOffset + i*FFXITimer.MillisecondsPerGameDay/3;
				// Stop i lies i thirds after the next boundary. The weekday advances each time
				// (_12hour + 1 + i) crosses a multiple of 3, so with _12hour at 2 the first stop
				// already falls on miv + 1.
				double arrivalDay = (miv + Math.Floor((_12hour+1+i)/3)) % 8;
				double departDay = (arrivalDay + BoatDayOffset[((int)_12hour+i)%3]) % 8;

				// This countdown is 216000 ms shorter than pushoff and is clamped at zero, so the
				// TimeSpan is never negative.
				double departCounter = pushoff - 216000;
				if(departCounter <= 0) departCounter = 0;
				TimeSpan departCountdown = new TimeSpan(0, 0, 0, 0,(int)departCounter);
				TimeSpan arrivalCountdown = new TimeSpan(0, 0, 0, 0,(int)pushoff);
	
				FerrySchedule fs = new FerrySchedule(departCountdown, BoatSched2[((int)_12hour+i)%3], (VanaDay)(int)departDay, arrivalCountdown, BoatSched[((int)_12hour+i)%3], (VanaDay)(int)arrivalDay);
				arr.Add(fs);
			}
			return (FerrySchedule[])arr.ToArray(typeof(FerrySchedule));
		}

		public static Bitmap GetDayImage(VanaDay Day) {
			Bitmap image = null;
			string ResourceID = "";
			//load the bitmap from the resources.
			Assembly assembly = Assembly.GetExecutingAssembly();
			// VanaDay.All and any other unmatched value fall back to the light image.
			switch(Day) {
				case VanaDay.Darksday:
					ResourceID = "Dark.jpg";
					break;
				case VanaDay.Earthsday:
					ResourceID = "Earth.jpg";
					break;
				case VanaDay.Firesday:
					ResourceID = "Fire.jpg";
					break;
				case VanaDay.Iceday:
					ResourceID = "Ice.jpg";
					break;
				case VanaDay.Lightningday:
					ResourceID = "Lightning.jpg";
					break;
				case VanaDay.Lightsday:
					ResourceID = "Light.jpg";
					break;
				case VanaDay.Watersday:
					ResourceID = "Water.jpg";
					break;
				case VanaDay.Windsday:
					ResourceID = "Wind.jpg";
					break;
				default:
					ResourceID = "Light.jpg";
					break;
			}
			// The full manifest resource name is this namespace prefix plus the file name chosen
			// above.
			ResourceID = "FinalFantasyXITools.Images." + ResourceID;
						
			Stream imageStream = null;
			try {
				imageStream = assembly.GetManifestResourceStream(ResourceID);
			} catch(Exception ex) { System.Diagnostics.Trace.WriteLine(ex.Message); }
			image = new Bitmap(imageStream);
			return image;
		}

		public static RseSchedule[] GetRseSchedule(int Count, RseRace Race, RseLocation Location) {
			DateTime curr = System.DateTime.Now;
			double epoch = GetTime(curr.ToUniversalTime());
			int Index = 0;

			//a precalculated day variant is presented to us in Count, Race, Location.
			//Count specifies the number of days ahead (and including today) that we wish to list.
			//Race indicates whether we wish to cycle by location only, or location and race.
			//Locations represents the cycle location.

			//by choosing Race=All and Location=All, we are interested in the normal cycle.
			ArrayList results = new ArrayList();
			// Each 8-game-day block since _rseDate is one entry; block 10, for example, gives race
			// 10 % 8 = 2 and location 10 % 3 = 1. Blocks whose End is already before now are
			// passed over.
			if(Race == RseRace.All) {
				if(Location == RseLocation.All) {
					int i = 0;
					while(Index < Count) {
						double days = Math.Floor((epoch - GetTime(_rseDate)) / (8*FFXITimer.MillisecondsPerGameDay)) + i;
						double stamp = GetTime(_rseDate) + days * 8*FFXITimer.MillisecondsPerGameDay;
						RseSchedule rs = new RseSchedule(FormatDate(stamp), (RseRace)(days%8), (RseLocation)(days%3));
						if(rs.End >= curr) {
							results.Add(rs);
							Index++;
						}
						i++;
					}
				} else {
					// Same walk, keeping only blocks whose location equals Location.
					int i=0;
					while(Index < Count) {
						double days = Math.Floor((epoch - GetTime(_rseDate)) / (8 * FFXITimer.MillisecondsPerGameDay)) + i;
						double stamp = GetTime(_rseDate) + days * 8*FFXITimer.MillisecondsPerGameDay;
						RseLocation loc = (RseLocation)(days%3);
						RseSchedule rs = new RseSchedule(FormatDate(stamp), (RseRace)(days%8), loc);
						if(loc == Location && rs.End >= curr) {
							results.Add(rs);
							Index++;
						}
						i++;
					}
				}
			} else {
				// A single race comes round once per 64 game days (8 blocks of 8), Race × 8 days
				// into each 64-day period.
				double offset = (int)Race * 8* FFXITimer.MillisecondsPerGameDay;
				if(Location == RseLocation.All) {
					int i=0;
					while(Index < Count) { //note the 64*miliseconds instead of 8*
						double pdays = Math.Floor((epoch - GetTime(_rseDate)) / (64*FFXITimer.MillisecondsPerGameDay)) + i;
						double cdays = Math.Floor((epoch - GetTime(_rseDate)) / (8 * FFXITimer.MillisecondsPerGameDay)) + 8*i;
						
						// adjust moves cdays to the block whose index modulo 8 equals Race; cdays
						// 13 with Race 2 gives adjust -3, cdays 10 and location 10 % 3 = 1.
						double adjust = (int)Race - (cdays%8); //how far off is the current race info?
						cdays += adjust;

						double stamp = GetTime(_rseDate) + pdays * 64*FFXITimer.MillisecondsPerGameDay + offset;
						RseSchedule rs = new RseSchedule(FormatDate(stamp), Race, (RseLocation)(cdays%3));
						if(rs.End >= curr) {
							results.Add(rs);
							Index++;
						}
						i++;
					}
				} else {
					int i=0;
					while(Index < Count) { //note the 64*miliseconds instead of 8*
						double pdays = Math.Floor((epoch - GetTime(_rseDate)) / (64*FFXITimer.MillisecondsPerGameDay)) + i;
						double cdays = Math.Floor((epoch - GetTime(_rseDate)) / (8 * FFXITimer.MillisecondsPerGameDay)) + 8*i;
						
						double adjust = (int)Race - (cdays%8);
						cdays += adjust;

						// Only entries whose location matches Location are kept.
						RseLocation loc = (RseLocation)(cdays%3);
						double stamp = GetTime(_rseDate) + pdays * 64*FFXITimer.MillisecondsPerGameDay + offset;
						RseSchedule rs = new RseSchedule(FormatDate(stamp), Race, (RseLocation)(cdays%3));
						if(loc == Location && rs.End >= curr) {
							results.Add(rs);
							Index++;
						}
						i++;
					}
				}
			}
			return (RseSchedule[])results.ToArray(typeof(RseSchedule));
		}

		public static MoonSchedule[] GetMoonSchedule(int Count) {
			// Cycles are 84 game days long, counted from 3 days after _mnDate. Each stamp is the
			// cycle point of the i-th cycle from the one containing now.
			double start = GetTime(_mnDate) + 3 * FFXITimer.MillisecondsPerGameDay;
			int index = 0;
			DateTime curr = System.DateTime.Now;
			double epoch = GetTime(curr.ToUniversalTime());

			ArrayList sched = new ArrayList();
			int i = 0;
			while(index < Count) {
				double days = Math.Floor((epoch - start) / (84*FFXITimer.MillisecondsPerGameDay)) + i;
				double stamp = start + days * 84*FFXITimer.MillisecondsPerGameDay;
				DateTime date = FormatDate(stamp);

				// A cycle is kept when either stamp or stamp minus 42 game days is not yet past.
				double tension = stamp - 42*FFXITimer.MillisecondsPerGameDay;
				DateTime fdate = FormatDate(tension);
				//check the distance from the current time. If this is in the FUTURE, then we add it.
				if(date >= curr || fdate >= curr) { //ignore those before today.
					// The four dates passed to MoonSchedule are stamp minus 49, 42 and 7 game
					// days, then stamp itself.
					double waning = stamp - 7*FFXITimer.MillisecondsPerGameDay;
					double _new = stamp - 49*FFXITimer.MillisecondsPerGameDay;
					sched.Add(new MoonSchedule(FormatDate(_new), fdate, FormatDate(waning), date));
					index++;
				}
				i++;
			}
			return (MoonSchedule[])sched.ToArray(typeof(MoonSchedule));
		}

		#region Utility Functions
		/// <summary>
		/// Formats a timespan into HH:MM:SS
		/// </summary>
		public static string FormatTimeSpanHours(TimeSpan timeSpan) {
			// Only the Hours component is used, so whole days are dropped: 1 day 2 h 3 min 4 s
			// prints "02:03:04".
			string res = string.Format("{0}:{1}:{2}", timeSpan.Hours.ToString().PadLeft(2, '0'), timeSpan.Minutes.ToString().PadLeft(2, '0'), timeSpan.Seconds.ToString().PadLeft(2, '0'));
			return res;
		}

		/// <summary>
		/// Formats a timespan into the form MM:SS
		/// </summary>
		public static string FormatTimeSpanMinutes(TimeSpan timeSpan) {
			// Hours are dropped as well: 1 h 5 min 9 s prints "05:09".
			string res = string.Format("{0}:{1}", timeSpan.Minutes.ToString().PadLeft(2, '0'), timeSpan.Seconds.ToString().PadLeft(2, '0'));
			return res;
		}

		/// <summary>
		/// Inverse of GetTime: adds the millisecond offset to _unixDate and converts the result to
		/// local time.
		/// </summary>
		private static DateTime FormatDate(double Time) {
			DateTime tmpDate = _unixDate;
			tmpDate = tmpDate.AddMilliseconds(Time);
			return tmpDate.ToLocalTime();
		}
		#endregion
	}
}
