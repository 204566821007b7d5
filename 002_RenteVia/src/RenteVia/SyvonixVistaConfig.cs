/*
 * Shows the four stored folder paths and the stored connection string in their editors when the
 * window is built. InitFormWithCommandLine then replaces only the paths whose command-line
 * property was set, so it must run after the constructor and after those properties are assigned.
 * Saving stops at the first entry that fails its check; otherwise it writes all five values in one
 * AppSettings.Save call.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using RenteVia.Util;
using SyvonixCommon;

namespace RenteVia
{
	/// <summary>
	/// The main window: the four folders and the product's database. It shows the saved settings;
	/// the paths given on the command line are shown over them by InitFormWithCommandLine. Save
	/// checks every entry and writes them all through AppSettings.
	/// </summary>
	public class SyvonixVistaConfig : Form
	{
		private PathBuilder pbCtrlPath;
		private PathBuilder pbBasePath;
		private PathBuilder pbQesPath;
		private PathBuilder pbSyvonixVistaPath;
		private ConnectionStringBuilder csbDatabase;
		private Button btnSave;

		/// <summary>The paths given on the command line, null when not given.</summary>
		public string CtrlPath { get; set; }
		public string BasePath { get; set; }
		public string QesPath { get; set; }
		public string SyvonixVistaPath { get; set; }

		public SyvonixVistaConfig()
		{
			InitializeComponent();

			// An unset key comes back null and is shown as an empty string, so every editor starts
			// with a non-null Path.
			AppSettings settings			= AppSettings.GetInstance();
			pbCtrlPath.Path					= settings[AppSettings.ePathKey.CtrlPath] ?? string.Empty;
			pbBasePath.Path					= settings[AppSettings.ePathKey.BasePath] ?? string.Empty;
			pbQesPath.Path					= settings[AppSettings.ePathKey.QesPath] ?? string.Empty;
			pbSyvonixVistaPath.Path			= settings[AppSettings.ePathKey.SyvonixVistaPath] ?? string.Empty;
			csbDatabase.ConnectionString	= settings[AppSettings.eKey.ConnectionString] ?? string.Empty;
		}

		/// <summary>
		/// A property left null keeps the stored value, while an empty string clears the editor.
		/// </summary>
		public void InitFormWithCommandLine()
		{
			if(CtrlPath != null)
				pbCtrlPath.Path				= CtrlPath;
			if(BasePath != null)
				pbBasePath.Path				= BasePath;
			if(QesPath != null)
				pbQesPath.Path				= QesPath;
			if(SyvonixVistaPath != null)
				pbSyvonixVistaPath.Path		= SyvonixVistaPath;
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			// Only the form's direct children are checked; the first failed entry ends the click,
			// so nothing is written unless every entry passes.
			foreach(Control control in Controls)
			{
				IGUISettingsItem item		= control as IGUISettingsItem;
				if(item != null && !item.ValidateEntry())
					return;
			}

			// Each key is the key member's name as text, the same member the constructor used to
			// read the value back.
			NameValueCollection values		= new NameValueCollection();
			values[AppSettings.ePathKey.CtrlPath.ToString()]			= pbCtrlPath.Path;
			values[AppSettings.ePathKey.BasePath.ToString()]			= pbBasePath.Path;
			values[AppSettings.ePathKey.QesPath.ToString()]				= pbQesPath.Path;
			values[AppSettings.ePathKey.SyvonixVistaPath.ToString()]	= pbSyvonixVistaPath.Path;
			values[AppSettings.eKey.ConnectionString.ToString()]		= csbDatabase.ConnectionString;
			AppSettings.GetInstance().Save(values);
		}

		private void InitializeComponent()
		{
			this.pbCtrlPath = new RenteVia.Util.PathBuilder();
			this.pbBasePath = new RenteVia.Util.PathBuilder();
			this.pbQesPath = new RenteVia.Util.PathBuilder();
			this.pbSyvonixVistaPath = new RenteVia.Util.PathBuilder();
			this.csbDatabase = new RenteVia.Util.ConnectionStringBuilder();
			this.btnSave = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pbCtrlPath
			// 
			this.pbCtrlPath.Caption = "Controls";
			this.pbCtrlPath.NameOfPath = "Controls";
			this.pbCtrlPath.Location = new System.Drawing.Point(12, 12);
			this.pbCtrlPath.Name = "pbCtrlPath";
			this.pbCtrlPath.TabIndex = 0;
			// 
			// pbBasePath
			// 
			this.pbBasePath.Caption = "Base";
			this.pbBasePath.NameOfPath = "Base";
			this.pbBasePath.Location = new System.Drawing.Point(12, 45);
			this.pbBasePath.Name = "pbBasePath";
			this.pbBasePath.TabIndex = 1;
			// 
			// pbQesPath
			// 
			this.pbQesPath.Caption = "Questionnaires";
			this.pbQesPath.NameOfPath = "Questionnaires";
			this.pbQesPath.Location = new System.Drawing.Point(12, 78);
			this.pbQesPath.Name = "pbQesPath";
			this.pbQesPath.TabIndex = 2;
			// 
			// pbSyvonixVistaPath
			// 
			this.pbSyvonixVistaPath.Caption = "Web";
			this.pbSyvonixVistaPath.NameOfPath = "Web";
			this.pbSyvonixVistaPath.Location = new System.Drawing.Point(12, 111);
			this.pbSyvonixVistaPath.Name = "pbSyvonixVistaPath";
			this.pbSyvonixVistaPath.TabIndex = 3;
			// 
			// csbDatabase
			// 
			this.csbDatabase.Caption = "Database";
			this.csbDatabase.DatabaseName = "Syvonix";
			this.csbDatabase.Location = new System.Drawing.Point(12, 146);
			this.csbDatabase.Name = "csbDatabase";
			this.csbDatabase.TabIndex = 4;
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(453, 182);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(75, 23);
			this.btnSave.TabIndex = 5;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// SyvonixVistaConfig
			// 
			this.AcceptButton = this.btnSave;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(540, 217);
			this.Controls.Add(this.pbCtrlPath);
			this.Controls.Add(this.pbBasePath);
			this.Controls.Add(this.pbQesPath);
			this.Controls.Add(this.pbSyvonixVistaPath);
			this.Controls.Add(this.csbDatabase);
			this.Controls.Add(this.btnSave);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "SyvonixVistaConfig";
			this.Text = "Configuration";
			this.ResumeLayout(false);
		}
	}
}
