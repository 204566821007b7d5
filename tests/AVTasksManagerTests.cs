/*
 * Runs the WinForms program in an application domain of its own, with its config rewritten to a
 * fresh temp folder and a free port, and drives it from xUnit. Each fact hands the name of an
 * InProgram method to a Program proxy, and the method runs inside that domain. It must call Start
 * before it uses Ui, because the UI helpers go through the main form. Tests observe the program
 * through its list views, the mail pickup folder, the log file, the database (opened with Query),
 * and lines sent to its TCP port. Dispose closes the main window, then deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
	/// <summary>
	/// 007_AVTasksManager: each test starts the program (My.MyApplication.Main) in an application domain of its own, with
	/// the program's .config pointed at a new database, pickup folder, log and free port, and drives its windows there.
	/// </summary>
	[Collection("WinForms")]
	public class AVTasksManagerTests : IDisposable
	{
		/// <summary>
		/// A fresh GUID gives each test instance its own database, mail folder and log, so tests
		/// never see each other's output.
		/// </summary>
		readonly string _dir = Path.Combine(Path.GetTempPath(), "avtasks-" + Guid.NewGuid().ToString("N"));
		readonly AppDomain _domain;
		readonly Program _program;

		public AVTasksManagerTests()
		{
			// The test's own folder holds the program's .config and syvonix.sql. It is also the
			// new domain's ApplicationBase, so the program's assemblies load from there.
			string bin = Path.GetDirectoryName(typeof(AVTasksManagerTests).Assembly.Location);
			Directory.CreateDirectory(_dir);
			File.Copy(Path.Combine(bin, "syvonix.sql"), Path.Combine(_dir, "syvonix.sql"));
			// Port 0 lets the system choose a free loopback port. The port is read and the
			// listener stopped, so the program can bind that port itself.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			XDocument config = XDocument.Load(Path.Combine(bin, "AVTasksManager.exe.config"));
			var values = new Dictionary<string, string>
			{
				{ "ConnectionString", "Data Source=" + Path.Combine(_dir, "syvonix.db") },
				{ "TasksManagerPort", port.ToString() },
				{ "MailPickupDirectory", Path.Combine(_dir, "mails") },
				{ "LogFile", Path.Combine(_dir, "AVTasksManager.log") },
			};
			// Only add elements already present in the config are changed; a key in values that
			// the config lacks is not added.
			foreach (XElement add in config.Root.Element("appSettings").Elements("add"))
				if (values.ContainsKey((string)add.Attribute("key")))
					add.SetAttributeValue("value", values[(string)add.Attribute("key")]);
			// The rewritten config is saved in the temp folder, leaving the one in bin unchanged
			// for other tests.
			string configFile = Path.Combine(_dir, "AVTasksManager.exe.config");
			config.Save(configFile);
			// ConfigurationFile makes the new domain read the rewritten settings instead of those
			// beside the executable.
			_domain = AppDomain.CreateDomain("AVTasksManager-" + port, null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = configFile });
			// Program derives from MarshalByRefObject, so this returns a proxy: every call on
			// _program runs in the new domain.
			_program = (Program)_domain.CreateInstanceAndUnwrap(typeof(Program).Assembly.FullName, typeof(Program).FullName);
			// Setup only records the folder and port; nothing runs until a test calls Start.
			_program.Setup(_dir, port);
		}

		public void Dispose()
		{
			// The domain is not unloaded: Mono aborts its threads on unload and can bring the runner down.
			_program.Stop();
			// An IOException, for example a file still held open, leaves the folder in place
			// rather than failing the test.
			try { Directory.Delete(_dir, true); } catch (IOException) { }
		}

		[Fact]
		public void StartsOnMainAndOpensEachWindow() => _program.Run(nameof(InProgram.StartsOnMainAndOpensEachWindow));

		[Fact]
		public void DueTaskRunsAndItsRowChangesStatus() => _program.Run(nameof(InProgram.DueTaskRunsAndItsRowChangesStatus));

		[Fact]
		public void StartTaskRunsAtOnceAndLogsIt() => _program.Run(nameof(InProgram.StartTaskRunsAtOnceAndLogsIt));

		[Fact]
		public void ReceivedMailingSendsTheTemplateToEachUser() => _program.Run(nameof(InProgram.ReceivedMailingSendsTheTemplateToEachUser));

		[Fact]
		public void GeneratesTheStructureOfOneSurveyThenOfAll() => _program.Run(nameof(InProgram.GeneratesTheStructureOfOneSurveyThenOfAll));

		[Fact]
		public void TasksRunOnlyWhenTheirPeriodAndHourCame() => _program.Run(nameof(InProgram.TasksRunOnlyWhenTheirPeriodAndHourCame));

		[Fact]
		public void FailedTaskIsTriedUntilItsAttemptsAreSpent() => _program.Run(nameof(InProgram.FailedTaskIsTriedUntilItsAttemptsAreSpent));

		[Fact]
		public void MailingToAUserWithoutAddressOrABadStringFails() => _program.Run(nameof(InProgram.MailingToAUserWithoutAddressOrABadStringFails));

		/// <summary>The program in its own domain: started on a thread of its own, driven through Invoke.</summary>
		public class Program : MarshalByRefObject
		{
			/// <summary>
			/// Dir and Port come from Setup, Main from Start; _error holds whatever the program's
			/// thread threw.
			/// </summary>
			public string Dir;
			public int Port;
			public Form Main;
			Thread _thread;
			Exception _error;

			public void Setup(string dir, int port)
			{
				Dir = dir;
				Port = port;
			}

			/// <summary>Starts the program as its Main does, and waits for its main window.</summary>
			public void Start()
			{
				// Main is a non-public static method, found by reflection and invoked with an
				// empty argument array.
				MethodInfo main = Assembly.Load("AVTasksManager").GetType("AVTasksManager.My.MyApplication").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
				_thread = new Thread(() =>
				{
					// Any exception, wrapped or not, is kept for Start to report instead of ending
					// the thread silently.
					try { main.Invoke(null, new object[] { new string[0] }); }
					catch (Exception e) { _error = e; }
				});
				// Windows Forms needs a single-threaded apartment for its message loop.
				_thread.SetApartmentState(ApartmentState.STA);
				_thread.Start();
				// The main window counts as started once it has a handle and at least one MDI
				// child; Invoke needs the handle. Waits up to 30 seconds.
				WaitFor(() => _error != null || Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "frmMain" && f.IsHandleCreated && f.MdiChildren.Length > 0), "the main window");
				if (_error != null)
					throw new Exception(_error.ToString());
				Main = Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == "frmMain");
			}

			public void Stop()
			{
				// Does nothing if Start never ran. Close is posted without blocking, and the join
				// gives the message loop 10 seconds to end.
				if (Main != null && _thread.IsAlive)
				{
					Main.BeginInvoke(new Action(Main.Close));
					_thread.Join(10000);
				}
			}

			/// <summary>Runs a test of InProgram here; a failure comes back as text.</summary>
			public void Run(string test)
			{
				// A name with no public method makes GetMethod return null; the resulting
				// NullReferenceException is not caught. Assertion failures come back as a plain
				// Exception carrying the inner exception's full text and stack.
				try { typeof(InProgram).GetMethod(test).Invoke(null, new object[] { this }); }
				catch (TargetInvocationException e) { throw new Exception(e.InnerException.ToString()); }
			}

			/// <summary>
			/// Invoke runs f on the program's UI thread and blocks until it returns; its object
			/// result is cast back to T.
			/// </summary>
			public T Ui<T>(Func<T> f) => (T)Main.Invoke(f);

			public void Ui(Action f) => Main.Invoke(f);

			public static void WaitFor(Func<bool> done, string what, int seconds = 30)
			{
				// done is tried before the clock, every 50 ms, so a condition that turns true at
				// the deadline still passes.
				for (DateTime end = DateTime.Now.AddSeconds(seconds); !done(); Thread.Sleep(50))
					if (DateTime.Now > end)
						throw new TimeoutException("Waited for " + what);
			}

			public bool WaitUi(Func<bool> done, int seconds = 30)
			{
				// Each poll runs done on the UI thread. Timing out yields false, so callers can
				// assert with a message of their own.
				try { WaitFor(() => Ui(done), "the windows", seconds); return true; }
				catch (TimeoutException) { return false; }
			}

			/// <summary>
			/// Null when no MDI child of that type is open.
			/// </summary>
			public Form Child(string name) => Ui(() => Main.MdiChildren.FirstOrDefault(f => f.GetType().Name == name));

			/// <summary>
			/// Searches child controls at every depth; no match throws IndexOutOfRangeException.
			/// </summary>
			public static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

			/// <summary>
			/// No pickup folder yet means no mails.
			/// </summary>
			public string[] Mails() => Directory.Exists(Path.Combine(Dir, "mails")) ? Directory.GetFiles(Path.Combine(Dir, "mails")).Select(File.ReadAllText).ToArray() : new string[0];

			public string Log() => File.Exists(Path.Combine(Dir, "AVTasksManager.log")) ? File.ReadAllText(Path.Combine(Dir, "AVTasksManager.log")) : "";

			/// <summary>
			/// Opens the same database file the rewritten connection string names; callers dispose
			/// it.
			/// </summary>
			public SyvonixDAL.Query Query() => SyvonixDAL.QueryFactory.GetQuery("Data Source=" + Path.Combine(Dir, "syvonix.db"));

			/// <summary>The status cell of the task's row in the tasks viewer.</summary>
			public string TaskStatus(int taskId) => Ui(() =>
			{
				ListView list = Find<ListView>(Child("frmTasksViewer"), "lstPoolOfTasks");
				// Column 0 holds the task id; the row is null when the task is not listed.
				ListViewItem row = list.Items.Cast<ListViewItem>().FirstOrDefault(i => i.SubItems[0].Text == taskId.ToString());
				// Column 5 is the status; null means no such row, while "" means a listed task
				// with no status.
				return row == null ? null : row.SubItems[5].Text ?? "";
			});

			/// <summary>The rows of the mail sender: user name, address, mail, status.</summary>
			public string[][] MailRows() => Ui(() => Find<ListView>(((AVTasksManager.frmMain)Main).MailSender, "lstEmailing")
				.Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(4).Select(s => s.Text).ToArray()).ToArray());

			public void Send(string line)
			{
				// One connection per line; disposing the writer flushes the line and closes the
				// connection.
				using (var client = new TcpClient("127.0.0.1", Port))
				using (var writer = new StreamWriter(client.GetStream()))
					writer.WriteLine(line);
			}
		}

		/// <summary>The tests, run in the program's domain.</summary>
		public static class InProgram
		{
			public static void StartsOnMainAndOpensEachWindow(Program p)
			{
				p.Start();
				Assert.Equal("frmMain", p.Main.GetType().Name);
				Assert.True(p.Ui(() => p.Main.IsMdiContainer));
				Assert.Equal("frmTasksViewer", p.Ui(() => p.Main.ActiveMdiChild.GetType().Name));
				MenuItem[] menu = p.Ui(() => p.Main.Menu.MenuItems.Cast<MenuItem>().ToArray());
				string[] windows = { "frmTasksViewer", "frmMailSender", "frmSurveyManagement" };
				for (int i = 0; i < windows.Length; i++)
				{
					// The lambdas capture i, but Ui and WaitUi run them synchronously within the
					// same iteration, so they see its current value.
					p.Ui(() => menu[i].PerformClick());
					Assert.True(p.WaitUi(() => p.Main.ActiveMdiChild?.GetType().Name == windows[i] && p.Main.ActiveMdiChild.Visible), windows[i]);
				}
				Assert.Equal("MailSender|Survey management|Tasks Viewer", p.Ui(() => string.Join("|", p.Main.MdiChildren.Select(f => f.Text).OrderBy(t => t))));
				// The about box is modal: it is read and closed from the message loop that it runs.
				string about = null;
				p.Ui(() =>
				{
					// Posted before the click: the about box's modal loop dispatches it while the
					// box is open, which is why Visible reads True.
					p.Main.BeginInvoke(new Action(() =>
					{
						Form box = Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == "frmAbout");
						about = box.Visible + " " + Program.Find<Label>(box, "Label3").Text;
						box.Close();
					}));
					menu[3].PerformClick();
				});
				// The label must show four numeric version parts.
				Assert.Matches(@"^True Version \d+\.\d+\.\d+\.\d+$", about);
			}

			public static void DueTaskRunsAndItsRowChangesStatus(Program p)
			{
				p.Start();
				// Task 1 (daily, 00:00) last ran in 2000: it runs at start, to users 1 and 2.
				Assert.True(p.WaitUi(() => p.TaskStatus(1) == "Success ...."), p.TaskStatus(1));
				string[] mails = p.Mails();
				Assert.Equal(2, mails.Length);
				Assert.Contains(mails, m => m.Contains("To: admin@localhost") && m.Contains("Subject: Your daily report"));
				Assert.Contains(mails, m => m.Contains("To: john.smith@localhost"));
				// Columns 1 to 4 of the first row: caption, task type, period text and hour.
				Assert.Equal("Daily report|Mailing|Every day|00:00", p.Ui(() => string.Join("|", Program.Find<ListView>(p.Child("frmTasksViewer"), "lstPoolOfTasks").Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Take(4).Select(s => s.Text))));
				using (var q = p.Query())
					Assert.Equal(DateTime.Today, Convert.ToDateTime(q.GetSchemaTable("SELECT LastExecution FROM AV_Tasks WHERE TaskId=1").Rows[0][0]).Date);
			}

			public static void StartTaskRunsAtOnceAndLogsIt(Program p)
			{
				p.Start();
				Assert.True(p.WaitUi(() => p.TaskStatus(1) == "Success ...."));
				// Task 2 (weekly) ran today: it waits, until it is started by hand.
				Assert.Equal("", p.TaskStatus(2));
				Assert.Equal("Every Monday of Week", p.Ui(() => Program.Find<ListView>(p.Child("frmTasksViewer"), "lstPoolOfTasks").Items[1].SubItems[3].Text));
				var viewer = (AVTasksManager.frmTasksViewer)p.Child("frmTasksViewer");
				// StartTask runs synchronously on the UI thread, so the status is checked at once
				// without waiting.
				p.Ui(() => viewer.StartTask(2));
				Assert.Equal("Success ....", p.TaskStatus(2));
				Assert.Contains("Execute the task '2' manually", p.Log());
				string[] mails = p.Mails();
				// Four mails: two from task 1 at start, two from task 2.
				Assert.Equal(4, mails.Length);
				Assert.Single(mails, m => m.Contains("To: mary.jones@localhost") && m.Contains("Subject: Surveys in progress"));
			}

			public static void ReceivedMailingSendsTheTemplateToEachUser(Program p)
			{
				p.Start();
				Assert.True(p.WaitUi(() => p.TaskStatus(1) == "Success ...."));
				// Template id before '#', user ids after it, separated by ';'.
				p.Send("3#2;3");
				Assert.True(p.WaitUi(() => p.MailRows().Length == 2 && p.MailRows().All(r => r[3] == "Success.")), string.Join(" / ", p.MailRows().Select(r => string.Join(",", r))));
				Assert.Equal(new[] { "John Smith,john.smith@localhost,Newsletter,Success.", "Mary Jones,mary.jones@localhost,Newsletter,Success." }, p.MailRows().Select(r => string.Join(",", r)));
				Assert.Equal(2, p.Mails().Count(m => m.Contains("Subject: The newsletter")));
			}

			public static void GeneratesTheStructureOfOneSurveyThenOfAll(Program p)
			{
				p.Start();
				MenuItem[] menu = p.Ui(() => p.Main.Menu.MenuItems.Cast<MenuItem>().ToArray());
				p.Ui(() => menu[2].PerformClick());
				Form form = p.Child("frmSurveyManagement");
				ListView list = p.Ui(() => Program.Find<ListView>(form, "lstSurveyManagement"));
				ComboBox surveys = p.Ui(() => Program.Find<ComboBox>(form, "cmbSurveys"));
				// Seven entries: index 0 generates all six surveys, index 1 survey 1 alone, as the
				// asserts below show.
				Assert.Equal(7, p.Ui(() => surveys.Items.Count));
				// The last status each survey's row showed (rows leave the list when done).
				var status = new Dictionary<string, string>();
				var started = new List<string>();
				// Every repaint records each visible row; the first sighting goes to started, so
				// rows removed on completion keep their last status.
				p.Ui(() => list.Invalidated += (s, e) =>
				{
					foreach (ListViewItem i in list.Items)
					{
						if (!status.ContainsKey(i.Text))
							started.Add(i.Text);
						status[i.Text] = i.SubItems[2].Text + "|" + i.SubItems[3].Text;
					}
				});
				// n surveys seen, each last showing Completed, and the list emptied.
				Func<int, bool> done = n => p.Ui(() => status.Count == n && status.Values.All(v => v.EndsWith("|Completed")) && list.Items.Count == 0);

				p.Ui(() => { surveys.SelectedIndex = 1; Program.Find<Button>(form, "cmdGenerateStructure").PerformClick(); });
				Assert.True(p.WaitUi(() => done(1)), string.Join(" / ", status));
				Assert.Equal("The generation was sucessfully done.|Completed", status["1"]);
				using (var q = p.Query())
					Assert.Equal("101:0:0,102:101:1,103:101:1,104:0:0", string.Join(",", q.GetSchemaTable("SELECT QuestionId, ParentId, Depth FROM AV_Survey_Structure WHERE SurveyId=1 ORDER BY Position").Rows.Cast<System.Data.DataRow>().Select(r => r[0] + ":" + r[1] + ":" + r[2])));

				// Cleared, so the second run's counts and starts are measured alone.
				status.Clear();
				started.Clear();
				// Five start at once, the sixth when one is done.
				Assert.Equal(5, p.Ui(() => { surveys.SelectedIndex = 0; Program.Find<Button>(form, "cmdGenerateStructure").PerformClick(); return list.Items.Count; }));
				Assert.True(p.WaitUi(() => done(6)), string.Join(" / ", status));
				Assert.All(status.Values, v => Assert.Equal("The generation was sucessfully done.|Completed", v));
				// Sorted, because the order in which surveys start is not fixed.
				Assert.Equal(new[] { "1", "2", "3", "4", "5", "6" }, started.OrderBy(s => s));
				using (var q = p.Query())
				{
					Assert.Equal(15L, q.GetSchemaTable("SELECT COUNT(*) FROM AV_Survey_Structure").Rows[0][0]);
					// Position order puts 502 before 501, so rows are not ordered by question id.
					Assert.Equal("502,501", string.Join(",", q.GetSchemaTable("SELECT QuestionId FROM AV_Survey_Structure WHERE SurveyId=5 ORDER BY Position").Rows.Cast<System.Data.DataRow>().Select(r => r[0])));
				}
			}

			public static void TasksRunOnlyWhenTheirPeriodAndHourCame(Program p)
			{
				DateTime now = DateTime.Now;
				using (var q = p.Query())
				{
					q.Execute("DELETE FROM AV_Tasks");
					// The ? values, in order: TaskId, Caption, EveryType, EveryValue,
					// HourOfExecution, LastExecution. Every task mails user 1 with template 1 and
					// has one attempt.
					string insert = "INSERT INTO AV_Tasks (TaskId, Caption, TaskType, EveryType, EveryValue, HourOfExecution, NumberOfAttempts, MailTemplateId, Users, LastExecution) VALUES (?, ?, 1, ?, ?, ?, 1, 1, '1', ?)";
					// due: this week day at 00:00, last run a week ago
					q.Execute(insert, 10, "week due", 2, (int)now.DayOfWeek, 0.0, now.AddDays(-7));
					// not due: tomorrow's week day, last run yesterday
					q.Execute(insert, 11, "week waits", 2, ((int)now.DayOfWeek + 1) % 7, 0.0, now.AddDays(-1));
					// due: this day of the month at 00:00, last run yesterday
					q.Execute(insert, 12, "month due", 1, now.Day, 0.0, now.AddDays(-1));
					// due: every 10 minutes, last run an hour ago; not due: every 24 hours from 00:00, last run after 00:00
					q.Execute(insert, 13, "hour due", 4, 10, 0.0, now.AddHours(-1));
					// Last run one second after midnight, or now when less than a second of the
					// day has passed, so the time never lies in the future.
					q.Execute(insert, 14, "hour waits", 4, 1440, 0.0, now.Date.AddSeconds(1) > now ? now : now.Date.AddSeconds(1));
					// never: only by hand
					q.Execute(insert, 15, "never", 0, 0, 0.0, null);
					// Insert failures are recorded in LastException instead of thrown, so they are
					// checked here.
					Assert.Null(q.LastException);
				}
				// The rows are written before Start, so the program's first load of the pool sees
				// them.
				p.Start();
				Assert.True(p.WaitUi(() => p.TaskStatus(10) == "Success ...." && p.TaskStatus(12) == "Success ...." && p.TaskStatus(13) == "Success ...."));
				// Gives wrongly scheduled tasks time to run before the three are checked as still
				// empty.
				Thread.Sleep(500);
				Assert.Equal(new[] { "", "", "" }, new[] { p.TaskStatus(11), p.TaskStatus(14), p.TaskStatus(15) });
				// One mail for each due task, all to user 1.
				Assert.Equal(3, p.Mails().Length);
				// Index 3 is task 13; its 10 minutes show as 00:10.
				Assert.Equal("Every 00:10", p.Ui(() => Program.Find<ListView>(p.Child("frmTasksViewer"), "lstPoolOfTasks").Items[3].SubItems[3].Text));
			}

			public static void FailedTaskIsTriedUntilItsAttemptsAreSpent(Program p)
			{
				p.Start();
				var viewer = (AVTasksManager.frmTasksViewer)p.Child("frmTasksViewer");
				Action startTask4 = () => p.Ui(() => viewer.StartTask(4));
				// Task 4 mails users 1 and 4; user 4 has no address. Two attempts are allowed.
				startTask4();
				Assert.Equal("Error during process ....", p.TaskStatus(4));
				// Index 3 is task 4's place in the pool.
				Assert.Equal(1, p.Ui(() => viewer.TaskPool.get_Tasks(3).ActualNumberOfAttempts));
				// A refresh shows the attempts that the database keeps.
				p.Ui(() => viewer.TaskPool.RefreshPool());
				Assert.Equal("1 attempts.", p.TaskStatus(4));
				startTask4();
				// The second failure spends both attempts; the count kept in the database is then
				// reset to 0.
				Assert.Equal("Add in the pool of errors ....", p.TaskStatus(4));
				Assert.Contains("The task 'Report to Paul' failed 2 times.", p.Log());
				using (var q = p.Query())
					Assert.Equal(0, Convert.ToInt32(q.GetSchemaTable("SELECT ActualNumberOfAttempts FROM AV_Tasks WHERE TaskId=4").Rows[0][0]));
			}

			public static void MailingToAUserWithoutAddressOrABadStringFails(Program p)
			{
				p.Start();
				Assert.True(p.WaitUi(() => p.TaskStatus(1) == "Success ...."));
				int before = p.Mails().Length;
				p.Send("2#4;1");
				Assert.True(p.WaitUi(() => p.MailRows().Length == 2 && p.MailRows().All(r => r[3].EndsWith("."))));
				// Rows follow the order of the ids sent; the user without an address shows an
				// empty address and Failed.
				Assert.Equal(new[] { "Paul Brown,,Survey reminder,Failed.", "Administrator,admin@localhost,Survey reminder,Success." }, p.MailRows().Select(r => string.Join(",", r)));
				// Only the user with an address gets a mail.
				Assert.Equal(before + 1, p.Mails().Length);
				// A string without '#' is logged, and the program goes on receiving.
				p.Send("nothing");
				p.Send("1#3");
				// One row means the list now holds only the latest mailing.
				Assert.True(p.WaitUi(() => p.MailRows().Length == 1 && p.MailRows()[0][3] == "Success."));
				Assert.Contains("The string 'nothing' cannot be handled", p.Log());
			}
		}
	}
}
