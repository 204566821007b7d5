using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using SyvonixCommon;

namespace SyvonixDAL
{
	/// <summary>
	/// One row of a table: its id and name fields, and every column's value by name.
	/// </summary>
	public class DbObjectComposite : IDbObject
	{
		private readonly Hashtable m_Values = new Hashtable(StringComparer.OrdinalIgnoreCase);

		public string TableName { get; private set; }
		public string FieldId { get; private set; }
		public string FieldName { get; private set; }
		/// <summary>The table's columns, as given by the caller (may be null).</summary>
		public DataTable Schema { get; private set; }

		/// <summary>The current row of the reader.</summary>
		public DbObjectComposite(string TableName, string FieldId, string FieldName, DataTable Schema, IDataReader Reader)
		{
			this.TableName = TableName;
			this.FieldId = FieldId;
			this.FieldName = FieldName;
			this.Schema = Schema;
			for (int i = 0; i < Reader.FieldCount; i++)
				m_Values[Reader.GetName(i)] = Reader.IsDBNull(i) ? null : Reader.GetValue(i);
		}

		public int Id
		{
			get { return GetInt(FieldId); }
		}

		public string Name
		{
			get { return GetString(FieldName); }
		}

		/// <summary>The value of a column, null when NULL or missing.</summary>
		public object this[string Column]
		{
			get { return m_Values[Column]; }
		}

		public int GetInt(string Column) { return Converter.ToInt(this[Column]); }
		public bool GetBool(string Column) { return GetInt(Column) != 0; }
		public double GetDouble(string Column) { object v = this[Column]; return v == null ? 0 : Convert.ToDouble(v); }
		public string GetString(string Column) { object v = this[Column]; return v == null ? string.Empty : v.ToString(); }

		/// <summary>The rows of a table that meet the condition (SQL with '?' parameters), in the order of the id.</summary>
		public static List<DbObjectComposite> Load(string TableName, string FieldId, string FieldName, string Where, params object[] Parameters)
		{
			return LoadOrdered(TableName, FieldId, FieldName, Where, FieldId, Parameters);
		}

		/// <summary>The rows of a table that meet the condition, in the order given.</summary>
		public static List<DbObjectComposite> LoadOrdered(string TableName, string FieldId, string FieldName, string Where, string OrderBy, params object[] Parameters)
		{
			List<DbObjectComposite> rows = new List<DbObjectComposite>();
			using (Query q = QueryFactory.GetQuery())
			{
				if (q.LastException != null) return rows;
				IDataReader dr = q.GetReader("SELECT * FROM " + TableName + (string.IsNullOrEmpty(Where) ? "" : " WHERE " + Where) + " ORDER BY " + OrderBy, Parameters);
				if (dr == null) return rows;
				using (dr)
					while (dr.Read())
						rows.Add(new DbObjectComposite(TableName, FieldId, FieldName, null, dr));
			}
			return rows;
		}

		/// <summary>The row of this id, null when there is none.</summary>
		public static DbObjectComposite LoadById(string TableName, string FieldId, string FieldName, int Id)
		{
			List<DbObjectComposite> rows = Load(TableName, FieldId, FieldName, FieldId + "=?", Id);
			return rows.Count > 0 ? rows[0] : null;
		}
	}

	/// <summary>An object made from a row of the product's database.</summary>
	public class DbObject : IDbObject
	{
		protected DbObjectComposite Row;

		public DbObject() { Name = string.Empty; }

		public DbObject(DbObjectComposite Row)
		{
			this.Row = Row;
			Id = Row.Id;
			Name = Row.Name;
		}

		public int Id { get; set; }
		public string Name { get; set; }
		public bool IsDeleted { get; set; }
	}
}
