using SyvonixCommon;
using SyvonixDAL;
using SyvonixUsers;

namespace SyvonixChart
{
	/// <summary>A chart template (AV_ChartTemplates): how a cross-tab is drawn as a chart.</summary>
	public interface IChartTemplate : IDbObject
	{
		bool IsDeleted { get; }
		/// <summary>The chart type (e.g. "Column", "Bar", "Pie").</summary>
		string ChartType { get; }
	}

	public interface IChartTemplateCollection : IObjectCollection<IChartTemplate> { }

	public class ChartTemplateCollection : ObjectCollection<IChartTemplate>, IChartTemplateCollection { }

	public class ChartTemplate : DbObject, IChartTemplate
	{
		public ChartTemplate() { ChartType = "Column"; }

		public ChartTemplate(DbObjectComposite Row) : base(Row)
		{
			IsDeleted = Row.GetBool("isDeleted");
			ChartType = Row.GetString("ChartType");
		}

		public string ChartType { get; set; }
	}

	public static class ChartTemplateFactory
	{
		/// <summary>A new template, not stored.</summary>
		public static IChartTemplate GetChartTemplate()
		{
			return new ChartTemplate();
		}

		public static IChartTemplate GetChartTemplate(int ChartTemplateId)
		{
			DbObjectComposite row = DbObjectComposite.LoadById("AV_ChartTemplates", "ChartTemplateId", "Name", ChartTemplateId);
			return row == null ? null : new ChartTemplate(row);
		}

		public static IChartTemplateCollection GetChartTemplateCollection(User MyUser)
		{
			ChartTemplateCollection c = new ChartTemplateCollection();
			foreach (DbObjectComposite row in DbObjectComposite.Load("AV_ChartTemplates", "ChartTemplateId", "Name", "isDeleted=0"))
				c.Add(new ChartTemplate(row));
			return c;
		}
	}
}
