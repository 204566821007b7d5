namespace SyvonixDAL
{
	/// <summary>A database by name, with its connection string (SQLite: "Data Source=file").</summary>
	public class DatabaseSettings
	{
		public DatabaseSettings(string Name, string ConnectionString)
		{
			this.Name = Name;
			this.ConnectionString = ConnectionString;
		}

		public string Name { get; private set; }
		public string ConnectionString { get; private set; }
	}
}
