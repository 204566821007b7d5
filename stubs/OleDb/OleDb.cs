// Stand-in for System.Data.OleDb (the Access/Jet engine cannot run here): the connection, command,
// parameter and reader that 008_vote calls, handing the given SQL and its ? parameters to SQLite
// (Mono.Data.Sqlite), with the .Mdb file named by "data Source=" as the SQLite file. A missing file
// is made from the .sql text of the same name beside it.
using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection : IDisposable
	{
		internal SqliteConnection Sqlite;
		readonly string _file;

		public OleDbConnection(string connectionString)
		{
			foreach (string part in connectionString.Split(';'))
			{
				int eq = part.IndexOf('=');
				if (eq > 0 && part.Substring(0, eq).Trim().Equals("data source", StringComparison.OrdinalIgnoreCase))
					_file = part.Substring(eq + 1).Trim();
			}
		}

		public void Open()
		{
			string schema = Path.ChangeExtension(_file, ".sql");
			bool create = !File.Exists(_file) && File.Exists(schema);
			if (!create && !File.Exists(_file))
				throw new OleDbException("Could not find file '" + _file + "'.");
			Sqlite = new SqliteConnection("Data Source=" + _file);
			Sqlite.Open();
			if (create)
				using (var command = new SqliteCommand(File.ReadAllText(schema), Sqlite))
					command.ExecuteNonQuery();
		}

		public void Close()
		{
			if (Sqlite != null)
				Sqlite.Dispose();
			Sqlite = null;
		}

		public void Dispose() { Close(); }
	}

	public class OleDbException : Exception
	{
		public OleDbException(string message) : base(message) { }
	}

	public class OleDbParameter
	{
		public string ParameterName;
		public object Value;

		public OleDbParameter(string name, object value)
		{
			ParameterName = name;
			Value = value;
		}
	}

	public class OleDbParameterCollection : List<OleDbParameter>
	{
		public new OleDbParameter Add(OleDbParameter parameter)
		{
			base.Add(parameter);
			return parameter;
		}
	}

	public class OleDbCommand : IDisposable
	{
		readonly string _sql;
		readonly OleDbConnection _connection;
		public readonly OleDbParameterCollection Parameters = new OleDbParameterCollection();

		public OleDbCommand(string sql, OleDbConnection connection)
		{
			_sql = sql;
			_connection = connection;
		}

		SqliteCommand Create()
		{
			var command = new SqliteCommand(_sql, _connection.Sqlite);
			// Parameters are positional (?), in the order they were added.
			foreach (OleDbParameter p in Parameters)
				command.Parameters.Add(new SqliteParameter { Value = p.Value ?? DBNull.Value });
			return command;
		}

		public OleDbDataReader ExecuteReader()
		{
			using (SqliteCommand command = Create())
				return new OleDbDataReader(command.ExecuteReader());
		}

		public int ExecuteNonQuery()
		{
			using (SqliteCommand command = Create())
				return command.ExecuteNonQuery();
		}

		public void Dispose() { }
	}

	public class OleDbDataReader : IDisposable
	{
		readonly SqliteDataReader _reader;

		internal OleDbDataReader(SqliteDataReader reader) { _reader = reader; }

		public bool Read() { return _reader.Read(); }

		public object this[string name] { get { return _reader[name]; } }

		public void Close() { _reader.Close(); }

		public void Dispose() { Close(); }
	}
}
