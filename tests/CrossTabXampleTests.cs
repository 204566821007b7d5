/*
 * Runs Form1 of 004_CrossTabXample in-process on an STA thread per test. Each test shows a form
 * and calls its private click handlers by reflection, as a user's click would. It then reads back
 * the combos, the result text box, and the Result0.xml written beside the program. While a handler
 * runs, a WinForms timer closes every message box and records its text, so a box never blocks the
 * test and its wording can be asserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using CrossTabXample;
using Xunit;

namespace Tests
{
	/// <summary>004_CrossTabXample: Form1's Load and Calculate handlers on the shipped EXEN survey.</summary>
	[Collection("WinForms")]
	public class CrossTabXampleTests
	{
		/// <summary>
		/// The expected items of both combos: the placeholder at index 0, then the four closed
		/// questions.
		/// </summary>
		static readonly string[] Closed = { "----- SELECT A QUESTION  -----", "Gender", "Age", "Media used last week", "Satisfaction" };
		/// <summary>
		/// Deleted before and after each calculation, so an assertion only ever reads the file that
		/// run wrote.
		/// </summary>
		static readonly string Result0 = Path.Combine(Application.StartupPath, "Result0.xml");

		// Runs the body on an STA thread, as the program's UI thread.
		static void OnSta(Action body)
		{
			// An exception on the STA thread is kept and rethrown on the test thread with its
			// original stack, so failed assertions inside body fail the test.
			Exception error = null;
			var thread = new Thread(() => { try { body(); } catch (Exception e) { error = e; } });
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			if (error != null)
				ExceptionDispatchInfo.Capture(error).Throw();
		}

		/// <summary>
		/// Find searches nested controls too; Single throws when no control or more than one has
		/// the name.
		/// </summary>
		static T Ctl<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

		// Calls one of Form1's click handlers; closes each message box it shows and returns their texts.
		static List<string> Click(Form form, string handler)
		{
			var messages = new List<string>();
			// A message box runs its own modal loop, which lets this timer tick every 50 ms while
			// the handler is blocked in it.
			using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
			{
				timer.Tick += (s, e) =>
				{
					foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
					{
						// The box's text is read from a private field by reflection before the box
						// is closed.
						messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
						box.Close();
					}
				};
				timer.Start();
				// Passes the form as sender. The TargetInvocationException is unwrapped so the
				// handler's own exception reaches the test.
				try { typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty }); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
			return messages;
		}

		// The form shown, with the shipped survey loaded.
		static Form1 Loaded()
		{
			var form = new Form1();
			// The form is shown so that Focus and DoEvents act on real, visible controls.
			form.Show();
			// Loading the shipped survey must show no message box.
			Assert.Empty(Click(form, "btnInitSurvey_Click"));
			return form;
		}

		/// <summary>
		/// Index 0 is the placeholder, so 0 leaves that axis without a question. For example, (1,
		/// 2) puts Gender in rows and Age in columns.
		/// </summary>
		static string[] Calculate(Form1 form, int row, int column)
		{
			// As a user does: picks in each combo, then clicks the button.
			foreach (var (combo, index) in new[] { ("cmbRow", row), ("cmbColumn", column) })
			{
				Ctl<ComboBox>(form, combo).Focus();
				Ctl<ComboBox>(form, combo).SelectedIndex = index;
				// DoEvents lets the focus and selection events run before the next control is
				// touched.
				Application.DoEvents();
			}
			Ctl<Button>(form, "btnCalculate").Focus();
			Application.DoEvents();
			File.Delete(Result0);
			Assert.Empty(Click(form, "btnCalculate_Click"));
			// Lines split on '\n' with '\r' trimmed; the trailing newline leaves a last empty
			// entry.
			return Ctl<TextBox>(form, "txtResult").Text.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
		}

		static string[] Items(Form form, string combo) => Ctl<ComboBox>(form, combo).Items.Cast<object>().Select(o => o.ToString()).ToArray();

		[Fact]
		public void Load_fills_both_combos_with_the_closed_questions_only_once() => OnSta(() =>
		{
			using var form = Loaded();
			// A second load shows no box and adds no repeated items.
			Assert.Empty(Click(form, "btnInitSurvey_Click"));
			Assert.Equal(Closed, Items(form, "cmbRow"));
			Assert.Equal(Closed, Items(form, "cmbColumn"));
			Assert.Equal(0, Ctl<ComboBox>(form, "cmbRow").SelectedIndex);
			Assert.True(Ctl<GroupBox>(form, "grpXTab").Enabled);
		});

		[Fact]
		public void Load_of_an_unknown_survey_shows_the_Init_failure_and_leaves_the_combos() => OnSta(() =>
		{
			using var form = Loaded();
			Ctl<TextBox>(form, "txtSurvey").Text = "NOSUCH";
			// Exactly one box, whose text starts "Cannot initialize" and ends ": 1"; the combos
			// keep the survey loaded before.
			string message = Assert.Single(Click(form, "btnInitSurvey_Click"));
			Assert.StartsWith("Cannot initialize", message);
			Assert.EndsWith(": 1", message);
			Assert.Equal(Closed, Items(form, "cmbRow"));
			Assert.Equal(Closed, Items(form, "cmbColumn"));
		});

		[Fact]
		public void Calculate_row_by_column_counts_each_pair_with_totals_in_the_text_and_Result0_xml() => OnSta(() =>
		{
			using var form = Loaded();
			// Gender by Age: two rows and three columns, with totals summing to 10.
			string[] lines = Calculate(form, 1, 2);
			Assert.Equal(new[] {
				Application.StartupPath + "\\Result0.xml",
				"\tAge\t\t\t\t",
				"Gender\t18 to 34\t35 to 54\t55 and over\tTotal\t",
				"Male\t1\t2\t1\t4\t",
				"Female\t2\t2\t2\t6\t",
				"Total\t3\t4\t3\t10\t",
				"-------------------------------------",
				"" }, lines);
			// The XML holds the same table: each row's cells, spanned columns as extra tabs.
			var xmlLines = XDocument.Load(Result0).Root.Elements("Row").Select(r => string.Concat(r.Elements().Select(c =>
				c.Value + new string('\t', (int?)c.Attribute("span") ?? 1)))).ToArray();
			Assert.Equal(lines.Skip(1).Take(5), xmlLines);
			File.Delete(Result0);
		});

		[Fact]
		public void Calculate_with_one_question_counts_each_response() => OnSta(() =>
		{
			using var form = Loaded();
			Assert.Equal(new[] { "Satisfaction\tCount\t", "Satisfied\t4\t", "Neutral\t3\t", "Dissatisfied\t2\t", "Total\t9\t" },
				Calculate(form, 4, 0).Skip(1).Take(5));
			// The question in the column only.
			Assert.Equal(new[] { "\tGender\t\t\t", "\tMale\tFemale\tTotal\t", "Count\t4\t6\t10\t", "-------------------------------------" },
				Calculate(form, 0, 1).Skip(1).Take(4));
			// Removes the file the last Calculate wrote.
			File.Delete(Result0);
		});

		[Fact]
		public void Calculate_with_no_question_asks_for_one_and_calculates_nothing() => OnSta(() =>
		{
			using var form = Loaded();
			Ctl<TextBox>(form, "txtResult").Text = "before";
			File.Delete(Result0);
			// Both combos are still at the placeholder, so the handler only asks for a question:
			// text and file stay untouched.
			Assert.Equal(new[] { "Please select a question in row and/or column" }, Click(form, "btnCalculate_Click"));
			Assert.Equal("before", Ctl<TextBox>(form, "txtResult").Text);
			Assert.False(File.Exists(Result0));
		});
	}
}
