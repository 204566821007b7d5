/*
 * Loads the cross-tab table styles: TabStyleFactory wraps each row that DbObjectComposite.Load
 * returns for AV_TabStyles under isDeleted=0 in a TabStyle, which takes all its data from the
 * DbObject base.
 */
using SyvonixCommon;
using SyvonixDAL;
using SyvonixUsers;

namespace SyvonixStyleSheet
{
	/// <summary>A style of the cross-tab tables (AV_TabStyles).</summary>
	public interface ITabStyle : IDbObject { }

	public interface ITabStyleCollection : IObjectCollection<ITabStyle> { }

	public class TabStyleCollection : ObjectCollection<ITabStyle>, ITabStyleCollection { }

	public class TabStyle : DbObject, ITabStyle
	{
		public TabStyle(DbObjectComposite Row) : base(Row) { }
	}

	public static class TabStyleFactory
	{
		public static ITabStyleCollection GetCollection(User MyUser)
		{
			TabStyleCollection c = new TabStyleCollection();
			foreach (DbObjectComposite row in DbObjectComposite.Load("AV_TabStyles", "TabStyleId", "Name", "isDeleted=0"))
				c.Add(new TabStyle(row));
			return c;
		}
	}
}
