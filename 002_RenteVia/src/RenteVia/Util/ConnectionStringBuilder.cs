/*
 * A one-row settings control that holds a database connection string in a text box, with one
 * button that opens a dialog to compose the string and another that tests it. The text box is the
 * only storage: ConnectionString reads and writes it directly. ValidateEntry, from
 * IGUISettingsItem, rejects an empty string. Otherwise it runs the same test as the Test button,
 * and any failure is shown in a message box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyvonixDAL;
namespace RenteVia.Util
{
	public class ConnectionStringBuilder : UserControl,IGUISettingsItem
	{
		private const string ERROR_EMPTY_CONNECTION_STRING	= "The connection string for the {0} database is empty";
		private const string MESSAGE_SUCCESS				= "Success";
		private const string TITLE_FORMAT					= "{0} database";
		
		private string m_strTitleInWizardForm				= string.Empty;
		private string m_strDatabaseName					= string.Empty;

		private Button btnTestString;
		private Button btnWizard;
		public TextBox txtConnectionString;
		private Label lblDatabaseName;
		
		public ConnectionStringBuilder():base()
		{
			InitializeComponent();
		}

		public string DatabaseName
		{
			get
			{
				return m_strDatabaseName;
			}
			set
			{
				m_strDatabaseName			= value;
			}
		}

		public string ConnectionString
		{
			get
			{
				return txtConnectionString.Text;
			}
			set
			{
				txtConnectionString.Text	= value;
			}
		}

		public string Caption
		{
			get
			{
				return lblDatabaseName.Text;
			}
			set
			{
				lblDatabaseName.Text		= value;
			}
		}

		public string WizardFormTitle
		{
			get
			{
				return m_strTitleInWizardForm;
			}
			set
			{
				m_strTitleInWizardForm		= value;
			}
		}

		private void btnWizard_Click(object sender, EventArgs e)
		{
			// An empty WizardFormTitle falls back to TITLE_FORMAT; for example, DatabaseName
			// "Orders" gives the title "Orders database".
			string strFormTitle			= m_strTitleInWizardForm == string.Empty ? string.Format(TITLE_FORMAT,m_strDatabaseName) : m_strTitleInWizardForm;
			// The dialog starts from the current text. Its result replaces the text only when
			// Result is OK, so cancelling keeps what was typed.
			DatabaseSettings dbSettings	= new DatabaseSettings(m_strDatabaseName,txtConnectionString.Text);
			frmDBConfig frm				= new frmDBConfig(strFormTitle,dbSettings);
			frm.ShowDialog(this);

			if(frm.Result == DialogResult.OK)
			{
				txtConnectionString.Text= frm.ConnectionString;
			}
		}

		private void btnTestString_Click(object sender, EventArgs e)
		{
			if(TestConnectionString())
				MessageBox.Show(MESSAGE_SUCCESS);
		}

		private bool TestConnectionString()
		{
			// Success is judged only by LastException being null after QueryFactory.GetQuery. The
			// error message is shown here, so callers only receive the bool.
			Query query							= QueryFactory.GetQuery(txtConnectionString.Text);
			if(query.LastException != null)
			{
				MessageBox.Show(query.LastException.Message);
				return false;
			}

			return true;
		}

		public bool ValidateEntry()
		{
			// An empty string is reported with DatabaseName in the message and is never passed to
			// the connection test.
			if(txtConnectionString.Text == string.Empty)
			{
				MessageBox.Show(string.Format(ERROR_EMPTY_CONNECTION_STRING,m_strDatabaseName));
				return false;
			}
			
			return TestConnectionString();
		}
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnTestString = new System.Windows.Forms.Button();
            this.btnWizard = new System.Windows.Forms.Button();
            this.txtConnectionString = new System.Windows.Forms.TextBox();
            this.lblDatabaseName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnTestString
            // 
            this.btnTestString.Location = new System.Drawing.Point(466, 1);
            this.btnTestString.Name = "btnTestString";
            this.btnTestString.Size = new System.Drawing.Size(38, 23);
            this.btnTestString.TabIndex = 7;
            this.btnTestString.Text = "Test";
            this.btnTestString.UseVisualStyleBackColor = true;
            this.btnTestString.Click += new System.EventHandler(this.btnTestString_Click);
            // 
            // btnWizard
            // 
            this.btnWizard.Location = new System.Drawing.Point(418, 1);
            this.btnWizard.Name = "btnWizard";
            this.btnWizard.Size = new System.Drawing.Size(42, 23);
            this.btnWizard.TabIndex = 6;
            this.btnWizard.Text = "...";
            this.btnWizard.UseVisualStyleBackColor = true;
            this.btnWizard.Click += new System.EventHandler(this.btnWizard_Click);
            // 
            // txtConnectionString
            // 
            this.txtConnectionString.Location = new System.Drawing.Point(99, 1);
            this.txtConnectionString.Name = "txtConnectionString";
            this.txtConnectionString.Size = new System.Drawing.Size(313, 20);
            this.txtConnectionString.TabIndex = 5;
            // 
            // lblDatabaseName
            // 
            this.lblDatabaseName.AutoSize = true;
            this.lblDatabaseName.Location = new System.Drawing.Point(3, 5);
            this.lblDatabaseName.Name = "lblDatabaseName";
            this.lblDatabaseName.Size = new System.Drawing.Size(53, 13);
            this.lblDatabaseName.TabIndex = 4;
            this.lblDatabaseName.Text = "Database";
            // 
            // ConnectionStringBuilder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnTestString);
            this.Controls.Add(this.btnWizard);
            this.Controls.Add(this.txtConnectionString);
            this.Controls.Add(this.lblDatabaseName);
            this.Name = "ConnectionStringBuilder";
            this.Size = new System.Drawing.Size(516, 26);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
	}
}
