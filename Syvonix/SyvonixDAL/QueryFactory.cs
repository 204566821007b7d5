using SyvonixCommon;

namespace SyvonixDAL
{
	public static class QueryFactory
	{
		/// <summary>A query on the product's database, from the ConnectionString setting.</summary>
		public static Query GetQuery()
		{
			return GetQuery(AppSettings.GetInstance()[AppSettings.eKey.ConnectionString]);
		}

		/// <summary>A query that has opened the connection; LastException tells what failed.</summary>
		public static Query GetQuery(string ConnectionString)
		{
			return new Query(ConnectionString);
		}
	}
}
