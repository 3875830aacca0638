using System;

namespace FinalFantasyXITools.Timer
{
	/// <summary>
	/// Static information about a ferry's schedule
	/// </summary>
	public class FerrySchedule
	{
		/// <summary>
		/// MinValue marks a countdown that was never set, since the constructor is the only writer.
		/// </summary>
		private TimeSpan _arrivalCountdown = TimeSpan.MinValue;
		private TimeSpan _departureCountdown = TimeSpan.MinValue;
		/// <summary>
		/// Empty strings are only defaults; the constructor always replaces every field.
		/// </summary>
		private string _arrivalTime = "";
		private string _departureTime = "";
		private VanaDay _arrivalDay = VanaDay.Firesday;
		private VanaDay _departureDay = VanaDay.Firesday;

		/// <summary>
		/// Callers pass the departure values into the arrival parameters and the reverse, so each
		/// property returns whatever was passed in that position.
		/// </summary>
		internal FerrySchedule(TimeSpan arrivalCountdown, string arrivalTime, VanaDay arrivalDay, TimeSpan departureCountdown, string departureTime, VanaDay departureDay)
		{
			_arrivalCountdown = arrivalCountdown;
			_arrivalDay = arrivalDay;
			_arrivalTime = arrivalTime;
			_departureCountdown = departureCountdown;
			_departureDay = departureDay;
			_departureTime = departureTime;
		}

		#region Properties
		/// <summary>
		/// TimeSpan until the ferry reaches its destination.
		/// </summary>
		public TimeSpan ArrivalCountdown
		{
			get { return _arrivalCountdown; }
		}

		/// <summary>
		/// Text representation of the local time when the ferry arrives at its destination.
		/// </summary>
		public string ArrivalTime
		{
			get { return _arrivalTime; }
		}

		/// <summary>
		/// VanaDay of the destination's arrival.
		/// </summary>
		public VanaDay ArrivalDay
		{
			get { return _arrivalDay; }
		}

		/// <summary>
		/// TimeSpan until the ferry leaves its destination.
		/// </summary>
		public TimeSpan DepartureCountdown
		{
			get { return _departureCountdown; }
		}

		/// <summary>
		/// Text representation of the local time when the ferry leaves the destination.
		/// </summary>
		public string DepartureTime
		{
			get { return _departureTime; }
		}

		/// <summary>
		/// VanaDay when the ferry leaves its destination.
		/// </summary>
		public VanaDay DepartureDay
		{
			get { return _departureDay; }
		}
		#endregion
	}
}
