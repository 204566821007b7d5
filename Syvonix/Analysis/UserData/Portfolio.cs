/*
 * Reads portfolios from AV_Folders and their saved cross-tabs from AV_FolderContent through
 * DbObjectComposite. PortfolioFactory finds folders by survey, reader key or id, and an item by
 * id. A Portfolio loads its items on the first Items read and keeps them. Each item receives the
 * folder's SurveyId, which it needs to look up question shortcuts when it rebuilds its cross-tab
 * definition from the stored JSON. Settings is a fresh in-memory object on each portfolio and is
 * not read from the row.
 */
using System.Collections;
using Analysis.XTab;
using SyvonixCommon;
using SyvonixDAL;
using SyvonixSurvey;
using SyvonixUsers;

namespace Analysis.UserData
{
	/// <summary>A portfolio: a folder of saved cross-tabs of a survey (AV_Folders).</summary>
	public interface IPortfolio : IDbObject
	{
		bool IsDeleted { get; }
		int SurveyId { get; }
		IPortfolioItemCollection Items { get; }
		PortfolioSettings Settings { get; }
	}

	public class PortfolioSettings
	{
		public ExportOptions ExportOptions { get; set; } = new ExportOptions();
	}

	/// <summary>A saved cross-tab of a portfolio (AV_FolderContent).</summary>
	public interface IPortfolioItem : IDbObject
	{
		bool IsDeleted { get; }
		int SurveyId { get; }
		/// <summary>The stored cross-tab definition, made anew at each call.</summary>
		IXTabDefinition Definition { get; }
	}

	public interface IPortfolioCollection : IObjectCollection<IPortfolio> { }
	public class PortfolioCollection : ObjectCollection<IPortfolio>, IPortfolioCollection { }
	public interface IPortfolioItemCollection : IObjectCollection<IPortfolioItem> { }
	public class PortfolioItemCollection : ObjectCollection<IPortfolioItem>, IPortfolioItemCollection { }

	public class Portfolio : DbObject, IPortfolio
	{
		public Portfolio(DbObjectComposite Row) : base(Row)
		{
			IsDeleted = Row.GetBool("isDeleted");
			SurveyId = Row.GetInt("SurveyId");
		}

		public int SurveyId { get; private set; }
		public PortfolioSettings Settings { get; } = new PortfolioSettings();
		private PortfolioItemCollection m_Items;

		public IPortfolioItemCollection Items
		{
			get
			{
				// The list is cached after the first read, so later changes in the table are not
				// seen by this instance.
				if (m_Items != null) return m_Items;
				m_Items = new PortfolioItemCollection();
				// No isDeleted condition here, so deleted items are included, with IsDeleted set.
				foreach (DbObjectComposite row in DbObjectComposite.Load("AV_FolderContent", "FolderContentId", "FolderContentTitle", "FolderId=?", Id))
					m_Items.Add(new PortfolioItem(row, SurveyId));
				return m_Items;
			}
		}
	}

	public class PortfolioItem : DbObject, IPortfolioItem
	{
		public PortfolioItem(DbObjectComposite Row, int SurveyId) : base(Row)
		{
			IsDeleted = Row.GetBool("isDeleted");
			this.SurveyId = SurveyId;
		}

		public int SurveyId { get; private set; }

		/// <summary>
		/// The definition stored as JSON in AV_FolderContent.Definition: {"rows":[shortcuts], "columns":[…], "edges":[…],
		/// "settings": settings id, "title": text}.
		/// </summary>
		public IXTabDefinition Definition
		{
			get
			{
				// Each read builds a new definition and queries the database for every shortcut
				// again, so callers should keep the result rather than read the property
				// repeatedly.
				IXTabDefinition def = XTabFactory.GetDefinition();
				def.SurveyId = SurveyId;
				def.Title = Name;
				Hashtable json = JSON.JsonDecode(Row.GetString("Definition")) as Hashtable;
				// A missing or non-object definition still yields a definition holding only the
				// survey id and the item's name as title.
				if (json == null) return def;
				AddQuestions(json["rows"], def.QuestionsInRow);
				AddQuestions(json["columns"], def.QuestionsInColumn);
				AddQuestions(json["edges"], def.QuestionsInEdge);
				// The JSON decoder gives numbers as double, hence the double cast; a stored 12
				// becomes settings id 12.
				if (json["settings"] is double)
				{
					IXTabSettings settings = XTabSettingsFactory.GetSettings((int)(double)json["settings"]);
					// An id that loads nothing keeps the settings that GetDefinition provided.
					if (settings != null) def.Settings = settings;
				}
				// A stored title replaces the item name set above.
				if (json["title"] is string) def.Title = (string)json["title"];
				return def;
			}
		}

		private void AddQuestions(object Shortcuts, IQuestionCollection Questions)
		{
			// A missing key or a non-array value adds no questions.
			if (!(Shortcuts is ArrayList)) return;
			foreach (object s in (ArrayList)Shortcuts)
			{
				// Shortcuts keep their stored order; one that matches no question of the survey is
				// skipped without notice.
				IQuestionCollection found = QuestionFactory.Load("SurveyId=? AND Shortcut=?", SurveyId, s.ToString());
				if (found.Count > 0) Questions.Add(found[0]);
			}
		}
	}

	public static class PortfolioFactory
	{
		public static IPortfolioCollection GetCollection(int SurveyId, User MyUser)
		{
			PortfolioCollection c = new PortfolioCollection();
			// Only folders not marked deleted are returned, in the order Load gives them.
			foreach (DbObjectComposite row in DbObjectComposite.Load("AV_Folders", "FolderId", "FolderName", "SurveyId=? AND isDeleted=0", SurveyId))
				c.Add(new Portfolio(row));
			return c;
		}

		/// <summary>The portfolio that this reader key (AV_Folders.ReaderKey) opens, null when none does.</summary>
		public static IPortfolio GetFromPortfolioReaderKey(string ReaderKey)
		{
			System.Collections.Generic.List<DbObjectComposite> rows = DbObjectComposite.Load("AV_Folders", "FolderId", "FolderName", "ReaderKey=? AND isDeleted=0", ReaderKey);
			// When several folders share the key, the first row is used.
			return rows.Count == 0 ? null : new Portfolio(rows[0]);
		}

		public static IPortfolio GetPortfolio(int PortfolioId)
		{
			DbObjectComposite row = DbObjectComposite.LoadById("AV_Folders", "FolderId", "FolderName", PortfolioId);
			return row == null ? null : new Portfolio(row);
		}

		public static IPortfolioItem GetPortfolioItem(int PortfolioItemId)
		{
			DbObjectComposite row = DbObjectComposite.LoadById("AV_FolderContent", "FolderContentId", "FolderContentTitle", PortfolioItemId);
			if (row == null) return null;
			IPortfolio folder = GetPortfolio(row.GetInt("FolderId"));
			// When the folder row is gone, the survey id is 0, so the item's shortcuts are then
			// looked up under survey 0.
			return new PortfolioItem(row, folder == null ? 0 : folder.SurveyId);
		}
	}
}
