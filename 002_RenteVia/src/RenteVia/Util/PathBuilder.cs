/*
 * A one-row settings control for a folder or file path, made of a label, a text box and a browse
 * button. The button opens a folder or file dialog depending on BrowsingType. In folder mode,
 * every path written through the Path setter, a dialog, or leaving the text box passes through
 * GetValidPath, which adds a trailing backslash if one is missing; file mode stores paths as
 * given. ValidateEntry, from IGUISettingsItem, checks that the text is not empty and exists as a
 * directory or a file, according to the mode.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace RenteVia.Util
{
	public class PathBuilder : UserControl,IGUISettingsItem
	{
		public enum eBrowsingType : int
		{
			Folder,
			File
		}

		public PathBuilder():base()
		{
			InitializeComponent();
		}

		private const string ERROR_EMPTY_PATH	= "The path {0} is empty";
		private const string ERROR_INVALID_PATH = "The path '{0}' is not valid";

		private System.Windows.Forms.Label lblPathName;
		private System.Windows.Forms.TextBox txtPath;
		private System.Windows.Forms.Button btnSelectPath;
		private System.Windows.Forms.FolderBrowserDialog folderBrowser;
		private System.Windows.Forms.OpenFileDialog fileBrowser;

		/// <summary>
		/// Folder is the default. Changing BrowsingType does not re-normalize text already in the
		/// box.
		/// </summary>
		private eBrowsingType m_nBrowsingType	= eBrowsingType.Folder;
		private string m_strPathName			= string.Empty;

		public eBrowsingType BrowsingType
		{
			get
			{
				return m_nBrowsingType;
			}
			set
			{
				m_nBrowsingType = value;
			}
		}

		public string Caption
		{
			get
			{
				return lblPathName.Text;
			}
			set
			{
				lblPathName.Text				= value;			
			}
		}

		public string Path
		{
			get
			{
				return txtPath.Text;
			}
			set
			{
				txtPath.Text					= GetValidPath(value);
			}
		}

		public string NameOfPath
		{
			get
			{
				return m_strPathName;
			}
			set
			{
				m_strPathName					= value;
			}
		}

		public System.Windows.Forms.OpenFileDialog FileBrowser
		{
			get
			{
				return fileBrowser;
			}
			set
			{
				fileBrowser						= value;
			}
		}

		public System.Windows.Forms.FolderBrowserDialog FolderBrowser
		{
			get
			{
				return folderBrowser;
			}
			set
			{
				folderBrowser					= value;
			}
		}

		/// <summary>
		/// Normalizes text typed by hand, so a folder path gets its trailing backslash once focus
		/// leaves the box.
		/// </summary>
		private void txtPath_LostFocus(object sender, EventArgs e)
		{
			txtPath.Text						= GetValidPath(txtPath.Text);
		}

		private void btnSelectPath_Click(object sender, EventArgs e)
		{
			switch(m_nBrowsingType)
			{
				case eBrowsingType.Folder:
					SelectFolder();
					break;
				case eBrowsingType.File:
					SelectFile();
					break;
			}
		}

		private void SelectFile()
		{
			// The current text seeds the dialog only when the dialog has no file name yet; after
			// one selection, the dialog keeps its own last value.
			if(fileBrowser.FileName == string.Empty && txtPath.Text != string.Empty)
			{
				fileBrowser.FileName			= txtPath.Text;
			}

			DialogResult res					= fileBrowser.ShowDialog();

			if(res == DialogResult.OK)
			{
				txtPath.Text					= GetValidPath(fileBrowser.FileName);
			}
		}

		private void SelectFolder()
		{
			
			// As in SelectFile, the text seeds the dialog only while SelectedPath is empty.
			if(folderBrowser.SelectedPath == string.Empty && txtPath.Text != string.Empty)
			{
				folderBrowser.SelectedPath		= txtPath.Text;
			}

			DialogResult res					= folderBrowser.ShowDialog();

			if(res == DialogResult.OK)
			{
				txtPath.Text					= GetValidPath(folderBrowser.SelectedPath);
			}
		}

		/// <summary>
		/// In folder mode, "C:\Data" becomes "C:\Data\", while "C:\Data\" and the empty string come
		/// back unchanged. The empty check keeps Substring from receiving a negative index.
		/// </summary>
		private string GetValidPath(string Path)
		{
			if(m_nBrowsingType == eBrowsingType.File)
				return Path;

			if(Path == string.Empty)
				return string.Empty;
				
			string strFinalPath					= Path;

			if(strFinalPath.Substring(strFinalPath.Length - 1,1) != "\\")
			{
				strFinalPath					= strFinalPath + "\\";
			}

			return strFinalPath;
		}

		
		public bool ValidateEntry()
		{
			// An empty path is reported by NameOfPath, while a path that does not exist is
			// reported by its own text.
			if(txtPath.Text == string.Empty)
			{
				MessageBox.Show(string.Format(ERROR_EMPTY_PATH,m_strPathName));
				return false;
			}

			if(m_nBrowsingType == eBrowsingType.Folder)
			{
				if(!Directory.Exists(txtPath.Text))
				{
					MessageBox.Show(string.Format(ERROR_INVALID_PATH,txtPath.Text));
					return false;
				}
			}
			else
			{
				if(!File.Exists(txtPath.Text))
				{
					MessageBox.Show(string.Format(ERROR_INVALID_PATH,txtPath.Text));
					return false;
				}
			}


			return true;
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
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblPathName = new System.Windows.Forms.Label();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.btnSelectPath = new System.Windows.Forms.Button();
            this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this.fileBrowser = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // lblPathName
            // 
            this.lblPathName.AutoSize = true;
            this.lblPathName.Location = new System.Drawing.Point(3, 9);
            this.lblPathName.Name = "lblPathName";
            this.lblPathName.Size = new System.Drawing.Size(29, 13);
            this.lblPathName.TabIndex = 12;
            this.lblPathName.Text = "Path";
            // 
            // txtPath
            // 
            this.txtPath.Location = new System.Drawing.Point(102, 5);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(341, 20);
            this.txtPath.TabIndex = 13;
            this.txtPath.LostFocus += new System.EventHandler(this.txtPath_LostFocus);
            // 
            // btnSelectPath
            // 
            this.btnSelectPath.Location = new System.Drawing.Point(449, 5);
            this.btnSelectPath.Name = "btnSelectPath";
            this.btnSelectPath.Size = new System.Drawing.Size(42, 23);
            this.btnSelectPath.TabIndex = 14;
            this.btnSelectPath.Text = "...";
            this.btnSelectPath.UseVisualStyleBackColor = true;
            this.btnSelectPath.Click += new System.EventHandler(this.btnSelectPath_Click);
            // 
            // PathBuilder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblPathName);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.btnSelectPath);
            this.Name = "PathBuilder";
            this.Size = new System.Drawing.Size(495, 31);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
