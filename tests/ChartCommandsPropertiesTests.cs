/*
 * Drives the chart example site over HTTP the way a browser would, to check the property dialog
 * that the toolbar's Properties command opens. A nested Browser keeps one cookie session and reads
 * the page's hidden fields once, on load. It then posts every callback with those fields plus the
 * callback id and argument. Apply chains Properties, the static Fields parser and a second
 * Callback: it opens the dialog, lays the changes over the fields a browser would post, and
 * replays the apply or commit call that the dialog's own button carries. The other static helpers
 * use regular expressions to pull inputs, selected options, tab captions and alert text out of the
 * returned markup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>
	/// 005_ChartCommands over HTTP: the Properties command of the example page's toolbar opens the
	/// property dialog through a chart callback; its tabs apply their values to the chart.
	/// </summary>
	[Collection("005_ChartCommands")]
	public class ChartCommandsPropertiesTests : IClassFixture<ChartCommandsSite>
	{
		/// <summary>
		/// Name prefix of every field in the property dialog. Fields keeps only inputs under it,
		/// and Input and Selected put it in front of a tab-relative name such as
		/// "pageControl0$ChartTitle".
		/// </summary>
		const string Form = "Chart1PPForm$";
		readonly Site _site;

		/// <summary>
		/// Each test builds its own Browser and so gets its own cookie session against the shared
		/// site.
		/// </summary>
		public ChartCommandsPropertiesTests(ChartCommandsSite fixture) { _site = fixture.Site; }

		/// <summary>A browser on a page of the example site: its own session, the page's hidden fields.</summary>
		class Browser
		{
			readonly HttpClient _http;
			readonly string _page;
			readonly Dictionary<string, string> _hidden = new Dictionary<string, string>();

			public Browser(Site site, string page = "Default.aspx")
			{
				// The cookie container carries the session cookie from this first GET into every
				// later post. The tests rely on it when they reopen the dialog after Apply or OK.
				_http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(site.Url) };
				_page = page;
				string html = _http.GetStringAsync(page).Result;
				// Fails early if the page did not render the toolbar's Properties command, before
				// any callback is sent.
				Assert.Contains("Toolbar1_Properties", html);
				// The pattern expects the name, id, value attribute order the page renders. Values
				// are HTML-decoded because they are posted back as plain form data.
				foreach (Match m in Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
					_hidden[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
			}

			/// <summary>The chart callback the toolbar sends (ChartCB.call) with the form's fields.</summary>
			public string Callback(string argument, IDictionary<string, string> fields = null)
			{
				// Starts from a copy, so the hidden fields read on load are reused unchanged for
				// every callback. A supplied field with the same name as a hidden one replaces it.
				var form = new Dictionary<string, string>(_hidden) { ["__CALLBACKID"] = "Chart1", ["__CALLBACKPARAM"] = argument };
				if (fields != null)
					foreach (var field in fields)
						form[field.Key] = field.Value;
				HttpResponseMessage response = _http.PostAsync(_page, new FormUrlEncodedContent(form)).Result;
				// Any status other than 200 fails the test here, before the body is read.
				Assert.Equal(HttpStatusCode.OK, response.StatusCode);
				return response.Content.ReadAsStringAsync().Result;
			}

			/// <summary>The Properties command clicked at a point of the chart (0,0: the chart itself).</summary>
			public string Properties(string point = "0,0", string parameters = "")
			{
				// With the defaults this sends "{dsi}-cmd::Properties@False@0,0~~". Extra
				// parameters follow the "~~", as DisablePageLeavesThatTabOut does with
				// "DisablePage=2".
				return Callback("{dsi}-cmd::Properties@False@" + point + "~~" + parameters);
			}

			/// <summary>Opens the dialog, changes fields as a user would and sends them with Apply (or OK: commit), as its button does.</summary>
			public string Apply(string point, string mode, params string[] changes)
			{
				// The dialog is opened fresh, so the fields start from what the chart holds now.
				string dialog = Properties(point);
				Dictionary<string, string> fields = Fields(dialog);
				// Changes come in name/value pairs, so each step reads two entries, and an odd
				// count throws on the last name. A change adds a field or replaces its value but
				// cannot remove one.
				for (int i = 0; i < changes.Length; i += 2)
					fields[Form + changes[i]] = changes[i + 1];
				// Finds the ChartCB.call whose argument contains "__apply__@" or "__commit__@"
				// between encoded quotes. The argument is HTML-decoded and sent with the edited
				// fields.
				return Callback(WebUtility.HtmlDecode(Regex.Match(dialog, "ChartCB.call\\(null,&#39;Chart1&#39;,&#39;([^&]*__" + mode + "__@[^&]*)&#39;\\)").Groups[1].Value), fields);
			}
		}

		/// <summary>The fields of the dialog as a browser posts them.</summary>
		static Dictionary<string, string> Fields(string dialog)
		{
			// Mirrors what a browser posts from the dialog's inputs: buttons and names outside
			// Form are skipped, and an input without a type counts as text.
			var fields = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(dialog, "<input([^>]*)>"))
			{
				string a = m.Groups[1].Value;
				string name = Attribute(a, "name"), type = Attribute(a, "type") ?? "text";
				if (name == null || !name.StartsWith(Form) || type == "button")
					continue;
				// Only a checked box or radio is posted, so an unchecked one is absent and reads
				// as off. A checkbox posts "on"; a radio posts its own value under the group name.
				if (type == "checkbox" || type == "radio")
				{
					if (a.Contains("checked=\"checked\""))
						fields[name] = type == "radio" ? Attribute(a, "value") : "on";
				}
				else
					fields[name] = Attribute(a, "value") ?? "";
			}
			// Singleline lets the lazy match cross lines and stop at each select's own closing
			// tag. With no option marked selected, the failed match yields "", which is then
			// posted.
			foreach (Match m in Regex.Matches(dialog, "<select name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
				fields[m.Groups[1].Value] = Regex.Match(m.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"").Groups[1].Value;
			return fields;
		}

		static string Attribute(string attributes, string name)
		{
			// Returns null when the attribute is absent, which Fields uses to skip nameless inputs
			// and to default the type.
			Match m = Regex.Match(attributes, "\\b" + name + "=\"([^\"]*)\"");
			return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
		}

		/// <summary>The input of a tab's field, by its name in the dialog.</summary>
		static string Input(string dialog, string name)
		{
			// Matches the tag either by name or by id, since the id is the name with $ replaced by
			// _. For example, "Chart1PPForm$pageControl0$ChartTitle" becomes
			// "Chart1PPForm_pageControl0_ChartTitle". Returns "" when neither is found.
			return Regex.Match(dialog, "<input[^>]*name=\"" + Regex.Escape(Form + name) + "\"[^>]*>|<input[^>]*id=\"" + Regex.Escape((Form + name).Replace("$", "_")) + "\"[^>]*>").Value;
		}

		static List<string> Tabs(string dialog)
		{
			// A caption is the text between the icon's &nbsp; and the next pair of &nbsp;. Inner
			// &nbsp; become spaces, so "Axis&nbsp;X" reads "Axis X". The order is that of the
			// markup.
			return Regex.Matches(dialog, "pagedTabButton\\w+\"[^>]*><img[^>]*>&nbsp;(.*?)&nbsp;&nbsp;").Cast<Match>()
				.Select(m => m.Groups[1].Value.Replace("&nbsp;", " ")).ToList();
		}

		static string Selected(string dialog, string name)
		{
			// Returns "" when the select is missing or has no option marked selected.
			Match select = Regex.Match(dialog, "<select name=\"" + Regex.Escape(Form + name) + "\".*?</select>", RegexOptions.Singleline);
			return Regex.Match(select.Value, "<option selected=\"selected\" value=\"([^\"]*)\"").Groups[1].Value;
		}

		static string Alert(string response)
		{
			// Text of the first alert("...") call, or "" when the response has none; the tests use
			// "" to mean nothing was refused.
			return Regex.Match(response, "alert\\(\"(.*?)\"\\);").Groups[1].Value;
		}

		[Fact]
		public void PropertiesOpensTheDialogWithItsTabsFilledFromTheChart()
		{
			var browser = new Browser(_site);
			string dialog = browser.Properties();

			// The popup header names what was clicked: "Chart" for the point 0,0.
			Assert.Contains("[ds_popup@Chart - Chart@@0:", dialog);
			Assert.Equal(new[] { "Chart", "Legend", "3D", "Labels", "Appearance", "Axis X", "Axis Y" }, Tabs(dialog));
			Assert.Contains("value=\"Sales and costs\"", Input(dialog, "pageControl0$ChartTitle"));
			Assert.Contains("checked=\"checked\"", Input(dialog, "pageControl0$TP_Top_Center"));
			Assert.Contains("checked=\"checked\"", Input(dialog, "pageControl1$LegendEnalbeld"));
			Assert.Contains("value=\"30\"", Input(dialog, "pageControl2$HorizontalValue"));
			Assert.Contains("checked=\"checked\"", Input(dialog, "pageControl5$CbMajorGrids"));
			Assert.Contains("Button_Apply", dialog);

			// Clicked on a column: the series' tabs, error bars and formulas among them.
			string series = browser.Properties("70,250");
			Assert.Contains("[ds_popup@Chart - Series \"Sales\"@@0:", series);
			// A series gets a different tab set from the chart: Legend and the axis tabs are
			// absent, and Error Bars and Formulas are added.
			Assert.Equal(new[] { "Chart", "3D", "Labels", "Appearance", "Error Bars", "Formulas" }, Tabs(series));
			Assert.Contains("checked=\"checked\"", Input(series, "pageControl7$ErrorNone"));
			Assert.Contains("lbFormulaMovingAverage", series);

			// Clicked on an error bar: a chart type that no command selects leaves the Chart tab's type empty.
			Match bar = Regex.Match(browser.Callback("{dsi}-cmd::ErrorBar@False@0,0~~"), "<area shape=\"rect\" coords=\"(\\d+),(\\d+),\\d+,\\d+\" title=\"Sales_ErrorBar\"");
			// The ErrorBar command's response carries the image map. Adding one to the top-left
			// corner of the Sales_ErrorBar area clicks just inside it; for example, coords 100,60
			// give the point "101,61".
			string errorBar = browser.Properties((int.Parse(bar.Groups[1].Value) + 1) + "," + (int.Parse(bar.Groups[2].Value) + 1));
			Assert.Contains("[ds_popup@Chart - Series \"Sales_ErrorBar\"@@0:", errorBar);
			Assert.Contains("value=\"\"", Input(errorBar, "pageControl0$ChartTypeValue"));
		}

		[Fact]
		public void ApplyingEachTabChangesTheChart()
		{
			var browser = new Browser(_site);
			// Placement radios are posted under "_placement_" with the radio's value, such as
			// TP_Top_Far, and read back through the radio whose name ends in that value.
			string applied = browser.Apply("0,0", "apply",
				"pageControl0$ChartTitle", "Quarterly figures",
				"pageControl0$_placement_", "TP_Top_Far",
				"pageControl1$_placement_", "TP_Bottom_Center",
				"pageControl2$Enable3D", "on",
				"pageControl2$HorizontalValue", "40",
				"pageControl3$ShowLabels", "on",
				"pageControl3$Format", "P",
				"pageControl4$BackColorValue", "255,255,255,0",
				"pageControl5$AxisTitle", "Quarter");

			// An empty alert means no tab refused its values.
			Assert.Equal("", Alert(applied));
			// The chart is drawn again and the form shows what the chart now holds.
			Assert.Contains("[Chart1:[!<span src=\"/dcwc.axd?img=", applied);
			Assert.Contains("title=\"Quarterly figures\"", applied);
			// Apply also sends the dialog's form again, refilled from the chart.
			Assert.Contains("[ds_popup_update@Chart1PPForm_Container@", applied);
			Assert.Contains("value=\"Quarterly figures\"", Input(applied, "pageControl0$ChartTitle"));
			Assert.Contains("checked=\"checked\"", Input(applied, "pageControl0$TP_Top_Far"));
			Assert.Contains("checked=\"checked\"", Input(applied, "pageControl1$TP_Bottom_Center"));
			// Only one legend placement stays checked after the change.
			Assert.DoesNotContain("checked", Input(applied, "pageControl1$TP_Right_Near"));
			Assert.Contains("checked=\"checked\"", Input(applied, "pageControl2$Enable3D"));
			Assert.Contains("value=\"40\"", Input(applied, "pageControl2$HorizontalValue"));
			Assert.Equal("P", Selected(applied, "pageControl3$Format"));
			Assert.Contains("value=\"255,255,255,0\"", Input(applied, "pageControl4$BackColorValue"));
			Assert.Contains("value=\"Quarter\"", Input(applied, "pageControl5$AxisTitle"));

			// The series' error bars: both sides, 10 percent; the chart gets the error bar series.
			string errorBars = browser.Apply("70,250", "apply",
				"pageControl7$ErrorBarType", "Both", "pageControl7$ErrorCalcType", "Percentage", "pageControl7$PercentageCalcValue", "10");
			// Error bar settings are applied on the series tab found at 70,250.
			Assert.Equal("", Alert(errorBars));
			Assert.Contains("title=\"Sales_ErrorBar\"", errorBars);
			Assert.Contains("checked=\"checked\"", Input(errorBars, "pageControl7$ErrorBoth"));
			Assert.Contains("checked=\"checked\"", Input(errorBars, "pageControl7$PercentageError"));
			Assert.Contains("value=\"10\"", Input(errorBars, "pageControl7$PercentageCalcValue"));

			// With a palette chosen, Apply keeps what differs from it as the chart's custom appearance.
			browser.Callback("{dsi}-cmd::SelectPaletteTanzanite@False@0,0~~");
			string custom = browser.Apply("0,0", "apply", "pageControl4$BackColorValue", "255,10,120,200");
			// The Appearnce field's value is Base64 of UTF-8 text; the check looks for an empty
			// <Chart.BackColor /> element in it.
			string appearance = Attribute(Input(custom, "pageControl0$Appearnce"), "value");
			Assert.Contains("<Chart.BackColor />", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(appearance)));
		}

		[Fact]
		public void OkCommitsTheValuesWhileApplyKeepsTheSavedChart()
		{
			var browser = new Browser(_site);
			browser.Apply("0,0", "apply", "pageControl0$ChartTitle", "Only tried");
			// The title applied in the line above is not what reopening shows, so Apply alone does
			// not make the value stick.
			Assert.Contains("value=\"Sales and costs\"", Input(browser.Properties(), "pageControl0$ChartTitle"));

			string committed = browser.Apply("0,0", "commit", "pageControl0$ChartTitle", "Kept",
				"pageControl1$_placement_", "TP_Left_Far", "pageControl3$Format", "C", "pageControl5$AxisTitle", "Quarter");
			// A commit response carries no popup markup, so the dialog is not sent back.
			Assert.DoesNotContain("ds_popup", committed);
			string reopened = browser.Properties();
			Assert.Contains("value=\"Kept\"", Input(reopened, "pageControl0$ChartTitle"));
			Assert.Contains("checked=\"checked\"", Input(reopened, "pageControl1$TP_Left_Far"));
			Assert.Equal("C", Selected(reopened, "pageControl3$Format"));
			Assert.Contains("value=\"Quarter\"", Input(reopened, "pageControl5$AxisTitle"));
		}

		[Fact]
		public void WhatOkCommitsOnALegendsAndASeriesAppearanceAndTheLabelsIsThereWhenTheDialogOpensAgain()
		{
			var browser = new Browser(_site);
			// The point 480,40 hits the legend, as the header check below confirms; 80,250 hits a
			// column of the series.
			browser.Apply("480,40", "commit", "pageControl4$BackColorValue", "255,10,120,200", "pageControl4$BorderStyle", "Dash",
				"pageControl4$BorderWidthValue", "3", "pageControl4$FontAutoSize", "on", "pageControl4$FontTypeValue", "DejaVu Serif, 14pt, style=Bold");
			browser.Apply("80,250", "commit", "pageControl4$BackHatchValue", "Shingle");
			browser.Apply("0,0", "commit", "pageControl3$ShowLabels", "on", "pageControl3$ColorValue", "255,200,0,0",
				"pageControl3$FontValue", "DejaVu Sans, 13pt, style=Bold", "pageControl4$BackColorValue", "128,255,0,0");
			// The legend is toggled twice before the checks, and its committed appearance must
			// still be there afterwards.
			browser.Callback("{dsi}-cmd::ToggleLegend@False@0,0~~");
			browser.Callback("{dsi}-cmd::ToggleLegend@False@0,0~~");

			string legend = browser.Properties("480,40");
			Assert.Contains("[ds_popup@Chart - Legend@@0:", legend);
			Assert.Contains("value=\"255,10,120,200\"", Input(legend, "pageControl4$BackColorValue"));
			Assert.Equal("Dash", Selected(legend, "pageControl4$BorderStyle"));
			Assert.Contains("value=\"3\"", Input(legend, "pageControl4$BorderWidthValue"));
			Assert.Contains("checked=\"checked\"", Input(legend, "pageControl4$FontAutoSize"));
			Assert.Contains("value=\"DejaVu Serif, 14pt, style=Bold\"", Input(legend, "pageControl4$FontTypeValue"));
			// The hatching list selects what it lists: a hatch style only when it lists hatch styles.
			Assert.Contains("value=\"Shingle\"", Input(browser.Properties("80,250"), "pageControl4$BackHatchValue"));
			string chart = browser.Properties();
			Assert.Contains("value=\"255,200,0,0\"", Input(chart, "pageControl3$ColorValue"));
			Assert.Contains("value=\"DejaVu Sans, 13pt, style=Bold\"", Input(chart, "pageControl3$FontValue"));
			Assert.Contains("value=\"128,255,0,0\"", Input(chart, "pageControl4$BackColorValue"));
		}

		[Fact]
		public void ANumberOutOfItsRangeIsRefusedWithItsMessage()
		{
			var browser = new Browser(_site);
			string refused = browser.Apply("0,0", "apply", "pageControl3$ShowLabels", "on", "pageControl3$AngleValue", "120");
			// 120 lies outside -90 to 90, so the server answers with an alert. StartsWith leaves
			// room for text after the message.
			Assert.StartsWith("Angle of the labels must be in the range from -90 to 90 degrees.", Alert(refused));
			// A refused Apply sends no form update.
			Assert.DoesNotContain("ds_popup_update", refused);

			// -45 is inside the range and is echoed back in the field.
			string inRange = browser.Apply("0,0", "apply", "pageControl3$ShowLabels", "on", "pageControl3$AngleValue", "-45");
			Assert.Equal("", Alert(inRange));
			Assert.Contains("value=\"-45\"", Input(inRange, "pageControl3$AngleValue"));
		}

		[Fact]
		public void TheColourAndFontDialogsReturnTheChosenValueToTheirField()
		{
			var browser = new Browser(_site);
			// The colour dialog argument is the field's client id, a slash, then the current
			// colour as comma-separated components.
			string colour = browser.Callback("{dsi}-clrdlg::pageControl4_BackColor/255,255,0,0");
			Assert.Contains("[ds_popup@@@0:[!<div id=\"Chart1ClrDlg\"", colour);
			Assert.Contains("value=\"255\"", Regex.Match(colour, "<input[^>]*id=\"Chart1ClrDlg_redEditorValue\"[^>]*>").Value);
			Assert.Contains("value=\"0\"", Regex.Match(colour, "<input[^>]*id=\"Chart1ClrDlg_greenEditorValue\"[^>]*>").Value);
			Assert.Contains("onclick=\"Chart1ClrDlgObj.apply(&#39;pageControl4_BackColor&#39;);\"", colour);
			// The Properties markup launches the picker for the field's full client id.
			Assert.Contains("launchDundasColorPicker(&#39;Chart1&#39;,&#39;{dsi}-extractclientid&#39;,&#39;Chart1PPForm_pageControl4_BackColor&#39;)", browser.Properties());

			// The font editor's button calls the chart's font dialog for its editor, whose OK gives the font back to it
			// (the dialog's id as the library keeps it).
			string button = Regex.Match(Input(browser.Properties(), "pageControl0$FontType_fe_button"), "ChartCB.call\\(event,&#39;Chart1&#39;,&#39;(.*?)&#39; \\+ document.getElementById\\(&#39;Chart1PPForm_pageControl0_FontTypeValue&#39;\\).value\\)").Groups[1].Value;
			// In the page, the button appends the font field's current value to this argument, so
			// the test appends a font string the same way.
			string font = browser.Callback(WebUtility.HtmlDecode(button) + "Arial, 12pt, style=Bold, Italic");
			// The font dialog's elements carry ids that start with this prefix; the checks below
			// find its checkboxes and OK button by it.
			string dialog = "Chart1" + ChartCommandsDrawingTests.Decoded("ᒯᓗᓝᒭᓕᓐ");
			Assert.Contains("onclick=\"" + dialog + "Obj.apply(&#39;Chart1PPForm_pageControl0_FontType&#39;);\"", font);
			// "12pt" selects size 12, and "style=Bold, Italic" checks Bold and Italic but not
			// Underline.
			Assert.Contains("<option selected=\"selected\" value=\"12\">", font);
			Assert.Contains("checked=\"checked\"", Regex.Match(font, "<input[^>]*id=\"" + dialog + "_BoldCheckBox\"[^>]*>").Value);
			Assert.Contains("checked=\"checked\"", Regex.Match(font, "<input[^>]*id=\"" + dialog + "_ItalicCheckBox\"[^>]*>").Value);
			Assert.DoesNotContain("checked", Regex.Match(font, "<input[^>]*id=\"" + dialog + "_UnderlineCheckBox\"[^>]*>").Value);
			Assert.Contains("id=\"" + dialog + "_OkButton\"", font);
		}

		[Fact]
		public void WithATranslationFileTheCaptionsComeFromIt()
		{
			// Localized.aspx takes its captions from a translation file.
			string german = new Browser(_site, "Localized.aspx").Properties();
			Assert.Equal(new[] { "Diagramm", "Legende", "3D", "Beschriftungen", "Darstellung", "Achse X", "Achse Y" }, Tabs(german));
			Assert.Contains(">Legende anzeigen</span>", german);
			Assert.Contains("value=\"Abbrechen\"", german);
			Assert.Contains("value=\"Übernehmen\"", german);

			// The example page has localization off: its captions stay the built-in ones.
			string english = new Browser(_site).Properties();
			// Default.aspx has localization off, so its captions stay the built-in ones.
			Assert.Contains(">Show legend</span>", english);
			Assert.Contains("value=\"Cancel\"", english);
		}

		[Fact]
		public void DisablePageLeavesThatTabOut()
		{
			// "DisablePage=2" comes after "~~" in the Properties argument. It drops the 3D tab and
			// every field under pageControl2, and raises no alert.
			string dialog = new Browser(_site).Properties("0,0", "DisablePage=2");
			Assert.Equal("", Alert(dialog));
			Assert.Equal(new[] { "Chart", "Legend", "Labels", "Appearance", "Axis X", "Axis Y" }, Tabs(dialog));
			Assert.DoesNotContain("pageControl2", dialog);
		}
	}
}
