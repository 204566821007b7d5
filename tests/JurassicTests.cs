/*
 * Checks 001_Jurassic's example page through a Site shared by the test class and disposed with its
 * Served fixture. GETs check what the menu and editor pages render. PostBack sends form fields and
 * checks what the page reports in its spans. The edit test uses a Site instance of its own,
 * disposed at its end.
 */
using System;
using System.Net;
using Xunit;

namespace Tests
{
	/// <summary>001_Jurassic's controls through its example page, served as the README starts it.</summary>
	public class JurassicTests : IClassFixture<JurassicTests.Served>
	{
		public class Served : IDisposable
		{
			public readonly Site Site = new Site("001_Jurassic");
			public void Dispose() => Site.Dispose();
		}

		readonly Site _site;
		public JurassicTests(Served served) { _site = served.Site; }

		[Fact]
		public void PropertyEditorListsTablesAndShowsTheFieldGridOfOne()
		{
			string menu = _site.Get("Default.aspx");
			Assert.Contains(">Customer</span>", menu);
			Assert.Contains(">Orders</span>", menu);
			Assert.Contains("<iframe src=\"Default.aspx?Type=Child\"", menu);

			string child = _site.Get("Default.aspx?Type=Child&Params=1");
			Assert.DoesNotContain(">Customer</span>", child);
			Assert.Contains("id=\"Editor_Editor\"", child);
			Assert.Contains(">CustomerId<", child);
			Assert.Contains(">Total<", child);
		}

		/// <summary>
		/// Builds one posted grid row with eight cols, FieldIsPK set to "0" and every other col set
		/// to name. Row("Add", -1, "Shipped") gives state "Add", oldkey "-1".
		/// </summary>
		static string Row(string state, int oldKey, string name)
		{
			string cols = "";
			foreach (string col in new[] { "FieldName", "FieldCode", "FieldAlias", "FieldDataSoue", "FieldDefaultValue", "FieldIsPK", "FieldIsNotNull", "FieldIsDepiction" })
				cols += "<col fieldname=\"" + col + "\">" + (col == "FieldIsPK" ? "0" : name) + "</col>";
			return "<row state=\"" + state + "\" oldkey=\"" + oldKey + "\">" + cols + "</row>";
		}

		[Fact]
		public void PostedEditsAddChangeAndDeleteFieldsOnce()
		{
			using (var site = new Site("001_Jurassic"))
			{
				// Two editor pages open in one session: each posts back to its own table.
				string customer = site.Get("Default.aspx?Type=Child&Params=0");
				string page = site.Get("Default.aspx?Type=Child&Params=1");
				// Adds Shipped, modifies the field at old key 0 to OrderId, and deletes the one at
				// old key 1.
				string xml = "<root><data>" + Row("Add", -1, "Shipped") + Row("Modify", 0, "OrderId") + Row("Delete", 1, "") + "</data></root>";
				// The XML is sent URL-encoded as the editor's data field.
				string result = site.PostBack("Default.aspx?Type=Child&Params=1", page, "Editor_Editor_Data", WebUtility.UrlEncode(xml));
				Assert.Contains("<span id=\"Fields\">Orders:OrderId,Total,Shipped</span>", result);

				// A field added by its name alone shows in the grid, its other cells empty.
				xml = "<root><data><row state=\"Add\" oldkey=\"-1\"><col fieldname=\"FieldName\">Email</col></row></data></root>";
				// Only FieldName is given, yet the post still succeeds and Customer ends with
				// Email.
				result = site.PostBack("Default.aspx?Type=Child&Params=0", customer, "Editor_Editor_Data", WebUtility.UrlEncode(xml));
				Assert.Contains("<span id=\"Fields\">Customer:Id,Name,Email</span>", result);
			}
		}

		[Fact]
		public void ImageButtonClicksAndKeepsItsStateAndDatePickerItsDate()
		{
			string page = _site.Get("Default.aspx");
			Assert.Contains("<Menu:ContextMenu ContextmenuID=\"Menu1\" id=\"Menu\">", page);
			Assert.Contains("<Box:ComBobox id=\"Combo\">", page);

			// Posts a click on Button together with a Button_State of False and a value in
			// Picker_intput; the spans then echo click, state and value.
			string result = _site.PostBack("Default.aspx", page, "__EVENTTARGET", "Button", "Button_State", "False", "Picker_intput", "2024-02-29");
			Assert.Contains("<span id=\"Clicked\">Clicked</span>", result);
			Assert.Contains("<span id=\"State\">False</span>", result);
			Assert.Contains("src=\"off.gif\"", result);
			Assert.Contains("<span id=\"Picked\">2024-02-29</span>", result);
		}
	}
}
