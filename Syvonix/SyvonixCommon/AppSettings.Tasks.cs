namespace SyvonixCommon
{
	public partial class AppSettings
	{
		/// <summary>The settings of the tasks manager (AVTasksManager).</summary>
		public enum eTasksKey
		{
			/// <summary>The 127.0.0.1 port on which the tasks manager receives the mailings ("Id#item;item").</summary>
			TasksManagerPort,
			/// <summary>Seconds between two looks at the scheduled tasks.</summary>
			TasksPoolInterval,
			/// <summary>The SMTP host; when empty, the mails are written to MailPickupDirectory.</summary>
			SmtpServer,
			SmtpPort,
			MailFrom,
			MailPickupDirectory,
			/// <summary>The log file of csLog.Trace.</summary>
			LogFile
		}

		public string this[eTasksKey Key]
		{
			get { return this[Key.ToString()]; }
		}
	}
}
