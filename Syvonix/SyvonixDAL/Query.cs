using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace SyvonixDAL
{
	/// <summary>
	/// Runs SQL on the product's database (SQLite). The connection string names the database file;
	/// a relative file is in the application's folder, and a missing one is made from the SQL text of the same name with ".sql" beside it.
	/// </summary>
	public class Query : IDisposable
	{
		private SqliteConnection m_Connection;

		/// <summary>What failed last, null when the last call succeeded.</summary>
		public Exception LastException { get; private set; }

		public Query(string ConnectionString)
		{
			try
			{
				var builder = new SqliteConnectionStringBuilder(ConnectionString);
				string file = builder.DataSource;
				// A relative file is in the application's folder.
				if (!Path.IsPathRooted(file))
					builder.DataSource = file = Path.Combine(SyvonixCommon.AppContext.ApplicationPath ?? ".", file);
				string schema = Path.ChangeExtension(file, ".sql");
				bool create = !File.Exists(file) && File.Exists(schema);
				if (!create && !File.Exists(file))
					throw new FileNotFoundException("The database file does not exist.", file);
				m_Connection = new SqliteConnection(builder.ConnectionString);
				m_Connection.Open();
				if (create)
					Execute(File.ReadAllText(schema));
			}
			catch (Exception e)
			{
				LastException = e;
			}
		}

		public SqliteConnection Connection
		{
			get { return m_Connection; }
		}

		/// <summary>Doubles the quotes of a value put in a SQL string.</summary>
		public static string FormatString(string Value)
		{
			return Value == null ? string.Empty : Value.Replace("'", "''");
		}

		private SqliteCommand CreateCommand(string Sql, object[] Parameters)
		{
			SqliteCommand command = m_Connection.CreateCommand();
			command.CommandText = Sql;
			foreach (object value in Parameters)
				command.Parameters.Add(new SqliteParameter { Value = value ?? DBNull.Value });
			return command;
		}

		/// <summary>Runs SQL that returns no rows; -1 on failure (see LastException).</summary>
		public int Execute(string Sql, params object[] Parameters)
		{
			LastException = null;
			try
			{
				using (SqliteCommand command = CreateCommand(Sql, Parameters))
					return command.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				LastException = e;
				return -1;
			}
		}

		/// <summary>A reader on the rows; null on failure (see LastException).</summary>
		public IDataReader GetReader(string Sql, params object[] Parameters)
		{
			LastException = null;
			try
			{
				using (SqliteCommand command = CreateCommand(Sql, Parameters))
					return command.ExecuteReader();
			}
			catch (Exception e)
			{
				LastException = e;
				return null;
			}
		}

		/// <summary>The rows in a table; null on failure (see LastException).</summary>
		public DataTable GetSchemaTable(string Sql, params object[] Parameters)
		{
			IDataReader reader = GetReader(Sql, Parameters);
			if (reader == null)
				return null;
			using (reader)
			{
				var table = new DataTable();
				table.Load(reader);
				return table;
			}
		}

		public void Dispose()
		{
			if (m_Connection != null)
				m_Connection.Dispose();
		}
	}
}
