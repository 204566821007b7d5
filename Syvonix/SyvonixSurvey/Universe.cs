using SyvonixCommon;
using SyvonixDAL;
using SyvonixUsers;

namespace SyvonixSurvey
{
	/// <summary>A universe: the sub-population that the percentages of a cross-tab are based on.</summary>
	public interface IUniverse
	{
		int Id { get; }
		string Name { get; }
	}

	public interface IUniverseCollection : IObjectCollection<IUniverse> { }

	public class UniverseCollection : ObjectCollection<IUniverse>, IUniverseCollection { }

	public class Universe : DbObject, IUniverse
	{
		public Universe(DbObjectComposite Row) : base(Row) { }
	}

	/// <summary>Gives the universes: the sub-populations (AV_Survey_SubPopulations) marked IsUniverse, or any sub-population by its id.</summary>
	public static class UniverseFactoty
	{
		public static IUniverse GetUniverse(int SubPopulationId)
		{
			DbObjectComposite row = DbObjectComposite.LoadById("AV_Survey_SubPopulations", "SubPopulationId", "Caption", SubPopulationId);
			return row == null || row.GetBool("isDeleted") ? null : new Universe(row);
		}

		public static IUniverseCollection GetCollection(int SurveyId, User MyUser)
		{
			UniverseCollection c = new UniverseCollection();
			foreach (DbObjectComposite row in DbObjectComposite.Load("AV_Survey_SubPopulations", "SubPopulationId", "Caption", "SurveyId=? AND isDeleted=0 AND IsUniverse=1", SurveyId))
				c.Add(new Universe(row));
			return c;
		}
	}
}
