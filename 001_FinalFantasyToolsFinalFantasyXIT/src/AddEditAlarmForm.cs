/*
 * Dialog that either creates a new alarm or edits an existing AlarmClockEntry in place. The
 * two-argument constructor switches it into edit mode. The Load handler then copies that entry
 * into the controls; in add mode it instead selects Vanadiel time and the every-day choice.
 * Checking either radio button refills the day combo through FillDayCombo, with Vanadiel days or
 * Earth weekdays. The OK handler checks the hour, minute and sound file, writes the result to the
 * entry and closes with DialogResult.OK. Callers read the result back through the AlarmClockEntry
 * property.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using FinalFantasyXITools.Timer;

namespace FinalFantasyTools.FinalFantasyXITimer
{
	public class AddEditAlarmForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Combo item shown in place of Day.Default in the Earth day list. The Load handler,
        /// FillDayCombo and buttonOK_Click translate between the two, and SelectedItem finds it by
        /// string value.
        /// </summary>
        private const string _allEarthDays = "All";

		private System.Windows.Forms.Button buttonSoundFileSelect;
        private System.Windows.Forms.TextBox textBoxSoundFilename;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.TextBox textBoxAlarmMinute;
        private System.Windows.Forms.TextBox textBoxAlarmHour;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxAlarmDescription;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxDaySelect;
		private System.Windows.Forms.RadioButton radioButtonEarthTime;
		private System.Windows.Forms.RadioButton radioButtonVanadielTime;

		/// <summary>
		/// Null after Cancel in add mode. In edit mode it is the object passed to the constructor,
		/// changed in place by OK.
		/// </summary>
		public AlarmClockEntry AlarmClockEntry { get { return _alarmClockEntry; } }

		private AlarmClockEntry _alarmClockEntry = null;

		/// <summary>
		/// Set only by the edit constructor. It decides whether Load, FillDayCombo and
		/// buttonOK_Click read the existing entry or create a new one.
		/// </summary>
		private bool _editMode = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AddEditAlarmForm(string DefaultFilename)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            textBoxSoundFilename.Text = DefaultFilename;
		}

        public AddEditAlarmForm(string DefaultFilename, AlarmClockEntry Entry)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            buttonOK.Text = "Edit";
            // Replaced in the Load handler by the entry's own sound file.
            textBoxSoundFilename.Text = DefaultFilename;

            // The entry is not copied: OK writes straight into it, so Cancel leaves it untouched
            // only because the OK path never runs.
            _alarmClockEntry = Entry;
            _editMode = true;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonSoundFileSelect = new System.Windows.Forms.Button();
            this.textBoxSoundFilename = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
			this.radioButtonEarthTime = new System.Windows.Forms.RadioButton();
			this.radioButtonVanadielTime = new System.Windows.Forms.RadioButton();
            this.textBoxAlarmMinute = new System.Windows.Forms.TextBox();
            this.textBoxAlarmHour = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxAlarmDescription = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxDaySelect = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // buttonSoundFileSelect
            // 
            this.buttonSoundFileSelect.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonSoundFileSelect.Location = new System.Drawing.Point(232, 136);
            this.buttonSoundFileSelect.Name = "buttonSoundFileSelect";
            this.buttonSoundFileSelect.Size = new System.Drawing.Size(22, 20);
            this.buttonSoundFileSelect.TabIndex = 10;
            this.buttonSoundFileSelect.Text = "...";
            this.buttonSoundFileSelect.Click += new System.EventHandler(this.buttonSoundFileSelect_Click);
            // 
            // textBoxSoundFilename
            // 
            this.textBoxSoundFilename.Location = new System.Drawing.Point(16, 136);
            this.textBoxSoundFilename.Name = "textBoxSoundFilename";
            this.textBoxSoundFilename.Size = new System.Drawing.Size(208, 20);
            this.textBoxSoundFilename.TabIndex = 9;
            this.textBoxSoundFilename.Text = "textBox1";
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(16, 120);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(58, 15);
            this.label30.TabIndex = 8;
            this.label30.Text = "Sound File";
            // 
            // radioButtonEarthTime
            // 
            this.radioButtonEarthTime.Location = new System.Drawing.Point(16, 40);
            this.radioButtonEarthTime.Name = "radioButtonEarthTime";
            this.radioButtonEarthTime.Size = new System.Drawing.Size(104, 16);
            this.radioButtonEarthTime.TabIndex = 1;
            this.radioButtonEarthTime.Text = "Earth Time";
            this.radioButtonEarthTime.CheckedChanged += new System.EventHandler(this.radioButtonTime_CheckedChanged);
            // 
            // radioButtonVanadielTime
            // 
            this.radioButtonVanadielTime.Location = new System.Drawing.Point(16, 16);
            this.radioButtonVanadielTime.Name = "radioButtonVanadielTime";
            this.radioButtonVanadielTime.Size = new System.Drawing.Size(104, 21);
            this.radioButtonVanadielTime.TabIndex = 0;
            this.radioButtonVanadielTime.Text = "Vanadiel Time";
            this.radioButtonVanadielTime.CheckedChanged += new System.EventHandler(this.radioButtonTime_CheckedChanged);
            // 
            // textBoxAlarmMinute
            // 
            this.textBoxAlarmMinute.Location = new System.Drawing.Point(184, 16);
            this.textBoxAlarmMinute.Name = "textBoxAlarmMinute";
            this.textBoxAlarmMinute.Size = new System.Drawing.Size(32, 20);
            this.textBoxAlarmMinute.TabIndex = 3;
            this.textBoxAlarmMinute.Text = "00";
            this.textBoxAlarmMinute.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBoxAlarmHour
            // 
            this.textBoxAlarmHour.Location = new System.Drawing.Point(144, 16);
            this.textBoxAlarmHour.Name = "textBoxAlarmHour";
            this.textBoxAlarmHour.Size = new System.Drawing.Size(32, 20);
            this.textBoxAlarmHour.TabIndex = 2;
            this.textBoxAlarmHour.Text = "00";
            this.textBoxAlarmHour.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(184, 40);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(39, 13);
            this.label29.TabIndex = 5;
            this.label29.Text = "Minute";
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(144, 40);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(33, 13);
            this.label25.TabIndex = 4;
            this.label25.Text = "Hour";
            // 
            // label23
            // 
            this.label23.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label23.Location = new System.Drawing.Point(176, 16);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(8, 24);
            this.label23.TabIndex = 6;
            this.label23.Text = ":";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCancel.Location = new System.Drawing.Point(180, 222);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 14;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonOK.Location = new System.Drawing.Point(92, 222);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.TabIndex = 13;
            this.buttonOK.Text = "Add";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 168);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 11;
            this.label1.Text = "Description";
            // 
            // textBoxAlarmDescription
            // 
            this.textBoxAlarmDescription.Location = new System.Drawing.Point(16, 184);
            this.textBoxAlarmDescription.Name = "textBoxAlarmDescription";
            this.textBoxAlarmDescription.Size = new System.Drawing.Size(240, 20);
            this.textBoxAlarmDescription.TabIndex = 12;
            this.textBoxAlarmDescription.Text = "Alarm";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 16);
            this.label2.TabIndex = 6;
            this.label2.Text = "Day of Week";
            // 
            // comboBoxDaySelect
            // 
            this.comboBoxDaySelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDaySelect.Location = new System.Drawing.Point(16, 88);
            this.comboBoxDaySelect.Name = "comboBoxDaySelect";
            this.comboBoxDaySelect.Size = new System.Drawing.Size(121, 21);
            this.comboBoxDaySelect.TabIndex = 7;
            // 
            // AddEditAlarmForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(272, 260);
            this.Controls.Add(this.comboBoxDaySelect);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxAlarmDescription);
            this.Controls.Add(this.radioButtonVanadielTime);
            this.Controls.Add(this.textBoxAlarmHour);
            this.Controls.Add(this.textBoxAlarmMinute);
            this.Controls.Add(this.textBoxSoundFilename);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.radioButtonEarthTime);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.label25);
            this.Controls.Add(this.label29);
            this.Controls.Add(this.label30);
            this.Controls.Add(this.buttonSoundFileSelect);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddEditAlarmForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Add Alarm";
            this.Load += new System.EventHandler(this.AddEditAlarmForm_Load);
            this.ResumeLayout(false);

        }
		#endregion

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // Leaves _alarmClockEntry as it was: null in add mode, unchanged in edit mode.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // Checks run in order and stop at the first failure, leaving the dialog open: empty,
            // unparsable, out of range, then missing sound file. Example: hour "24" parses but
            // fails the 0 to 23 check, and "-1" parses and fails the same way.
            if (textBoxAlarmHour.Text.Length == 0)
            {
                MessageBox.Show("Please enter a value for the alarm hour.");
                return;
            }
            if (textBoxAlarmMinute.Text.Length == 0)
            {
                MessageBox.Show("Please enter a value for the alarm minute.");
                return;
            }
            int hour = 0, minute = 0;
            try
            {
                hour = Int32.Parse(textBoxAlarmHour.Text);
            }
            catch
            {
                MessageBox.Show("Please enter a valid value for the alarm hour.");
                return;
            }
            try
            {
                minute = Int32.Parse(textBoxAlarmMinute.Text);
            }
            catch
            {
                MessageBox.Show("Please enter a valid value for the alarm minute.");
                return;
            }
            if (hour < 0 || hour > 23)
            {
                MessageBox.Show("Please enter an alarm hour value from 0 to 23.");
                return;
            }
            if (minute < 0 || minute > 59)
            {
                MessageBox.Show("Please enter an alarm minute value from 0 to 59.");
                return;
            }
            // Only existence is checked, not the file type.
            if (!System.IO.File.Exists(this.textBoxSoundFilename.Text))
            {
                MessageBox.Show("The sound file entered cannot be found.");
                return;
            }

            // Both times are built from the same hour and minute on fixed dates, since UpdateState
            // compares only Hour and Minute. Only the one matching the checked radio button is
            // stored.
            VanadielTime vana_time = new VanadielTime(900, 1, 1, hour, minute, 0);
            DateTime earth_time = new DateTime(2000, 1, 1, hour, minute, 0);

            if (!_editMode)
            {
                if (this.radioButtonVanadielTime.Checked)
                {
                    _alarmClockEntry = new AlarmClockEntry(vana_time, this.textBoxSoundFilename.Text, this);
                    // The day is set after construction because the day setter also sets the
                    // entry's time-only flag. VanaDay.All makes the alarm sound on every day.
                    _alarmClockEntry.VanadielAlarmDay = (VanaDay)this.comboBoxDaySelect.SelectedItem;
                }
                else
                {
                    _alarmClockEntry = new AlarmClockEntry(earth_time, this.textBoxSoundFilename.Text, this);
                    object selected = this.comboBoxDaySelect.SelectedItem;
                    // The "All" string stands for Day.Default, which lets the Earth alarm sound on
                    // any day.
                    if (selected is string)
                        _alarmClockEntry.EarthAlarmDay = System.Windows.Forms.Day.Default;
                    else
                        _alarmClockEntry.EarthAlarmDay = (System.Windows.Forms.Day)this.comboBoxDaySelect.SelectedItem;
                }
                _alarmClockEntry.Description = this.textBoxAlarmDescription.Text;
                _alarmClockEntry.AlarmSoundFilename = this.textBoxSoundFilename.Text;
            }
            else
            {
                if (this.radioButtonVanadielTime.Checked)
                {
                    // The day setter for the chosen clock runs last here, so it decides whether
                    // the entry is time-only, whatever the other clock's day was.
                    _alarmClockEntry.IsVanadielTimeAlarm = true;
                    _alarmClockEntry.VanadielAlarmTime = vana_time;
                    _alarmClockEntry.VanadielAlarmDay = (VanaDay)this.comboBoxDaySelect.SelectedItem;
                }
                else
                {
                    _alarmClockEntry.IsVanadielTimeAlarm = false;
                    _alarmClockEntry.EarthAlarmTime = earth_time;

                    object selected = this.comboBoxDaySelect.SelectedItem;
                    if (selected is string)
                        _alarmClockEntry.EarthAlarmDay = System.Windows.Forms.Day.Default;
                    else
                        _alarmClockEntry.EarthAlarmDay = (System.Windows.Forms.Day)this.comboBoxDaySelect.SelectedItem;
                }
                // The filename setter stops any sound already playing, so the next alarm opens the
                // new file.
                _alarmClockEntry.AlarmSoundFilename = this.textBoxSoundFilename.Text;
                _alarmClockEntry.Description = this.textBoxAlarmDescription.Text;
                _alarmClockEntry.Reset();	// turn off current alarm and allow it to resound.
            }

            // Reached only when every check passes; the caller sees OK and reads AlarmClockEntry.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonSoundFileSelect_Click(object sender, System.EventArgs e)
        {
            using (OpenFileDialog filedlg = new OpenFileDialog())
            {
                filedlg.Multiselect = false;
                filedlg.Filter = "WAV audio files (*.wav)|*.wav|MP3 audio files (*.mp3)|*.mp3";
                // Cancelling keeps the current filename.
                if (filedlg.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }
                this.textBoxSoundFilename.Text = filedlg.FileName;
            }
        }

        /// <summary>
        /// In edit mode the combo starts empty. Setting a radio button's Checked to a new value
        /// raises CheckedChanged, which fills the combo through FillDayCombo before the stored day
        /// is selected here.
        /// </summary>
        private void AddEditAlarmForm_Load(object sender, System.EventArgs e)
        {
            if (_editMode)
            {
                this.textBoxSoundFilename.Text = _alarmClockEntry.AlarmSoundFilename;
                this.textBoxAlarmDescription.Text = _alarmClockEntry.Description;
                if (_alarmClockEntry.IsVanadielTimeAlarm)
                {
                    this.radioButtonVanadielTime.Checked = true;
                    this.radioButtonEarthTime.Checked = false;
                    this.comboBoxDaySelect.SelectedItem = _alarmClockEntry.VanadielAlarmDay;
                    // PadLeft shows single digits with a leading zero, e.g. hour 7 as "07".
                    this.textBoxAlarmHour.Text = _alarmClockEntry.VanadielAlarmTime.Hour.ToString().PadLeft(2, '0');
                    this.textBoxAlarmMinute.Text = _alarmClockEntry.VanadielAlarmTime.Minute.ToString().PadLeft(2, '0');
                }
                else
                {
                    this.radioButtonVanadielTime.Checked = false;
                    this.radioButtonEarthTime.Checked = true;
                    // Day.Default has no combo item of its own, so it is shown as the "All"
                    // string.
                    if (_alarmClockEntry.EarthAlarmDay == System.Windows.Forms.Day.Default)
                    {
                        this.comboBoxDaySelect.SelectedItem = _allEarthDays;
                    }
                    else
                    {
                        this.comboBoxDaySelect.SelectedItem = _alarmClockEntry.EarthAlarmDay;
                    }
                    this.textBoxAlarmHour.Text = _alarmClockEntry.EarthAlarmTime.Hour.ToString().PadLeft(2, '0');
                    this.textBoxAlarmMinute.Text = _alarmClockEntry.EarthAlarmTime.Minute.ToString().PadLeft(2, '0');
                }
            }
            else
            {
                // Filled here and again by the CheckedChanged that the next line raises.
                FillDayCombo(true);
                this.radioButtonVanadielTime.Checked = true;
                this.radioButtonEarthTime.Checked = false;
                this.comboBoxDaySelect.SelectedItem = VanaDay.All;
            }
        }

		/// <summary>
		/// Both radio buttons share this handler, so it can run for the button being checked and
		/// the one being cleared. Each run rebuilds the combo for whichever clock is checked at
		/// that moment.
		/// </summary>
		private void radioButtonTime_CheckedChanged(object sender, System.EventArgs e)
		{
			FillDayCombo(radioButtonVanadielTime.Checked);
		}

		private void FillDayCombo(bool UseVanadielDays)
		{
			// Clearing the items drops the selection, so each branch selects a day again
			// afterwards.
			this.comboBoxDaySelect.Items.Clear();
			if (UseVanadielDays)
			{
				VanaDay[] days = (VanaDay[])Enum.GetValues(typeof(VanaDay));
				foreach (VanaDay day in days)
					this.comboBoxDaySelect.Items.Add(day);
				// In edit mode the entry's stored day for this clock is shown, even when the entry
				// currently uses the other clock.
				if (this._editMode)
					this.comboBoxDaySelect.SelectedItem = _alarmClockEntry.VanadielAlarmDay;
				else
					this.comboBoxDaySelect.SelectedItem = VanaDay.All;
			}
			else
			{
				System.Windows.Forms.Day[] days = (System.Windows.Forms.Day[])Enum.GetValues(typeof(System.Windows.Forms.Day));
				foreach (System.Windows.Forms.Day day in days)
				{
					if (day == System.Windows.Forms.Day.Default)
						this.comboBoxDaySelect.Items.Add(_allEarthDays);
					else
						this.comboBoxDaySelect.Items.Add(day);
				}
				// Same rule as the Load handler: a stored Day.Default selects the "All" string.
				if (this._editMode)
				{
					if (_alarmClockEntry.EarthAlarmDay == System.Windows.Forms.Day.Default)
						this.comboBoxDaySelect.SelectedItem = _allEarthDays;
					else
						this.comboBoxDaySelect.SelectedItem = _alarmClockEntry.EarthAlarmDay;
				}
				else
					this.comboBoxDaySelect.SelectedItem = _allEarthDays;
			}
		}
	}
}
