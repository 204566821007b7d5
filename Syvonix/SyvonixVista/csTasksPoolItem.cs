using System;

namespace SyvonixVista
{
	/// <summary>A scheduled task of the product (a row of AV_Tasks).</summary>
	public class csTasksPoolItem
	{
		public int Id { get; internal set; }
		public string Name { get; internal set; }
		public csTasks.eTaskType Type { get; internal set; }
		public csTasks.eEveryType EveryType { get; internal set; }
		/// <summary>Month: the day; Week: the week day (0 is Sunday); Hour: the minutes between two runs.</summary>
		public int EveryValue { get; internal set; }
		/// <summary>The hour of execution as an OLE Automation time (fraction of a day).</summary>
		public double HourOfExecution { get; internal set; }
		/// <summary>The failed runs of the current period.</summary>
		public int ActualNumberOfAttempts { get; internal set; }
		/// <summary>The runs allowed to fail before the task waits for its next period.</summary>
		internal int NumberOfAttempts { get; set; }
		internal int MailTemplateId { get; set; }
		/// <summary>The ids of the users, separated by ';'.</summary>
		internal string Users { get; set; }
		internal DateTime? LastExecution { get; set; }

		/// <summary>The last time at or before Now when the task's period and hour came; null for a task that never runs by itself.</summary>
		internal DateTime? LastOccurrence(DateTime Now)
		{
			TimeSpan hour = DateTime.FromOADate(HourOfExecution).TimeOfDay;
			DateTime t;
			switch (EveryType)
			{
				case csTasks.eEveryType.Day:
					t = Now.Date + hour;
					return t > Now ? t.AddDays(-1) : t;
				case csTasks.eEveryType.Week:
					t = Now.Date.AddDays(-(((int)Now.DayOfWeek - EveryValue + 7) % 7)) + hour;
					return t > Now ? t.AddDays(-7) : t;
				case csTasks.eEveryType.Month:
					t = DayOfMonth(Now.Year, Now.Month) + hour;
					if (t > Now)
					{
						DateTime previous = Now.AddMonths(-1);
						t = DayOfMonth(previous.Year, previous.Month) + hour;
					}
					return t;
				case csTasks.eEveryType.Hour:
					if (EveryValue <= 0)
						return null;
					t = Now.Date + hour;
					if (t > Now)
						t = t.AddDays(-1);
					return t.AddMinutes(Math.Floor((Now - t).TotalMinutes / EveryValue) * EveryValue);
				default:
					return null;
			}
		}

		private DateTime DayOfMonth(int Year, int Month)
		{
			return new DateTime(Year, Month, Math.Max(1, Math.Min(EveryValue, DateTime.DaysInMonth(Year, Month))));
		}

		/// <summary>True when the task's period and hour came since its last execution.</summary>
		internal bool IsDue(DateTime Now)
		{
			DateTime? last = LastOccurrence(Now);
			return last.HasValue && (!LastExecution.HasValue || LastExecution.Value < last.Value);
		}
	}
}
