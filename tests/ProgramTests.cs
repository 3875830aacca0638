/*
 * Tests the timer window, alarm entries, the preferences writer and the add/edit dialog against a
 * temporary folder that holds a sound file. Console output is captured for each test, because
 * Audio.Play writes a "Playing sound:" line and that line is how a test sees an alarm sound.
 * Dispose restores the previous writer and deletes the folder. Alarms are set for the current
 * Earth or Vana'diel minute, so steps that depend on timing either wait out the end of a minute or
 * repeat until they ran inside one game minute.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using FinalFantasyTools.FinalFantasyXITimer;
using FinalFantasyXITools.Timer;
using Xunit;

namespace FinalFantasyXITools.Tests
{
	public class ProgramTests : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		private readonly string _sound;
		private readonly StringWriter _out = new StringWriter();
		private readonly TextWriter _oldOut = Console.Out;

		public ProgramTests() {
			Directory.CreateDirectory(_folder);
			_sound = Path.Combine(_folder, "alarm.wav");
			// Audio opens the file when it is constructed, so the file must exist. Its content is
			// never played.
			File.WriteAllText(_sound, "RIFF");
			Console.SetOut(_out);
		}

		public void Dispose() {
			Console.SetOut(_oldOut);
			Directory.Delete(_folder, true);
		}

		/// <summary>
		/// An Earth alarm for the current minute, made away from a minute's end.
		/// </summary>
		private AlarmClockEntry EarthAlarmNow() {
			// Waiting out the last five seconds leaves the caller at least five seconds to finish
			// its checks before the due minute passes.
			while (DateTime.Now.Second >= 55)
				System.Threading.Thread.Sleep(1000);
			DateTime now = DateTime.Now;
			return new AlarmClockEntry(new DateTime(2000, 1, 1, now.Hour, now.Minute, 0), _sound, null);
		}

		/// <summary>
		/// Minute 59 of the hour after the given one, a time other than the due minute.
		/// </summary>
		private static DateTime LaterMinute(DateTime due) {
			// For example, a due time of 23:10 gives 00:59. The hour always differs, so the result
			// never matches the due minute.
			return new DateTime(2000, 1, 1, (due.Hour + 1) % 24, 59, 0);
		}

		private static Day Today() {
			// .NET numbers Sunday 0 to Saturday 6. Adding 6 modulo 7 makes Monday 0 and Sunday 6,
			// the order that Day is taken to follow here.
			return (Day)(((int)DateTime.Now.DayOfWeek + 6) % 7);
		}

		[Fact]
		public void WindowShowsClockAndSoundsOnlyEnabledAlarms() {
			FFXITimerForm form = new FFXITimerForm(Path.Combine(_folder, "alarms"));
			AlarmClockEntry enabled = EarthAlarmNow();
			// This alarm has the same time and sound but is added unchecked, so any difference in
			// Alarming comes from the check box alone.
			AlarmClockEntry disabled = new AlarmClockEntry(enabled.EarthAlarmTime, _sound, null);
			form.AddAlarm(enabled, true);
			form.AddAlarm(disabled, false);
			form.UpdateClock();

			Assert.Contains(FFXITimer.GetVanadielTime(DateTime.Now).DayOfWeek.ToString(), form.Controls["labelVanadielTime"].Text);
			Assert.True(enabled.Alarming);
			Assert.False(disabled.Alarming);
			Assert.Contains("Playing sound: " + _sound, _out.ToString());

			// Cleared, it sounds again when its minute comes round after another has passed, and
			// stops when its minute is over.
			DateTime due = enabled.EarthAlarmTime;
			// Each UpdateClock below sees a different alarm time, so the entry passes through a
			// minute that is not due before the due minute returns.
			enabled.Clear();
			enabled.EarthAlarmTime = LaterMinute(due);
			form.UpdateClock();
			enabled.EarthAlarmTime = due;
			form.UpdateClock();
			Assert.True(enabled.Alarming);
			enabled.EarthAlarmTime = LaterMinute(due);
			form.UpdateClock();
			Assert.False(enabled.Alarming);
			form.Dispose();
		}

		[Fact]
		public void EarthAlarmClearAndReset() {
			AlarmClockEntry entry = EarthAlarmNow();
			entry.EarthAlarmDay = Today();
			entry.UpdateState();
			Assert.True(entry.Alarming);

			entry.Clear();
			entry.UpdateState();
			Assert.False(entry.Alarming);

			// Reset undoes Clear within the same minute, with no need for another minute to pass.
			entry.Reset();
			entry.UpdateState();
			Assert.True(entry.Alarming);
			entry.EarthAlarmTime = LaterMinute(entry.EarthAlarmTime);
			entry.UpdateState();
			Assert.False(entry.Alarming);

			AlarmClockEntry tomorrow = EarthAlarmNow();
			// Modulo 7 wraps Sunday to Monday. The time matches, so only the weekday keeps this
			// alarm silent.
			tomorrow.EarthAlarmDay = (Day)(((int)Today() + 1) % 7);
			tomorrow.UpdateState();
			Assert.False(tomorrow.Alarming);
		}

		[Fact]
		public void VanadielAlarmOnItsDayClearAndReset() {
			AlarmClockEntry entry, otherDay;
			VanadielTime vt;
			bool sounded;
			// A game minute is 2.4 real seconds (3,456,000 ms a game day ÷ 1440). The block
			// repeats whenever the Vana'diel minute changed while it ran, so the asserts only see
			// a pass made inside one minute.
			do {
				vt = FFXITimer.GetVanadielTime(DateTime.Now);
				entry = new AlarmClockEntry(new VanadielTime(900, 1, 1, vt.Hour, vt.Minute, 0), _sound, null);
				entry.VanadielAlarmDay = vt.DayOfWeek;
				otherDay = new AlarmClockEntry(new VanadielTime(900, 1, 1, vt.Hour, vt.Minute, 0), _sound, null);
				// Vana'diel has eight weekdays, hence modulo 8 for the next one.
				otherDay.VanadielAlarmDay = (VanaDay)(((int)vt.DayOfWeek + 1) % 8);
				entry.UpdateState();
				// The state is sampled before Clear, because after Clear the entry must no longer
				// alarm.
				sounded = entry.Alarming;
				otherDay.UpdateState();
				entry.Clear();
				entry.UpdateState();
			} while (FFXITimer.GetVanadielTime(DateTime.Now).Minute != vt.Minute);
			Assert.True(sounded);
			Assert.False(entry.Alarming);
			Assert.False(otherDay.Alarming);

			do {
				vt = FFXITimer.GetVanadielTime(DateTime.Now);
				entry.VanadielAlarmTime = new VanadielTime(900, 1, 1, vt.Hour, vt.Minute, 0);
				// Reset comes inside the retry, so each pass starts from an entry that is not
				// cleared, even after the earlier Clear.
				entry.Reset();
				entry.UpdateState();
			} while (FFXITimer.GetVanadielTime(DateTime.Now).Minute != vt.Minute);
			Assert.True(entry.Alarming);
			// One hour on and minute 59 can never be the current minute, so the alarm must stop.
			entry.VanadielAlarmTime = new VanadielTime(900, 1, 1, (vt.Hour + 1) % 24, 59, 0);
			entry.UpdateState();
			Assert.False(entry.Alarming);

			// On any day: cleared, it sounds again when its minute comes round after another has
			// passed (as on the same weekday a week later), and stops when its minute is over.
			AlarmClockEntry anyDay;
			VanadielTime due, later;
			bool again;
			do {
				vt = FFXITimer.GetVanadielTime(DateTime.Now);
				due = new VanadielTime(900, 1, 1, vt.Hour, vt.Minute, 0);
				later = new VanadielTime(900, 1, 1, (vt.Hour + 1) % 24, 59, 0);
				anyDay = new AlarmClockEntry(due, _sound, null);
				anyDay.UpdateState();
				anyDay.Clear();
				anyDay.VanadielAlarmTime = later;
				anyDay.UpdateState();
				anyDay.VanadielAlarmTime = due;
				anyDay.UpdateState();
				again = anyDay.Alarming;
				anyDay.VanadielAlarmTime = later;
				anyDay.UpdateState();
			} while (FFXITimer.GetVanadielTime(DateTime.Now).Minute != vt.Minute);
			Assert.True(again);
			Assert.False(anyDay.Alarming);
		}

		[Fact]
		public void AlarmsSavedAndLoaded() {
			string file = Path.Combine(_folder, "alarms");
			FFXITimerForm form = new FFXITimerForm(file);
			AlarmClockEntry vana = new AlarmClockEntry(new VanadielTime(900, 1, 1, 7, 45, 0), _sound, null);
			vana.VanadielAlarmDay = VanaDay.Iceday;
			vana.Description = "Ferry";
			AlarmClockEntry earth = new AlarmClockEntry(new DateTime(2000, 1, 1, 21, 5, 0), "other.wav", null);
			earth.EarthAlarmDay = Day.Friday;
			form.AddAlarm(vana, true);
			form.AddAlarm(earth, false);
			// SaveAlarms writes to the path given to the constructor, and a new form on the same
			// path reads the alarms back.
			form.SaveAlarms();
			form.Dispose();

			form = new FFXITimerForm(file);
			ListView list = (ListView)form.Controls.Find("listViewAlarms", true)[0];
			Assert.Equal(2, list.Items.Count);
			// Each item's Tag holds its AlarmClockEntry. Order, check state and every field must
			// survive the round trip.
			AlarmClockEntry first = (AlarmClockEntry)list.Items[0].Tag, second = (AlarmClockEntry)list.Items[1].Tag;
			Assert.True(list.Items[0].Checked);
			Assert.False(list.Items[1].Checked);
			Assert.True(first.IsVanadielTimeAlarm);
			Assert.True(first.VanadielAlarmTime == vana.VanadielAlarmTime);
			Assert.Equal(VanaDay.Iceday, first.VanadielAlarmDay);
			Assert.Equal("Ferry", first.Description);
			Assert.Equal(_sound, first.AlarmSoundFilename);
			Assert.False(second.IsVanadielTimeAlarm);
			Assert.Equal(earth.EarthAlarmTime, second.EarthAlarmTime);
			Assert.Equal(Day.Friday, second.EarthAlarmDay);
			Assert.Equal("other.wav", second.AlarmSoundFilename);
			form.Dispose();
		}

		[Fact]
		public void UpdateApplicationSettingsWritesOnlyWhenEveryKeyStands() {
			string config = Path.Combine(_folder, "FFXITimer.exe.config");
			StringDictionary settings = new StringDictionary();
			settings.Add("AutoRefreshLists", "True");
			settings.Add("ShowInTaskBar", "False");

			File.WriteAllText(config, "<configuration><appSettings><add key=\"AutoRefreshLists\" value=\"False\" /><add key=\"ShowInTaskBar\" value=\"True\" /></appSettings></configuration>");
			Assert.True(FFXITimerPreferencesForm.UpdateApplicationSettings(config, settings));
			string written = File.ReadAllText(config);
			Assert.Contains("key=\"AutoRefreshLists\" value=\"True\"", written);
			Assert.Contains("key=\"ShowInTaskBar\" value=\"False\"", written);

			string missingKey = "<configuration><appSettings><add key=\"AutoRefreshLists\" value=\"False\" /></appSettings></configuration>";
			File.WriteAllText(config, missingKey);
			// With one key missing, the call fails and leaves the file exactly as it was, not
			// partly updated.
			Assert.False(FFXITimerPreferencesForm.UpdateApplicationSettings(config, settings));
			Assert.Equal(missingKey, File.ReadAllText(config));

			File.WriteAllText(config, "<configuration><appSettings><clear /><add key=\"AutoRefreshLists\" value=\"False\" /><add key=\"ShowInTaskBar\" value=\"True\" /></appSettings></configuration>");
			// A <clear /> element before the keys also makes it refuse, even though both keys are
			// present.
			Assert.False(FFXITimerPreferencesForm.UpdateApplicationSettings(config, settings));
		}

		[Fact]
		public void AddEditDialogBuildsEntryFromValidFields() {
			AddEditAlarmForm add = new AddEditAlarmForm(_sound);
			// Show makes the dialog visible. PerformClick does nothing on a button that cannot be
			// selected, and a button on a hidden form cannot be.
			add.Show();
			add.Controls["textBoxAlarmHour"].Text = "10";
			add.Controls["textBoxAlarmMinute"].Text = "30";
			add.Controls["textBoxAlarmDescription"].Text = "Guild";
			((Button)add.Controls["buttonOK"]).PerformClick();
			Assert.Equal(DialogResult.OK, add.DialogResult);
			AlarmClockEntry entry = add.AlarmClockEntry;
			Assert.True(entry.IsVanadielTimeAlarm);
			Assert.Equal(10, entry.VanadielAlarmTime.Hour);
			Assert.Equal(30, entry.VanadielAlarmTime.Minute);
			// Without another choice, a new entry is a Vana'diel alarm for every weekday.
			Assert.Equal(VanaDay.All, entry.VanadielAlarmDay);
			Assert.Equal("Guild", entry.Description);
			Assert.Equal(_sound, entry.AlarmSoundFilename);

			// The dialog edits the passed entry in place, so the asserts below read the same
			// object.
			AddEditAlarmForm edit = new AddEditAlarmForm(_sound, entry);
			edit.Show();
			((RadioButton)edit.Controls["radioButtonEarthTime"]).Checked = true;
			((ComboBox)edit.Controls["comboBoxDaySelect"]).SelectedItem = Day.Monday;
			edit.Controls["textBoxAlarmHour"].Text = "6";
			((Button)edit.Controls["buttonOK"]).PerformClick();
			Assert.Equal(DialogResult.OK, edit.DialogResult);
			Assert.False(entry.IsVanadielTimeAlarm);
			Assert.Equal(6, entry.EarthAlarmTime.Hour);
			// The minute 30 typed earlier is kept when only the hour, clock and day change.
			Assert.Equal(30, entry.EarthAlarmTime.Minute);
			Assert.Equal(Day.Monday, entry.EarthAlarmDay);
		}
	}
}
