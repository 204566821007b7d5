using SyvonixCommon;
using SyvonixDAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace SyvonixVista
{
	/// <summary>
	/// The pool of the scheduled tasks: read from AV_Tasks, each run when its period and hour come (looked at every
	/// TasksPoolInterval seconds once StartListen is called) or at once through StartTask. A mailing task sends its mail
	/// template to its users through the mailing pool; a failed run is tried again until its number of attempts is reached.
	/// </summary>
	public class csTasksPool
	{
		public enum eStatus
		{
			Ready,
			SendingError,
			SendingFailure,
			SendingSuccess
		}

		public event Action<csTasksPoolItem, eStatus> TaskChangeStatus;
		public event Action Refresh;

		private readonly csEmailPool m_EmailPool;
		private readonly List<csTasksPoolItem> m_Tasks = new List<csTasksPoolItem>();
		private Timer m_Timer;

		public csTasksPool(ref csEmailPool EmailPool)
		{
			if (EmailPool == null)
				EmailPool = new csEmailPool();
			m_EmailPool = EmailPool;
		}

		public int Count
		{
			get { return m_Tasks.Count; }
		}

		public csTasksPoolItem get_Tasks(int Index)
		{
			return m_Tasks[Index];
		}

		/// <summary>Reads the tasks, runs those that are due and then looks at them every TasksPoolInterval seconds.</summary>
		public void StartListen()
		{
			RefreshPool();
			if (m_Timer == null)
			{
				m_Timer = new Timer();
				m_Timer.Interval = Math.Max(1, Converter.ToInt(AppSettings.GetInstance()[AppSettings.eTasksKey.TasksPoolInterval] ?? "60")) * 1000;
				m_Timer.Tick += (s, e) => RunDueTasks();
				m_Timer.Start();
			}
			RunDueTasks();
		}

		/// <summary>Reads the tasks again from the database.</summary>
		public void RefreshPool()
		{
			m_Tasks.Clear();
			using (Query q = QueryFactory.GetQuery())
			{
				DataTable t = q.LastException == null ? q.GetSchemaTable("SELECT * FROM AV_Tasks WHERE isDeleted=0 ORDER BY TaskId") : null;
				if (t == null)
					csLog.Trace(csLog.eType.Error, "Tasks", "The tasks cannot be read: " + q.LastException.Message, "SyvonixVista.csTasksPool.RefreshPool()");
				else
					foreach (DataRow r in t.Rows)
						m_Tasks.Add(new csTasksPoolItem
						{
							Id = Convert.ToInt32(r["TaskId"]),
							Name = r["Caption"] as string ?? "",
							Type = (csTasks.eTaskType)Convert.ToInt32(r["TaskType"]),
							EveryType = (csTasks.eEveryType)Convert.ToInt32(r["EveryType"]),
							EveryValue = Convert.ToInt32(r["EveryValue"]),
							HourOfExecution = Convert.ToDouble(r["HourOfExecution"]),
							NumberOfAttempts = Convert.ToInt32(r["NumberOfAttempts"]),
							ActualNumberOfAttempts = Convert.ToInt32(r["ActualNumberOfAttempts"]),
							MailTemplateId = Convert.ToInt32(r["MailTemplateId"]),
							Users = r["Users"] as string ?? "",
							LastExecution = r["LastExecution"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["LastExecution"])
						});
			}
			Refresh?.Invoke();
		}

		/// <summary>Runs the task of this id at once.</summary>
		public void StartTask(int TaskId)
		{
			csTasksPoolItem task = m_Tasks.Find(t => t.Id == TaskId);
			if (task == null)
				csLog.Trace(csLog.eType.Error, "Tasks", "The task '" + TaskId + "' is not in the pool.", "SyvonixVista.csTasksPool.StartTask()");
			else
				RunTask(task);
		}

		private void RunDueTasks()
		{
			DateTime now = DateTime.Now;
			foreach (csTasksPoolItem task in m_Tasks.ToArray())
				if (task.IsDue(now))
					RunTask(task);
		}

		private void RunTask(csTasksPoolItem Task)
		{
			TaskChangeStatus?.Invoke(Task, eStatus.Ready);
			string[] users = Task.Users.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			bool success = m_EmailPool.Add(users, Task.MailTemplateId) == users.Length;
			m_EmailPool.Refresh();
			success = m_EmailPool.StartEmailing() && success;

			eStatus status;
			if (success)
			{
				Task.ActualNumberOfAttempts = 0;
				Task.LastExecution = DateTime.Now;
				status = eStatus.SendingSuccess;
			}
			else if (Task.ActualNumberOfAttempts + 1 < Task.NumberOfAttempts)
			{
				// Tried again at the next look
				Task.ActualNumberOfAttempts++;
				status = eStatus.SendingError;
			}
			else
			{
				// The pool of errors: the log; the task waits for its next period
				csLog.Trace(csLog.eType.Error, "Tasks", "The task '" + Task.Name + "' failed " + (Task.ActualNumberOfAttempts + 1) + " times.", "SyvonixVista.csTasksPool.RunTask()");
				Task.ActualNumberOfAttempts = 0;
				Task.LastExecution = DateTime.Now;
				status = eStatus.SendingFailure;
			}
			using (Query q = QueryFactory.GetQuery())
				q.Execute("UPDATE AV_Tasks SET ActualNumberOfAttempts=?, LastExecution=? WHERE TaskId=?", Task.ActualNumberOfAttempts, Task.LastExecution, Task.Id);
			TaskChangeStatus?.Invoke(Task, status);
		}
	}
}
