using SyvonixCommon;
using SyvonixVista;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using AppContext = SyvonixCommon.AppContext;

namespace AVTasksManager
{
	/// <summary>
	/// The main window: the MDI parent of the tasks viewer, the mail sender and the survey management (menu entries, with
	/// the about box). It creates the mail sender before the tasks viewer reads it, and hands each line received on its
	/// 127.0.0.1 port (setting TasksManagerPort), "Id#item;item", to MailSender.AddEmailItems.
	/// </summary>
	public class frmMain : Form
	{
		/// <summary>The captions of the program: the setting of the caption's name, or the name when none is set.</summary>
		public class csTranslation
		{
			public string this[string Key]
			{
				get { return AppSettings.GetInstance()[Key] ?? Key; }
			}
		}

		public static readonly csTranslation Translation = new csTranslation();

		public frmMailSender MailSender;
		private TcpListener m_Listener;

		public frmMain()
		{
			AppContext.LoadDefaultContext("AVTasksManager", false);
			this.Text = "Tasks Manager";
			this.IsMdiContainer = true;
			this.WindowState = FormWindowState.Maximized;
			this.Menu = new MainMenu(new[] {
				new MenuItem("&Tasks viewer", (s, e) => ShowChild(My.MyProject.Forms.frmTasksViewer)),
				new MenuItem("&Mail sender", (s, e) => ShowChild(MailSender)),
				new MenuItem("&Survey management", (s, e) => ShowChild(My.MyProject.Forms.frmSurveyManagement)),
				new MenuItem("&About", (s, e) => My.MyProject.Forms.frmAbout.ShowDialog(this))
			});
			Load += frmMain_Load;
			FormClosed += (s, e) => m_Listener.Stop();
		}

		private void frmMain_Load(object sender, EventArgs e)
		{
			MailSender = My.MyProject.Forms.frmMailSender;
			MailSender.MdiParent = this;
			ShowChild(My.MyProject.Forms.frmTasksViewer);

			m_Listener = new TcpListener(IPAddress.Loopback, Converter.ToInt(AppSettings.GetInstance()[AppSettings.eTasksKey.TasksManagerPort]));
			m_Listener.Start();
			new Thread(Listen) { IsBackground = true }.Start();
		}

		private void ShowChild(Form Child)
		{
			Child.MdiParent = this;
			Child.Show();
			Child.Activate();
		}

		/// <summary>Reads the lines that the clients send, until the listener stops.</summary>
		private void Listen()
		{
			try
			{
				while (true)
					using (TcpClient client = m_Listener.AcceptTcpClient())
					using (StreamReader reader = new StreamReader(client.GetStream()))
					{
						string line;
						while ((line = reader.ReadLine()) != null)
							if (line.Trim().Length > 0)
								BeginInvoke(new Action<string>(ReceiveString), line.Trim());
					}
			}
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
		}

		private void ReceiveString(string StringFromSocket)
		{
			try
			{
				MailSender.AddEmailItems(StringFromSocket);
			}
			catch (Exception e)
			{
				csLog.Trace(csLog.eType.Error, "Mailing", "The string '" + StringFromSocket + "' cannot be handled: " + e.Message, "AVTasksManager.frmMain.ReceiveString()");
			}
		}
	}
}
