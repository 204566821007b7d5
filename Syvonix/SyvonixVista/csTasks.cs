namespace SyvonixVista
{
	public static class csTasks
	{
		/// <summary>The period of a task (the list of the tasks viewer follows this order).</summary>
		public enum eEveryType
		{
			Never,
			Month,
			Week,
			Day,
			Hour
		}

		/// <summary>What a task does (its caption is the translation "lblTasks" + number).</summary>
		public enum eTaskType
		{
			/// <summary>Sends a mail template to users.</summary>
			Mailing = 1
		}
	}
}
