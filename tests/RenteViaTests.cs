/*
 * Tests the configuration program by starting it through its entry point with substituted
 * command-line arguments. It drives its PathBuilder and ConnectionStringBuilder controls through
 * their buttons and ValidateEntry, and reads saved settings back through a fresh start in a
 * separate application domain. WithDialogs answers the dialogs a test opens and returns the
 * message-box texts, so tests can assert on them. Each test gets its own temporary folder, and the
 * application .config is restored afterwards because Save writes to that shared file. The
 * DirectoryPermission tests inspect the resulting DACL entries for one account at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DirectorySecurity;
using Microsoft.Win32.Security;
using RenteVia;
using RenteVia.Util;
using SyvonixCommon;
using SyvonixDAL;
using Xunit;
using AppContext = SyvonixCommon.AppContext;

namespace Tests
{
	/// <summary>002_RenteVia: the configuration program, its controls and DirectoryPermission.</summary>
	[Collection("WinForms")]
	public class RenteViaTests : IDisposable
	{
		/// <summary>
		/// Unique per test instance through the Guid, so tests never share folders; Dispose removes
		/// it recursively.
		/// </summary>
		readonly string _dir = Path.Combine(Path.GetTempPath(), "renteVia-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// The .config of this application domain; the program under test runs in this same domain,
		/// so it reads this file and its Save writes to it.
		/// </summary>
		readonly string _config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
		/// <summary>
		/// Null when no .config existed before the test, so Dispose deletes the file instead of
		/// writing text back.
		/// </summary>
		readonly string _savedConfig;

		public RenteViaTests()
		{
			Directory.CreateDirectory(_dir);
			_savedConfig = File.Exists(_config) ? File.ReadAllText(_config) : null;
		}

		public void Dispose()
		{
			// The .config is restored first and the AppSettings singleton is reloaded after it, so
			// later tests read the restored values rather than ones cached during this test.
			if (_savedConfig == null)
				File.Delete(_config);
			else
				File.WriteAllText(_config, _savedConfig);
			AppSettings.GetInstance().Reload();
			Directory.Delete(_dir, true);
		}

		string NewDir(string name)
		{
			// Returns the full path without a trailing separator; tests add "\\" where they
			// compare it with a PathBuilder value.
			return Directory.CreateDirectory(Path.Combine(_dir, name)).FullName;
		}

		// Runs body on this thread while a WinForms timer answers the forms that open meanwhile: message
		// boxes are closed and their texts returned; any other form is handed to answer.
		static List<string> WithDialogs(Action body, Action<Form> answer = null)
		{
			var shown = new List<string>();
			// Forms already open before body starts count as handled, so only forms opened during
			// body are answered.
			var done = new HashSet<Form>(Application.OpenForms.Cast<Form>());
			// A WinForms timer ticks on this thread only while it pumps messages, which happens
			// inside the modal loops body opens.
			var timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				// done.Add is false for a form seen before, so each form is handled once even if
				// it is still open at the next tick; ToList copies because closing forms changes
				// OpenForms.
				foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && done.Add(f)).ToList())
				{
					// Message boxes are recognised by a private msgbox_text field read through
					// reflection; a form without that field goes to answer.
					FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					if (text != null)
					{
						shown.Add((string)text.GetValue(form));
						form.Close();
					}
					else
						answer(form);
				}
			};
			timer.Start();
			// The timer is disposed even if body throws, so it cannot answer forms of a later
			// test.
			try { body(); }
			finally { timer.Dispose(); }
			return shown;
		}

		static T Find<T>(Control parent, string name) where T : Control
		{
			// Searches all nested controls; Single throws when the name matches none or several.
			return (T)parent.Controls.Find(name, true).Single();
		}

		/// <summary>
		/// Runtime function that replaces what Environment.GetCommandLineArgs returns, so the
		/// program reads these arguments in this process.
		/// </summary>
		[DllImport("__Internal")]
		static extern int mono_runtime_set_main_args(int argc, string[] argv);

		// Starts the program (Program.Main) as if run with these arguments, and returns the four paths
		// its window shows.
		static string[] Start(params string[] args)
		{
			// The first element is the executable path, so argv puts the program assembly's
			// location first and the real arguments after it.
			string[] saved = Environment.GetCommandLineArgs();
			Assembly program = typeof(SyvonixVistaConfig).Assembly;
			string[] argv = new[] { program.Location }.Concat(args).ToArray();
			mono_runtime_set_main_args(argv.Length, argv);
			string[] paths = null;
			try
			{
				// The first form that is not a message box is taken as the main window; its four
				// paths are read in the order control, base, qes, SyvonixVista, and then it is
				// closed.
				WithDialogs(() => program.EntryPoint.Invoke(null, null), form =>
				{
					paths = new[] { "pbCtrlPath", "pbBasePath", "pbQesPath", "pbSyvonixVistaPath" }
						.Select(name => Find<PathBuilder>(form, name).Path).ToArray();
					form.Close();
				});
			}
			finally { mono_runtime_set_main_args(saved.Length, saved); }
			// Stays null when no main window appeared.
			return paths;
		}

		static string[] SavedPaths()
		{
			AppSettings settings = AppSettings.GetInstance();
			// One value per ePathKey in enum declaration order; a missing setting becomes "" so it
			// compares with an empty PathBuilder.
			return Enum.GetValues(typeof(AppSettings.ePathKey)).Cast<AppSettings.ePathKey>().Select(key => settings[key] ?? "").ToArray();
		}

		[Fact]
		public void StartShowsTheCommandLinePaths()
		{
			// web ends in "\\" and ctrl does not, which shows that a missing trailing separator is
			// added (ctrl becomes ctrl + "\\") while one already present is kept.
			string ctrl = NewDir("ctrl"), web = NewDir("web") + "\\";
			string[] shown = Start("ctrl|" + ctrl + ";web|" + web);
			Assert.Equal(ctrl + "\\", shown[0]);
			Assert.Equal(web, shown[3]);
			// Keys not given on the command line (base and qes) show the saved values.
			Assert.Equal(SavedPaths().Skip(1).Take(2), shown.Skip(1).Take(2));

			// A start without arguments shows only the saved settings, so the first start did not
			// write its arguments.
			Assert.Equal(SavedPaths(), Start());
		}

		[Fact]
		public void CommandLineEntriesSkipMalformedIgnoreKeyCaseAndKeepTheLastValue()
		{
			// Trace: "CTRL|/c" matches ctrl regardless of case and gains "\\"; "base|/b|x" has
			// three parts and "qes" has one, so both are skipped and show saved values; "Web|/w1"
			// is replaced by the later "web|/w2\\".
			string[] shown = Start("CTRL|/c;base|/b|x;qes;Web|/w1;web|/w2\\");
			Assert.Equal(new[] { "/c\\", SavedPaths()[1], SavedPaths()[2], "/w2\\" }, shown);
		}

		[Fact]
		public void PathBuilderValidatesTheFolder()
		{
			var builder = new PathBuilder { NameOfPath = "Base" };
			bool valid = true;
			// For an empty path the message names the builder by its NameOfPath, and the method
			// returns false.
			Assert.Equal(new[] { "The path Base is empty" }, WithDialogs(() => valid = builder.ValidateEntry()));
			Assert.False(valid);

			// The folder does not exist; the message quotes builder.Path as it reads back after
			// the setter.
			builder.Path = Path.Combine(_dir, "missing");
			Assert.Equal(new[] { "The path '" + builder.Path + "' is not valid" }, WithDialogs(() => valid = builder.ValidateEntry()));
			Assert.False(valid);

			builder.Path = NewDir("base");
			// For an existing folder the setter appends the trailing separator.
			Assert.EndsWith("\\", builder.Path);
			Assert.Empty(WithDialogs(() => valid = builder.ValidateEntry()));
			Assert.True(valid);
		}

		static void Click(Control parent, string button)
		{
			Find<Button>(parent, button).PerformClick();
		}

		[Fact]
		public void ConnectionStringBuilderTestsTheDatabase()
		{
			string file = Path.Combine(_dir, "good.db");
			// An empty file is enough for the test button to report Success.
			File.WriteAllBytes(file, new byte[0]);
			var builder = new ConnectionStringBuilder { DatabaseName = "Syvonix", ConnectionString = "Data Source=" + file };
			Assert.Equal(new[] { "Success" }, WithDialogs(() => Click(builder, "btnTestString")));

			builder.ConnectionString = "Data Source=" + Path.Combine(_dir, "missing.db");
			bool valid = true;
			Assert.Equal(new[] { "The database file does not exist." }, WithDialogs(() => valid = builder.ValidateEntry()));
			Assert.False(valid);

			builder.ConnectionString = "";
			// An empty string is reported with DatabaseName in the text instead of a file check.
			Assert.Equal(new[] { "The connection string for the Syvonix database is empty" }, WithDialogs(() => valid = builder.ValidateEntry()));
			Assert.False(valid);
		}

		[Fact]
		public void ConnectionStringBuilderWizardOkSetsTheStringCancelLeavesIt()
		{
			string file = Path.Combine(_dir, "wizard.db");
			// The wizard's title is DatabaseName plus " database", and its txtFile shows the Data
			// Source value of the current string.
			var builder = new ConnectionStringBuilder { DatabaseName = "Syvonix", ConnectionString = "Data Source=/old.db" };
			string title = null, shownFile = null;
			WithDialogs(() => Click(builder, "btnWizard"), form =>
			{
				title = form.Text;
				shownFile = Find<TextBox>(form, "txtFile").Text;
				Find<TextBox>(form, "txtFile").Text = file;
				// The file is typed in before Cancel to show that Cancel discards it.
				Click(form, "btnCancel");
			});
			Assert.Equal("Syvonix database", title);
			Assert.Equal("/old.db", shownFile);
			Assert.Equal("Data Source=/old.db", builder.ConnectionString);

			WithDialogs(() => Click(builder, "btnWizard"), form =>
			{
				Find<TextBox>(form, "txtFile").Text = file;
				// OK replaces the whole string with "Data Source=" + file.
				Click(form, "btnOK");
			});
			Assert.Equal("Data Source=" + file, builder.ConnectionString);
		}

		[Fact]
		public void SaveWritesTheSettingsThatTheNextStartShows()
		{
			string db = Path.Combine(_dir, "syvonix.db");
			File.WriteAllBytes(db, new byte[0]);
			// Each path already ends in "\\", as the builders show them, so the paths compare
			// equal after the round trip.
			string[] paths = { NewDir("c") + "\\", NewDir("b") + "\\", NewDir("q") + "\\", NewDir("w") + "\\" };
			var form = new SyvonixVistaConfig { CtrlPath = paths[0], BasePath = paths[1], QesPath = paths[2], SyvonixVistaPath = paths[3] };
			form.InitFormWithCommandLine();
			Find<ConnectionStringBuilder>(form, "csbDatabase").ConnectionString = "Data Source=" + db;
			form.Show();
			// No message box means every entry passed validation.
			Assert.Empty(WithDialogs(() => Click(form, "btnSave")));
			form.Close();

			// Expected order is the four paths followed by the connection string, the order in
			// which ShowSettings collects them.
			Assert.Equal(paths.Concat(new[] { "Data Source=" + db }), NewStart());
		}

		// A new start of the program (without arguments) in a new application domain, which reads the
		// .config anew as a new process does; returns what its window shows.
		static string[] NewStart()
		{
			// Shares this domain's setup, so the new domain reads the same .config file while its
			// settings start uncached.
			AppDomain domain = AppDomain.CreateDomain("RenteVia", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				// The static callback runs inside the new domain; its result comes back through
				// domain data as a string array.
				domain.DoCallBack(ShowSettings);
				return (string[])domain.GetData("shown");
			}
			finally { AppDomain.Unload(domain); }
		}

		static void ShowSettings()
		{
			AppContext.LoadDefaultContext("RenteVia", false);
			// The form is constructed but never shown; only the values its controls hold are read.
			var form = new SyvonixVistaConfig();
			AppDomain.CurrentDomain.SetData("shown", new[] { "pbCtrlPath", "pbBasePath", "pbQesPath", "pbSyvonixVistaPath" }
				.Select(name => Find<PathBuilder>(form, name).Path)
				.Concat(new[] { Find<ConnectionStringBuilder>(form, "csbDatabase").ConnectionString }).ToArray());
		}

		[Fact]
		public void SaveWritesNothingWhenAnEntryFails()
		{
			// Snapshot, null if the file is absent, to show that the file is left unchanged.
			string before = File.Exists(_config) ? File.ReadAllText(_config) : null;
			var form = new SyvonixVistaConfig { CtrlPath = NewDir("c"), BasePath = NewDir("b"), QesPath = Path.Combine(_dir, "missing"), SyvonixVistaPath = NewDir("w") };
			form.InitFormWithCommandLine();
			// The database file is also missing, yet only one message is expected: validation
			// stops at the first entry that fails.
			Find<ConnectionStringBuilder>(form, "csbDatabase").ConnectionString = "Data Source=" + Path.Combine(_dir, "missing.db");
			form.Show();
			// The qes path is quoted with the trailing separator its builder added.
			Assert.Equal(new[] { "The path '" + Path.Combine(_dir, "missing") + "\\' is not valid" }, WithDialogs(() => Click(form, "btnSave")));
			form.Close();
			Assert.Equal(before, File.Exists(_config) ? File.ReadAllText(_config) : null);
		}

		static Ace[] Aces(string path, string user)
		{
			// Reads only the DACL and keeps the entries whose SID equals the one looked up for
			// user.
			return SecurityDescriptor.GetFileSecurity(path, SECURITY_INFORMATION.DACL_SECURITY_INFORMATION).Dacl
				.Where(ace => ace.Sid.Equals(new Sid(user))).ToArray();
		}

		[Fact]
		public void SetPermissionGrantsOneEntryOnTheWholeTree()
		{
			string top = NewDir("tree"), sub = NewDir("tree/sub"), file = Path.Combine(top, "a.txt"), subFile = Path.Combine(sub, "b.txt");
			File.WriteAllText(file, "a");
			File.WriteAllText(subFile, "b");
			// Flags that pass an entry down to subfolders and files.
			var inherit = AceFlags.CONTAINER_INHERIT_ACE | AceFlags.OBJECT_INHERIT_ACE;

			// READ becomes one allowed entry with read and execute rights on the folder.
			DirectoryPermission.SetPermission(top, "alice", DirectoryPermission.Permission.READ);
			Ace ace = Assert.IsType<AceAccessAllowed>(Assert.Single(Aces(top, "alice")));
			Assert.Equal(AccessType.GENERIC_READ | AccessType.GENERIC_EXECUTE, ace.AccessType);
			Assert.Equal(inherit, ace.Flags);
			foreach (string child in new[] { sub, file, subFile })
			{
				ace = Assert.IsType<AceAccessAllowed>(Assert.Single(Aces(child, "alice")));
				Assert.Equal(AccessType.GENERIC_READ | AccessType.GENERIC_EXECUTE, ace.AccessType);
				// Children carry an inherited copy marked INHERITED_ACE rather than entries of
				// their own.
				Assert.Equal(inherit | AceFlags.INHERITED_ACE, ace.Flags);
			}

			// A second call replaces the user's entry instead of adding one; MODIFIED adds delete
			// and write rights.
			DirectoryPermission.SetPermission(top, "alice", DirectoryPermission.Permission.MODIFIED);
			foreach (string path in new[] { top, sub, file, subFile })
				Assert.Equal(AccessType.DELETE | AccessType.GENERIC_READ | AccessType.GENERIC_WRITE | AccessType.GENERIC_EXECUTE,
					Assert.Single(Aces(path, "alice")).AccessType);
		}

		[Fact]
		public void SetPermissionKeepsOtherUsersAndRefusesAMissingPath()
		{
			string top = NewDir("shared");
			File.WriteAllText(Path.Combine(top, "a.txt"), "a");
			// An entry granted earlier to another user stays after the second call, with TOTAL
			// shown as GENERIC_ALL, and it also appears on the file inside.
			DirectoryPermission.SetPermission(top, "bob", DirectoryPermission.Permission.TOTAL);
			DirectoryPermission.SetPermission(top, "alice", DirectoryPermission.Permission.READ);
			Assert.Equal(AccessType.GENERIC_ALL, Assert.Single(Aces(top, "bob")).AccessType);
			Assert.Equal(AccessType.GENERIC_ALL, Assert.Single(Aces(Path.Combine(top, "a.txt"), "bob")).AccessType);

			// A folder that does not exist makes the call throw IOException.
			Assert.Throws<IOException>(() => DirectoryPermission.SetPermission(Path.Combine(_dir, "missing"), "alice", DirectoryPermission.Permission.READ));
		}
	}
}
