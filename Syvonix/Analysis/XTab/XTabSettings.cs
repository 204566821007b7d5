using System.Collections.Generic;
using SyvonixCommon;
using SyvonixDAL;
using SyvonixUsers;

namespace Analysis.XTab
{
	/// <summary>The settings of a cross-tab (AV_Settings): its calculations and layout.</summary>
	public interface IXTabSettings : IDbObject
	{
		bool IsDeleted { get; }
		ICalculationCollection Calculations { get; set; }
		MergeOptions MergeOptions { get; }
	}

	public interface IXTabSettingsCollection : IObjectCollection<IXTabSettings> { }

	public class XTabSettingsCollection : ObjectCollection<IXTabSettings>, IXTabSettingsCollection { }

	public class XTabSettings : DbObject, IXTabSettings
	{
		/// <summary>The default settings: the default calculations, totals shown.</summary>
		public XTabSettings()
		{
			Calculations = CalculationFactory.GetDefaultCollection();
			MergeOptions = new MergeOptions();
			MergeOptions.Totals.Row.Visible = MergeOptions.Totals.Column.Visible = true;
		}

		/// <summary>Settings stored: the calculation codes selected (Calculations, separated by ';'), the totals (ShowTotalRow, ShowTotalColumn).</summary>
		public XTabSettings(DbObjectComposite Row) : this()
		{
			this.Row = Row;
			Id = Row.Id;
			Name = Row.Name;
			IsDeleted = Row.GetBool("isDeleted");
			List<string> codes = new List<string>(Row.GetString("Calculations").Split(';'));
			foreach (ICalculation c in Calculations) c.IsSelected = codes.Contains(c[eSubCalculationIndex.Main].CalculationCode.ToString());
			MergeOptions.Totals.Row.Visible = Row.GetBool("ShowTotalRow");
			MergeOptions.Totals.Column.Visible = Row.GetBool("ShowTotalColumn");
		}

		public ICalculationCollection Calculations { get; set; }
		public MergeOptions MergeOptions { get; private set; }
	}

	public static class XTabSettingsFactory
	{
		public static IXTabSettings GetSettings()
		{
			return new XTabSettings();
		}

		public static IXTabSettings GetSettings(int SettingsId)
		{
			DbObjectComposite row = DbObjectComposite.LoadById("AV_Settings", "SettingsId", "Caption", SettingsId);
			return row == null ? null : new XTabSettings(row);
		}

		public static IXTabSettingsCollection GetCollection(User MyUser)
		{
			XTabSettingsCollection c = new XTabSettingsCollection();
			foreach (DbObjectComposite row in DbObjectComposite.Load("AV_Settings", "SettingsId", "Caption", "isDeleted=0"))
				c.Add(new XTabSettings(row));
			return c;
		}
	}
}
