using System;
using System.Windows.Forms;
using Mono.Data.Sqlite;

namespace SyvonixDAL
{
	/// <summary>
	/// The connection wizard: asks for what a SQLite connection needs, the database file.
	/// Result is OK when the user accepted; ConnectionString is then the new connection string.
	/// </summary>
	public class frmDBConfig : Form
	{
		private Label lblFile;
		private TextBox txtFile;
		private Button btnOK;
		private Button btnCancel;

		public frmDBConfig(string Title, DatabaseSettings Settings)
		{
			InitializeComponent();
			Text = Title;
			try
			{
				txtFile.Text = new SqliteConnectionStringBuilder(Settings.ConnectionString).DataSource;
			}
			catch (ArgumentException)
			{
				// A connection string that does not parse leaves the file empty.
			}
		}

		public DialogResult Result
		{
			get { return DialogResult; }
		}

		public string ConnectionString
		{
			get { return "Data Source=" + txtFile.Text; }
		}

		private void InitializeComponent()
		{
			var layout = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
			lblFile = new Label { Name = "lblFile", Text = "Database file", AutoSize = true };
			txtFile = new TextBox { Name = "txtFile", Width = 300 };
			btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK };
			btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
			layout.Controls.AddRange(new Control[] { lblFile, txtFile, btnOK, btnCancel });
			Controls.Add(layout);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
		}
	}
}
