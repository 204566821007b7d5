using Microsoft.VisualBasic;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace AVTasksManager
{
	[Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public class frmTasksViewer : System.Windows.Forms.Form
	{
		public frmTasksViewer()
		{
			Load += frmTasksViewer_Load;
			Resize += frmTasksViewer_Resize;
			Closing += frmTasksViewer_Closing;
			InitializeComponent();
		}

		//Form overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		internal System.Windows.Forms.GroupBox GroupBox1;
		internal System.Windows.Forms.ListView lstPoolOfTasks;
		internal System.Windows.Forms.ColumnHeader CHTaskPool0;
		internal System.Windows.Forms.ColumnHeader CHTaskPool1;
		internal System.Windows.Forms.ColumnHeader CHTaskPool2;
		internal System.Windows.Forms.ColumnHeader CHTaskPool3;
		internal System.Windows.Forms.ColumnHeader CHTaskPool4;
		internal System.Windows.Forms.ColumnHeader CHTaskPool5;
		internal System.Windows.Forms.StatusBar sbStatus;
		internal System.Windows.Forms.StatusBarPanel sbGlobalStatus;
		private System.Windows.Forms.Button _cmdStart;

		internal virtual System.Windows.Forms.Button cmdStart
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				return _cmdStart;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Replacing the button moves the Click handler from the old instance to the new
				// one.
				System.EventHandler obj = cmdStart_Click;
				if (_cmdStart != null)
				{
					_cmdStart.Click -= obj;
				}
				_cmdStart = value;
				if (_cmdStart != null)
				{
					_cmdStart.Click += obj;
				}
			}
		}

		private System.Windows.Forms.Button _cmdRefresh;

		internal virtual System.Windows.Forms.Button cmdRefresh
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				return _cmdRefresh;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj = cmdRefresh_Click;
				if (_cmdRefresh != null)
				{
					_cmdRefresh.Click -= obj;
				}
				_cmdRefresh = value;
				if (_cmdRefresh != null)
				{
					_cmdRefresh.Click += obj;
				}
			}
		}
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTasksViewer));
			this.GroupBox1 = new System.Windows.Forms.GroupBox();
			this.lstPoolOfTasks = new System.Windows.Forms.ListView();
			this.CHTaskPool0 = new System.Windows.Forms.ColumnHeader();
			this.CHTaskPool1 = new System.Windows.Forms.ColumnHeader();
			this.CHTaskPool2 = new System.Windows.Forms.ColumnHeader();
			this.CHTaskPool3 = new System.Windows.Forms.ColumnHeader();
			this.CHTaskPool4 = new System.Windows.Forms.ColumnHeader();
			this.CHTaskPool5 = new System.Windows.Forms.ColumnHeader();
			this.sbStatus = new System.Windows.Forms.StatusBar();
			this.sbGlobalStatus = new System.Windows.Forms.StatusBarPanel();
			this.cmdStart = new System.Windows.Forms.Button();
			this.cmdRefresh = new System.Windows.Forms.Button();
			this.GroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.sbGlobalStatus).BeginInit();
			this.SuspendLayout();
			//
			//GroupBox1
			//
			this.GroupBox1.Controls.Add(this.lstPoolOfTasks);
			this.GroupBox1.Location = new System.Drawing.Point(8, 8);
			this.GroupBox1.Name = "GroupBox1";
			this.GroupBox1.Size = new System.Drawing.Size(624, 400);
			this.GroupBox1.TabIndex = 12;
			this.GroupBox1.TabStop = false;
			this.GroupBox1.Text = "Pool of tasks";
			//
			//lstPoolOfTasks
			//
			this.lstPoolOfTasks.Alignment = System.Windows.Forms.ListViewAlignment.SnapToGrid;
			this.lstPoolOfTasks.AllowColumnReorder = true;
			this.lstPoolOfTasks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.CHTaskPool0,
				this.CHTaskPool1,
				this.CHTaskPool2,
				this.CHTaskPool3,
				this.CHTaskPool4,
				this.CHTaskPool5
			});
			this.lstPoolOfTasks.FullRowSelect = true;
			this.lstPoolOfTasks.GridLines = true;
			this.lstPoolOfTasks.HideSelection = false;
			this.lstPoolOfTasks.Location = new System.Drawing.Point(8, 16);
			this.lstPoolOfTasks.MultiSelect = false;
			this.lstPoolOfTasks.Name = "lstPoolOfTasks";
			this.lstPoolOfTasks.Size = new System.Drawing.Size(608, 376);
			this.lstPoolOfTasks.TabIndex = 11;
			this.lstPoolOfTasks.UseCompatibleStateImageBehavior = false;
			this.lstPoolOfTasks.View = System.Windows.Forms.View.Details;
			//
			//sbStatus
			//
			this.sbStatus.Location = new System.Drawing.Point(0, 447);
			this.sbStatus.Name = "sbStatus";
			this.sbStatus.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
				this.sbGlobalStatus
			});
			this.sbStatus.ShowPanels = true;
			this.sbStatus.Size = new System.Drawing.Size(632, 22);
			this.sbStatus.TabIndex = 14;
			//
			//sbGlobalStatus
			//
			this.sbGlobalStatus.Name = "sbGlobalStatus";
			this.sbGlobalStatus.Text = "Ready.";
			this.sbGlobalStatus.Width = 200;
			//
			//cmdStart
			//
			this.cmdStart.Location = new System.Drawing.Point(16, 416);
			this.cmdStart.Name = "cmdStart";
			this.cmdStart.Size = new System.Drawing.Size(88, 24);
			this.cmdStart.TabIndex = 16;
			this.cmdStart.Text = "Start";
			this.cmdStart.Visible = false;
			//
			//cmdRefresh
			//
			this.cmdRefresh.Location = new System.Drawing.Point(136, 416);
			this.cmdRefresh.Name = "cmdRefresh";
			this.cmdRefresh.Size = new System.Drawing.Size(88, 24);
			this.cmdRefresh.TabIndex = 17;
			this.cmdRefresh.Text = "Refresh";
			this.cmdRefresh.Visible = false;
			//
			//frmTasksViewer
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(632, 469);
			this.ControlBox = false;
			this.Controls.Add(this.cmdRefresh);
			this.Controls.Add(this.cmdStart);
			this.Controls.Add(this.sbStatus);
			this.Controls.Add(this.GroupBox1);
			this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			this.Name = "frmTasksViewer";
			this.ShowInTaskbar = false;
			this.Text = "Tasks Viewer";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.GroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.sbGlobalStatus).EndInit();
			this.ResumeLayout(false);
		}

		#region Global variables

		// Tasks pool
		private SyvonixVista.csTasksPool _m_TaskPool;
		/// <summary>
		/// The setter detaches the old pool before attaching the new one. A replaced pool then no
		/// longer updates this list, and setting the same pool again does not double its handlers.
		/// </summary>
		private SyvonixVista.csTasksPool m_TaskPool {
			[MethodImpl(MethodImplOptions.Synchronized)]
			get { return _m_TaskPool; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {

				// Remove the handler the old pool of task
				if (this._m_TaskPool != null) {
					this._m_TaskPool.TaskChangeStatus -= m_TaskPool_TaskChangeStatus;
					this._m_TaskPool.Refresh -= m_TaskPool_Refresh;
				}

				// Change the pool of tasks
				this._m_TaskPool = value;

				// Add the handler of the new pool of tasks
				if (this._m_TaskPool != null) {
					this._m_TaskPool.TaskChangeStatus += m_TaskPool_TaskChangeStatus;
					this._m_TaskPool.Refresh += m_TaskPool_Refresh;
				}

			}

		}
		#endregion

		#region Usefull variables
		private string[] m_arrEvery;
		private string[] m_arrWeekDay;
		#endregion

		#region Constants
		/// <summary>
		/// These indexes must follow the column order set in InitializeComponent and fit the
		/// 6-element row array.
		/// </summary>
		private const int cColumnId = 0;
		private const int cColumnCaption = 1;
		private const int cColumnType = 2;
		private const int cColumnEvery = 3;
		private const int cColumnHour = 4;
		private const int cColumnStatus = 5;
		private const int cColumnsCount = 5;
		#endregion

		#region Events functions
		/// <summary>
		/// Load the forms
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <remarks></remarks>
		private void frmTasksViewer_Load(object sender, System.EventArgs e)
		{

			// Size of the list of tasks
			ListView tmpListView = this.lstPoolOfTasks;
			tmpListView.Columns[cColumnId].Text = "Id";
			tmpListView.Columns[cColumnId].Width = 40;
			tmpListView.Columns[cColumnCaption].Text = "Caption";
			tmpListView.Columns[cColumnCaption].Width = 150;
			tmpListView.Columns[cColumnType].Text = "Type";
			tmpListView.Columns[cColumnType].Width = 100;
			tmpListView.Columns[cColumnEvery].Text = "Every";
			tmpListView.Columns[cColumnEvery].Width = 100;
			tmpListView.Columns[cColumnHour].Text = "Hour of execution";
			tmpListView.Columns[cColumnHour].Width = 100;
			tmpListView.Columns[cColumnStatus].Text = "Status";
			tmpListView.Columns[cColumnStatus].Width = 100;
			tmpListView = null;

			// Strings 
			string strEvery = "Never,Month,Week,Day,Hour";
			string strWeek = "Sunday,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday";
			// m_arrEvery is indexed by (int)EveryType, so its order must follow the numeric values
			// of eEveryType. m_arrWeekDay is indexed from 0 with Sunday first.
			m_arrEvery = Strings.Split(strEvery, ",");
			m_arrWeekDay = Strings.Split(strWeek, ",");

			// Create the pool of tasks
			frmMailSender mailSender = ((frmMain)this.ParentForm).MailSender;
			SyvonixVista.csEmailPool mailingPool = mailSender.MailingPool;
			// The mailing pool is passed by reference, so the constructor may replace it. Writing
			// it back keeps the mail sender on the same instance the task pool holds.
			SyvonixVista.csTasksPool newPool = new SyvonixVista.csTasksPool(ref mailingPool);
			mailSender.MailingPool = mailingPool;
			// Assigning through the property attaches the pool's handlers before StartListen, so
			// the first status changes and refreshes already reach this list.
			this.m_TaskPool = newPool;
			this.m_TaskPool.StartListen();


		}

		/// <summary>
		/// User click on the button 'Start'
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <remarks></remarks>
		private void cmdStart_Click(System.Object sender, System.EventArgs e)
		{
			this.m_TaskPool.StartListen();

		}

		/// <summary>
		/// User click on the button 'refresh'
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <remarks></remarks>
		private void cmdRefresh_Click(System.Object sender, System.EventArgs e)
		{
			this.m_TaskPool.RefreshPool();

		}
		#endregion

		/// <summary>
		/// Start a new task
		/// </summary>
		/// <param name="TaskId">Indicate the new of the task</param>
		/// <remarks></remarks>
		public void StartTask(int TaskId)
		{
			// Trace...
			SyvonixVista.csLog.Trace(SyvonixVista.csLog.eType.Information, "Execute the task manually", "Execute the task '" + TaskId + "' manually", "AVTasksManager.frmTasksViewer.StartTask()");

			// Add the task in the pool
			m_TaskPool.StartTask(TaskId);

		}

		/// <summary>
		/// Refresh the list of tasks in the pool
		/// </summary>
		/// <remarks></remarks>
		private void ShowPoolOfTasks()
		{
			// Display globale status
			this.sbGlobalStatus.Text = "Refresh pool of tasks...";

			// Clear all rows in the list
			this.lstPoolOfTasks.Items.Clear();

			// Verify the count of tasks
			if (m_TaskPool.Count < 0)
			{
				this.sbGlobalStatus.Text = "Ready.";
				return;
			}

			// Loop on each task in the pool
			int i = default(int);
			var loopTo = m_TaskPool.Count - 1;
			for (i = 0; i <= loopTo; i++)
			{
				// Get the task
				this.AddTaskInList(m_TaskPool.get_Tasks(i));
			}

			// Display the status
			this.sbGlobalStatus.Text = "Ready.";
		}

		/// <summary>
		/// Add the information about the task in an item of the list
		/// </summary>
		/// <param name="Task">Specified the task</param>
		/// <returns>New item in the list</returns>
		/// <remarks></remarks>
		private System.Windows.Forms.ListViewItem AddTaskInList(SyvonixVista.csTasksPoolItem Task)
		{

			string[] arrItem = new string[6];

			// Id
			arrItem[cColumnId] = Task.Id.ToString();

			// Caption
			arrItem[cColumnCaption] = Task.Name;

			// Type of task
			arrItem[cColumnType] = frmMain.Translation["lblTasks" + Strings.Trim(Conversion.Str((int)Task.Type))];

			// The tasks will run every ...
			string strEvery = "";
			switch (Task.EveryType)
			{
				case SyvonixVista.csTasks.eEveryType.Month:
					strEvery = "Every " + SyvonixVista.mdUsefull.FormatNumberToString(Task.EveryValue, 2) + " of " + m_arrEvery[(int)Task.EveryType];
					break;
				case SyvonixVista.csTasks.eEveryType.Week:
					// EveryValue must be a day index from 0 to 6 here, or the lookup throws.
					strEvery = "Every " + m_arrWeekDay[Task.EveryValue] + " of " + m_arrEvery[(int)Task.EveryType];
					break;
				case SyvonixVista.csTasks.eEveryType.Day:
					strEvery = "Every day";
					break;
				case SyvonixVista.csTasks.eEveryType.Hour:
					// EveryValue is taken as minutes. For example, 90 gives 90 / 60 = 1 hour and
					// 90 % 60 = 30 minutes.
					strEvery = "Every " + SyvonixVista.mdUsefull.FormatNumberToString(System.Math.Abs(Task.EveryValue / 60), 2) + ":" + SyvonixVista.mdUsefull.FormatNumberToString((Task.EveryValue % 60), 2);
					break;
			}

			// Add in array
			arrItem[cColumnEvery] = strEvery;

			// Hour of execution
			arrItem[cColumnHour] = SyvonixVista.mdUsefull.FromOATime(Task.HourOfExecution);

			// Status
			if (Task.ActualNumberOfAttempts > 0)
			{
				arrItem[cColumnStatus] = Task.ActualNumberOfAttempts.ToString() + " attempts.";
			}


			// Add new item
			return this.lstPoolOfTasks.Items.Add(new System.Windows.Forms.ListViewItem(arrItem));


		}

		/// <summary>
		/// Executed when the pool is refreshed
		/// </summary>
		/// <remarks></remarks>
		private void m_TaskPool_Refresh()
		{
			// Show the pool of tasks
			this.ShowPoolOfTasks();

		}
		
		/// <summary>
		/// Executed when a task change its status 
		/// </summary>
		/// <param name="Task">Specified the task</param>
		/// <param name="Status">Specified the new status</param>
		/// <remarks></remarks>
		private void m_TaskPool_TaskChangeStatus(SyvonixVista.csTasksPoolItem Task, SyvonixVista.csTasksPool.eStatus Status)
		{
			// GetTaskItem adds a row when the task is missing, so the status always has a row to
			// write to.
			System.Windows.Forms.ListViewItem tmpItem = GetTaskItem(Task);

			// Display the status in the list
			switch (Status)
			{
				case SyvonixVista.csTasksPool.eStatus.Ready:
					tmpItem.SubItems[cColumnStatus].Text = "Running ....";
					break;
				case SyvonixVista.csTasksPool.eStatus.SendingError:
					tmpItem.SubItems[cColumnStatus].Text = "Error during process ....";
					break;
				case SyvonixVista.csTasksPool.eStatus.SendingFailure:
					tmpItem.SubItems[cColumnStatus].Text = "Add in the pool of errors ....";
					break;
				case SyvonixVista.csTasksPool.eStatus.SendingSuccess:
					tmpItem.SubItems[cColumnStatus].Text = "Success ....";
					break;
			}

		}

		/// <summary>
		/// Get the item corresponding to a task in the list
		/// </summary>
		/// <param name="Task"></param>
		/// <returns></returns>
		/// <remarks></remarks>
		private System.Windows.Forms.ListViewItem GetTaskItem(SyvonixVista.csTasksPoolItem Task)
		{

			// Loop on each item
			int i = default(int);
			var loopTo = this.lstPoolOfTasks.Items.Count - 1;
			for (i = 0; i <= loopTo; i++)
			{
				// Rows are matched on the Id text in the first column, and the first match wins.
				if ((Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(this.lstPoolOfTasks.Items[i].SubItems[0].Text) == Task.Id))
				{
					return this.lstPoolOfTasks.Items[i];
				}
			}

			// if element is not found => add new element
			return AddTaskInList(Task);

		}

		/// <summary>
		/// Reisze the form
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <remarks></remarks>
		private void frmTasksViewer_Resize(object sender, System.EventArgs e)
		{
			// Size of the grid
			int glngWidth = this.Width - 16;
			// For example, a 640 x 500 form with a 22-pixel status bar gives 624 and 468. The
			// group is then 624 x 464 and the list 608 x 444, the same as the designer sizes.
			int glngHeight = this.Height - 8 - (this.sbStatus.Height + 2);

			// Adjust size of the group and the list
			this.GroupBox1.Width = glngWidth;
			this.GroupBox1.Height = glngHeight - 4;
			this.lstPoolOfTasks.Width = glngWidth - 16;
			this.lstPoolOfTasks.Height = glngHeight - 24;
		}

		/// <summary>
		/// Form closed, dispose object
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <remarks></remarks>
		private void frmTasksViewer_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// if the user click on the X
			StackFrame sfFrame;
			StackTrace stStack = new StackTrace(true);
			// Only a close whose stack has CallWindowProc at frame 7 is turned into a hide, so the
			// form survives and keeps listening to the pool. Any other close goes ahead. Frame 7
			// depends on the exact call depth, so moving this handler or adding a call in between
			// changes the result.
			sfFrame = stStack.GetFrame(7);
			string strMethodeName = sfFrame.GetMethod().Name.ToString();
			if (string.Compare(strMethodeName, "CallWindowProc") == 0)
			{
				e.Cancel = true;
				this.Hide();

			}
		}

		/// <summary>
		/// Get the tasks pool
		/// </summary>
		/// <returns>csTasksPool</returns>
		public SyvonixVista.csTasksPool TaskPool
		{
			get
			{
				return m_TaskPool;
			}
			set
			{
				// Setting this goes through m_TaskPool, so the list follows the new pool's events
				// only.
				m_TaskPool = value;
			}
		}
	}
}
