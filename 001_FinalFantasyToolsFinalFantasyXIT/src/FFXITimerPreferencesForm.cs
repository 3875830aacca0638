namespace FinalFantasyTools.FinalFantasyXITimer {
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Xml;

using System.Runtime.Serialization.Formatters.Soap;
using System.Runtime.Serialization.Formatters.Binary;
	/// <summary>
	/// Summary description for FFXITimerPreferencesForm.
	/// </summary>
	public class FFXITimerPreferencesForm : System.Windows.Forms.Form {
		/// <summary>
		/// Backing field for AutoRefresh; the caller sets it before showing the dialog and the Load
		/// handler copies it into the checkbox.
		/// </summary>
		private bool _autoRefresh=false;
		private bool _showInTaskBar=false;
		public bool AutoRefresh { 
			get { return _autoRefresh; }
			set { _autoRefresh = value; }
		}
		public bool ShowAppInTaskbar {
			get { return _showInTaskBar; }
			set { _showInTaskBar = value; }
		}
		
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.CheckBox checkBoxAutoRefresh;
		private System.Windows.Forms.CheckBox checkBoxShowOnTaskbar;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FFXITimerPreferencesForm() {
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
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
		private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FFXITimerPreferencesForm));
			this.checkBoxAutoRefresh = new System.Windows.Forms.CheckBox();
			this.checkBoxShowOnTaskbar = new System.Windows.Forms.CheckBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// checkBoxAutoRefresh
			this.checkBoxAutoRefresh.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBoxAutoRefresh.Location = new System.Drawing.Point(16, 16);
			this.checkBoxAutoRefresh.Name = "checkBoxAutoRefresh";
			this.checkBoxAutoRefresh.Size = new System.Drawing.Size(256, 32);
			this.checkBoxAutoRefresh.TabIndex = 0;
			this.checkBoxAutoRefresh.Text = "Automatically refresh lists on tab selection. Applies to Day, Moon, and RSE calen" +
	"dars.";
			// checkBoxShowOnTaskbar
			this.checkBoxShowOnTaskbar.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBoxShowOnTaskbar.Location = new System.Drawing.Point(16, 56);
			this.checkBoxShowOnTaskbar.Name = "checkBoxShowOnTaskbar";
			this.checkBoxShowOnTaskbar.Size = new System.Drawing.Size(240, 16);
			this.checkBoxShowOnTaskbar.TabIndex = 1;
			this.checkBoxShowOnTaskbar.Text = "Show on Windows Taskbar.";
			// buttonCancel
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCancel.Location = new System.Drawing.Point(208, 107);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// buttonOK
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonOK.Location = new System.Drawing.Point(120, 107);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// FFXITimerPreferencesForm
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 143);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.checkBoxShowOnTaskbar);
			this.Controls.Add(this.checkBoxAutoRefresh);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FFXITimerPreferencesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Preferences";
			this.Load += new System.EventHandler(this.FFXITimerPreferencesForm_Load);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The fields are updated only on OK, so Cancel leaves the caller's values as they were
		/// before the dialog opened.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e) {
			_autoRefresh = checkBoxAutoRefresh.Checked;
			_showInTaskBar = checkBoxShowOnTaskbar.Checked;
			// The keys must already exist under appSettings in the config file, because the update
			// reports failure when any key is not matched.
			StringDictionary sd = new StringDictionary();
			sd.Add("AutoRefreshLists",_autoRefresh.ToString());
			sd.Add("ShowInTaskBar",_showInTaskBar.ToString());
			// A false return is ignored here, so the dialog still closes with OK even when the
			// config file was not written.
			UpdateApplicationSettings(Application.ExecutablePath+".config",sd);
			DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e) {
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}
		/// <summary>
		/// Updates a .config XML file.
		/// </summary>
		/// <param name="SettingsFileName">Settings file to be processed</param>
		/// <param name="Settings">StringDictionary of settings. This
		/// method will set liSettings[Key of element] = Value of element.</param>
		/// <returns>bool. True if successful, false if not</returns>
		public static bool UpdateApplicationSettings(string SettingsFileName, StringDictionary Settings) {
			try {
				// Create initial objects so we have information for further processing
				XmlDocument llXmlDocument = new XmlDocument();
				// The reader opens the file directly, so a missing or locked config file throws
				// and ends in the catch block, which returns false.
				XmlTextReader llXmlReader = new XmlTextReader(SettingsFileName);
				llXmlReader.WhitespaceHandling = WhitespaceHandling.None;
				// With no resolver set, external DTDs or entities named in the file are not
				// fetched while loading.
				llXmlReader.XmlResolver = null;

				// Start reading the document
				try {
					llXmlDocument.Load(llXmlReader);
				} finally {
					// Done reading the document. Close it
					llXmlReader.Close();
				}
				// Get the root node - "configuration"
				XmlNode llMainNode = null;
				foreach (XmlNode ls in llXmlDocument.ChildNodes) {
					if (ls.Name == "configuration") {
						llMainNode = ls;
						break;
					}
				}

				// If we didn't find our root node then fail
				if (llMainNode == null) {
					return false;
				}

				// Find our application settings node
				XmlNode llSettingsNode = null;
				foreach (XmlNode ls in llMainNode.ChildNodes) {
					if (ls.Name == "appSettings") {
						llSettingsNode = ls;
						break;
					}
				}

				// If we didn't find our application settings node we fail
				if (llSettingsNode == null) {
					return false;
				}

				// Now that we've located our settings node edit the child 
				// elements
				int liNumberModified = 0;
				// Every child of appSettings must carry both key and value attributes. One child
				// without them, a comment node included, fails the whole update before anything is
				// saved.
				foreach (XmlNode llSetting in llSettingsNode.ChildNodes) {
					XmlAttribute llKey = llSetting.Attributes["key"];
					XmlAttribute llValue = llSetting.Attributes["value"];

					if ((llKey == null) ||
						(llValue == null)) {
						// We didn't find the appropriate attribute
						return false;
					}

					if (Settings.ContainsKey(llKey.Value)) {
						llValue.Value = Settings[llKey.Value];
						++liNumberModified;
					}
				}
				// Each matching element adds one to the count, so a key listed twice in the file
				// raises the count and fails this check. For example, two settings with one key
				// duplicated give 3, not 2.
				if (liNumberModified != Settings.Count) {
					return false;
				}

				// The file is written only after every requested key was found, so a partial
				// update never reaches disk.
				llXmlDocument.Save(SettingsFileName);

				return true;
			} catch (System.Exception Ex) {
				System.Diagnostics.Trace.WriteLine(Ex.Message, "UpdateApplicationSettings");
				return false;
			}
		}

		/// <summary>
		/// This runs once the properties have been set, so the checkboxes show the values the
		/// caller supplied.
		/// </summary>
		private void FFXITimerPreferencesForm_Load(object sender, System.EventArgs e) {
			checkBoxAutoRefresh.Checked = _autoRefresh;
			checkBoxShowOnTaskbar.Checked = _showInTaskBar;
		}
	}
}
