using Analysis.UserData;
using Analysis.XTab;
using SyvonixCommon;
using SyvonixDAL;
using SyvonixSurvey;
using AppContext = SyvonixCommon.AppContext;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BrivaRix
{
	/// <summary>
	/// Renders a portfolio's item list and one item's cross-tab outputs into the theme template, or
	/// exports every item and redirects to the file.
	/// </summary>
	public class Portfolio : System.Web.UI.Page
	{
		#region Variables
		// Current page name
		private const string CURRENT_PAGE_NAME = "Portfolio.aspx";
		// Themes folder
		private const string THEMES_FOLDER = "Themes";
		// Relative path to Syvonix Vista Folder
		private const string REL_PATH_TO_ASKIAVISTA = "../SyvonixVista/";
		// Template page name
		private const string TEMPLATE_PAGE_NAME = "Template.htm";
		// Index of parameter contains the portfolio id
		private const string PARAM_PORTFOLIO_KEY = "pr";
		// Index of parameter contains the sub-population id
		private const string PARAM_SUB_POPULATION = "sp";
		// Index of parameter contains the portfolio item id
		private const string PARAM_PORTFOLIO_ITEM_ID = "item";
		// Index of parameter contains the download parameter
		private const string PARAM_DOWNLOAD = "dwn";
		// Index of parameter contains the theme value
		private const string PARAM_THEME = "theme";
		// Message when the portfolio cannot export
		private const string CANNOT_EXPORT_PORTFOLIO = "Cannot export the portfolio";
		// Message when cannot load the portfolio
		private const string CANNOT_LOAD_PORTFOLIO = "Cannot load the portfolio";
		// Message when cannot execute the xtab table
		private const string CANNOT_EXECUTE_XTAB = "Cannot execute the cross-tab";
		// Message when wrong parameters
		private const string WRONG_PARAMETER = "Wrong parameters in url";
		// Message when cannot found the sub-population
		private const string CANNOT_FOUND_SUB_POPULATION = "Cannot found the sub-population";
		// Default theme
		private const string DEFAULT_THEME = "Default";
		// CSS Root link
		private const string LINK_ROOT_CLASSNAME = "pages";
		// CSS Item classname
		private const string LI_PORTFOLIO_ITEM_CLASSNAME = "portfolioitem";
		// CSS link of portfolio item
		private const string LINK_PORTFOLIO_ITEM_CLASSNAME = "portfolioitemlink";

		// Portfolio object
		private IPortfolio oPortfolio = null;
		// Sub-population object
		private ISubPopulation oSubPop = null;
		#endregion

		#region Protected variables
		// Rendering the page
		protected string PageRender = string.Empty;
		// Contains the message
		protected string FlashMessage = string.Empty;
		// Contains the portfolio name
		protected string PortfolioName = string.Empty;
		// The items of the portfolio as render
		protected string PortfolioItems = string.Empty;
		// Download link
		protected string PortfolioDownload = string.Empty;
		// Themes
		protected string Themes = DEFAULT_THEME;
		#endregion

		#region Events
		/// <summary>
		/// Each request opens a session as user 1 first. The theme is set before the portfolio, and
		/// RenderPage runs even when init fails so FlashMessage still shows.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Create the session
			AppContext.CreateSession(new SyvonixUsers.User(1));
			// Init the theme
			this.InitTheme();
			// Init the portfolio
			if (this.InitPortfolio())
			{
				// Execute the process, means loading the portfolio or exporting it
				this.ExecuteProcess();
			}
			// Render the page
			this.RenderPage();
		}
		#endregion 

		#region Render page
		/// <summary>
		/// Procedure to render the page
		/// </summary>
		private void RenderPage()
		{
			Hashtable oHash = new Hashtable();
			// Global settings
			oHash.Add("##Themes##", "Themes/" + Themes);
			oHash.Add("##FlashMessage##", FlashMessage);
			// Portfolio settings
			oHash.Add("##PortfolioName##", PortfolioName);
			oHash.Add("##PortfolioDownload##", PortfolioDownload);
			oHash.Add("##PortfolioItems##", PortfolioItems);

			// Sub-population definition
			if (oSubPop == null)
			{
				oHash.Add("##SubPopulation##", string.Empty);
			}
			else
			{
				// Encoded here; PortfolioName and PortfolioItems are encoded when built, and
				// FlashMessage only ever holds fixed constants.
				oHash.Add("##SubPopulation##", Server.HtmlEncode(oSubPop.Name));
			}
			
			// Read the template.htm
			string strHtml = string.Empty;
			string strPath = AppContext.ApplicationPath + @"\Themes\" + Themes + "\\" + TEMPLATE_PAGE_NAME;
			if (!System.IO.File.Exists(strPath))
			{
				// Without a template the page is this plain message; no placeholder matches, so
				// nothing is substituted.
				strHtml = "Cannot found the " + TEMPLATE_PAGE_NAME + " under the folder " + THEMES_FOLDER + @"\" + Themes;
			}
			else
			{
				StreamReader oReader = new StreamReader(strPath);
				strHtml = oReader.ReadToEnd();
				oReader.Close();
			}
			this.PageRender = strHtml;
			foreach (object o in oHash.Keys)
			{
				// Each ##Key## is replaced wherever it occurs, in no set order, so a value that
				// contains another placeholder may or may not be substituted.
				this.PageRender = this.PageRender.Replace(o.ToString(), oHash[o].ToString());
			}

		}
		#endregion

		#region Initialization
		/// <summary>
		/// Procedure to init the theme value
		/// </summary>
		private void InitTheme()
		{
			// Themes stays Default when the parameter is empty or names no folder under Themes.
			if (string.IsNullOrEmpty(Request.Params[PARAM_THEME]))
			{
				return;
			}
			// Check existence
			if (!Directory.Exists(AppContext.ApplicationPath + @"\Themes\" + Request.Params[PARAM_THEME]))
			{
				return;
			}
			this.Themes = Request.Params[PARAM_THEME];
		}

		/// <summary>
		/// Function to init the portfolio
		/// </summary>
		/// <returns></returns>
		private bool InitPortfolio()
		{
			// Validate the parameters
			if (!this.ValidateParameters())
			{
				return false;
			}
			// An unknown key sets FlashMessage and skips ExecuteProcess, but the page still
			// renders.
			this.oPortfolio = PortfolioFactory.GetFromPortfolioReaderKey(Request.Params[PARAM_PORTFOLIO_KEY]);
			if (this.oPortfolio == null)
			{
				this.FlashMessage = CANNOT_LOAD_PORTFOLIO;
				return false;
			}
			// init the sub-population
			if (!this.InitSubPopulation())
			{
				return false;
			}
			// Stored encoded because the template receives it unescaped.
			this.PortfolioName = Server.HtmlEncode(this.oPortfolio.Name);
			return true;
		}

		/// <summary>
		/// Function to init the sub-population by the key parameter
		/// </summary>
		/// <returns></returns>
		private bool InitSubPopulation()
		{
			// Reset first so a failed lookup keeps no earlier sub-population. An empty sp means no
			// filter and succeeds.
			this.oSubPop = null;
			if (!string.IsNullOrEmpty(Request.Params[PARAM_SUB_POPULATION]))
			{
				this.oSubPop = SubPopulationFactory.GetFromEncryptedKey(Request.Params[PARAM_SUB_POPULATION]);
				if (this.oSubPop == null)
				{
					this.FlashMessage = CANNOT_FOUND_SUB_POPULATION;
					return false;
				}
			}
			return true;
		}


		/// <summary>
		/// Validate the url parameters
		/// </summary>
		/// <returns></returns>
		private bool ValidateParameters()
		{
			// Validate the portfolio key
			if (string.IsNullOrEmpty(Request.Params[PARAM_PORTFOLIO_KEY]))
			{
				this.FlashMessage = WRONG_PARAMETER;
				return false;
			}
			return true;
		}
		#endregion

		#region Main Process
		/// <summary>
		/// Function to check the process is Download or not
		/// </summary>
		/// <returns></returns>
		private bool IsDownloadProcess()
		{
			return (!string.IsNullOrEmpty(Request.Params[PARAM_DOWNLOAD]));
		}

		/// <summary>
		/// Procedure to execute the process
		/// </summary>
		private void ExecuteProcess()
		{
			// Init subpopulation
			this.InitSubPopulation();
			// Any non-empty dwn value selects export; the page's own download link sends dwn=1.
			if (this.IsDownloadProcess())
			{
				this.ExportPortfolio();
			}
			else
			{
				this.LoadPortfolio();
			}
		}

		/// <summary>
		/// Procedure to export the portfolio
		/// </summary>
		private void ExportPortfolio()
		{
			// Create the collection
			IXTabResultsCollection col = XTabFactory.GetResultsCollection();
			foreach (IPortfolioItem oItem in this.oPortfolio.Items)
			{
				IXTabDefinition oDef = oItem.Definition;
				// The sub-population id is written into each item's definition before it runs, so
				// every exported cross-tab uses the same filter.
				if (this.oSubPop != null)
				{
					oDef.Properties.SubPopulationId = this.oSubPop.Id;
				}
				// Execute the crosstab
				IXTab oXTab = XTabFactory.GetXTab(oDef);
				// A cross-tab that fails is left out of the export without a message; only an
				// empty export path sets one.
				if (oXTab.Execute())
				{
					col.Add(oXTab.Results);
				}
			}
			IXTabResultController oGenerator = new XTabResultController(col);
			oGenerator.Generate(-1);
			// Export the results
			string strPath = oGenerator.Export(-1, oPortfolio.Settings.ExportOptions, string.Empty);
			if (strPath != string.Empty)
			{
				// The browser is sent to the exported file under the Vista path, and End stops
				// this page from rendering.
				Response.Redirect(this.GetUrl(strPath));
				Response.End();
			}
			else
			{
				this.FlashMessage = CANNOT_EXPORT_PORTFOLIO;
			}
		}

		/// <summary>
		/// Procedure to load the portfolio
		/// </summary>
		private void LoadPortfolio()
		{
			IPortfolioItem oCurrentItem = null;
			// Init item id
			if (!string.IsNullOrEmpty(Request.Params[PARAM_PORTFOLIO_ITEM_ID]))
			{
				// The first item with this id wins; if none matches, oCurrentItem stays null and
				// only the list renders.
				int iItemId = Converter.ToInt(Request.Params[PARAM_PORTFOLIO_ITEM_ID]);
				foreach (IPortfolioItem oItem in this.oPortfolio.Items)
				{
					if (oItem.Id == iItemId)
					{
						oCurrentItem = oItem;
						break;
					}
				}
			}
			// Execute XTab
			string strSubItems = this.ExecuteXTab(oCurrentItem);
			IEnumerator<IPortfolioItem> oEnum =  this.oPortfolio.Items.GetEnumerator();
			string strParam = this.GetParams();
			// Carries the portfolio, sub-population and theme parameters, plus dwn=1.
			this.PortfolioDownload = CURRENT_PAGE_NAME + "?" + strParam + "&" + PARAM_DOWNLOAD + "=1";
			while (oEnum.MoveNext())
			{
				this.PortfolioItems += string.Format(
						"<li class=\"{5}\"><a class=\"{6}\" href=\"{0}?{1}&{2}={3}\">{4}</a></li>\r\n",
						CURRENT_PAGE_NAME,
						strParam,
						PARAM_PORTFOLIO_ITEM_ID,
						oEnum.Current.Id,
						Server.HtmlEncode(oEnum.Current.Name),
						LI_PORTFOLIO_ITEM_CLASSNAME,
						LINK_PORTFOLIO_ITEM_CLASSNAME);

				// Add the result
				if (oCurrentItem != null && strSubItems != string.Empty)
				{
					// Results are nested only under the selected item, right after its link.
					if (oEnum.Current.Id == oCurrentItem.Id)
					{
						this.PortfolioItems += string.Format(
							"<ul class=\"{1}\">\r\n{0}</ul>\r\n",
							strSubItems,
							LINK_ROOT_CLASSNAME);
					}
				}
			}
		}

		/// <summary>
		/// Procedure to execute XTab
		/// </summary>
		/// <param name="Item"></param>
		private string ExecuteXTab(IPortfolioItem Item)
		{
			if (Item == null)
			{
				return string.Empty;
			}
			IXTabDefinition oDef = Item.Definition;
			if (this.oSubPop != null)
			{
				oDef.Properties.SubPopulationId = this.oSubPop.Id;
			}
			
			IXTab oXTab = XTabFactory.GetXTab(oDef);

			if (!oXTab.Execute())
			{
				this.FlashMessage = CANNOT_EXECUTE_XTAB;
				return string.Empty;
			}
			StringBuilder oHtml = new StringBuilder();
			foreach (IXTabResultPage oResultPage in oXTab.Results)
			{
				if (oResultPage.GenerateOutputs())
				{
					// The first generated output is displayed on page load; the rest open through
					// their links.
					if (oHtml.Length == 0)
					{
						// Replace is used rather than string.Format because the script's own
						// braces would break Format.
						oHtml.Append(@"<script type=""text/javascript"">$(document).ready(function(){display('{0}');});</script>"
							.Replace("{0}", this.GetUrl(oResultPage.OutputHtmlPath)));
					}
					oHtml.AppendFormat(
						@"<li><img onclick=""display('{0}');"" src=""Themes/{2}/{3}"" border=""0""/><a href=""#self"" onclick=""display('{0}');"">{1}</a></li>" + "\r\n",
						this.GetUrl(oResultPage.OutputHtmlPath),
						Server.HtmlEncode(oResultPage.Context.Title),
						this.Themes,
						oResultPage.Type == eXTabResultType.Table ? @"Table.png" : @"Chart.png");
				}
			}
			return oHtml.ToString();
		}

		private string GetUrl(string Path)
		{
			// Output paths become URLs relative to this page, under ../SyvonixVista/.
			return REL_PATH_TO_ASKIAVISTA + AppContext.GetPathAsUrl(Path);
		}

		/// <summary>
		/// Procedure to get the different params in url
		/// </summary>
		/// <returns></returns>
		private string GetParams()
		{
			string strParams = PARAM_PORTFOLIO_KEY + "=" + Server.UrlEncode(Request.Params[PARAM_PORTFOLIO_KEY]);
			if (this.oSubPop != null)
			{
				strParams += "&" + PARAM_SUB_POPULATION + "=" + SubPopulationFactory.GetEncryptedKey(this.oSubPop);
			}
			// Default is left out since InitTheme falls back to it anyway. Example: key K1 with
			// theme Dark gives pr=K1&theme=Dark.
			if (this.Themes != DEFAULT_THEME)
			{
				strParams += "&" + PARAM_THEME + "=" + Server.UrlEncode(this.Themes);
			}
			return strParams;
		}
		#endregion
	}
}
