using System;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Web;
namespace Jurassic.Project.Platform.WebControls
{
	/// <summary>
	/// UserTable,用户表
	/// </summary>
	public class UserTable
	{
		//表名
		private string _tablename=null;
		//表的Code
		private string _tablecode=null;
		//表主键
		private string _tableid=null;

		//用户要显示的第1个SQL
		private string _SQL1=null;
		//用户要显示的第2个SQL
		private string _SQL2=null;
		//用户要显示的第3个SQL
		private string _SQL3=null;
		//用户字段集
		FieldColletions _FieldColletions=new FieldColletions();

		/// <summary>
		/// 默认构造函数
		/// </summary>
		public UserTable()
		{
		}
		/// <summary>
		/// 构造函数
		/// </summary>
		public UserTable(string Name)
		{
			_tablename = Name;
		}

		/// <summary>
		/// 表名
		/// </summary>
		public string TableName
		{
			get
			{
				return _tablename;
			}
			set
			{
				_tablename = value;
			}
		}
		/// <summary>
		/// 表的Code
		/// </summary>
		public string TableCode
		{
			get
			{
				return _tablecode;
			}
			set
			{
				_tablecode = value;
			}
		}
		/// <summary>
		/// 表ID
		/// </summary>
		public string TableID
		{
			get
			{
				return _tableid;
			}
			set
			{
				_tableid = value;
			}
		}
		/// <summary>
		/// 用户的第1个SQL
		/// </summary>
		public string SQL1
		{
			get
			{
				return _SQL1;
			}
			set
			{
				_SQL1 = value;
			}
		}
		/// <summary>
		/// 用户的第2个SQL
		/// </summary>
		public string SQL2
		{
			get
			{
				return _SQL2;
			}
			set
			{
				_SQL2 = value;
			}
		}
		/// <summary>
		/// 用户的第3个SQL
		/// </summary>
		public string SQL3
		{
			get
			{
				return _SQL3;
			}
			set
			{
				_SQL3 = value;
			}
		}

		/// <summary>
		/// 字段集合
		/// </summary>
		public FieldColletions Fields
		{
			// Read-only: the collection is created with the table and only changed in place.
			get
			{
				return _FieldColletions;
			}
		}


	}

	/// <summary>
	/// 用户字段集合
	/// </summary>
	public class FieldColletions
	{		
		/// <summary>
		/// 字段集合
		/// </summary>
		private System.Collections.ArrayList _FieldList = new ArrayList();
		/// <summary>
		/// Fields marked by Delete. They stay in _FieldList until UpdateChange, so indexes and
		/// Count do not move while a batch of deletions is marked.
		/// </summary>
		private System.Collections.ArrayList _DeleteFieldList = new ArrayList();

		/// <summary>
		/// 字段列表
		/// </summary>
		public UserField this[int Index]
		{
			get
			{
				return (UserField)_FieldList[Index];
			}
		}
		/// <summary>
		/// 增加一个空的UserField
		/// </summary>
		/// <returns>返回UserField</returns>
		public UserField Add()
		{
			UserField aField=new UserField();
			_FieldList.Add(aField);
			return aField;
		}
		/// <summary>
		/// 增加一个UserField
		/// </summary>
		/// <param name="FieldName"> 字段名称</param>
		/// <returns> 返回UserField</returns>
		public UserField Add(string FieldName)
		{
			UserField aField=new UserField(FieldName);
			_FieldList.Add(aField);
			return aField;
		}
		/// <summary>
		/// 增加一个用户字段
		/// </summary>
		public void Add(UserField aField)
		{
			_FieldList.Add(aField);
		}

		/// <summary>
		/// 删除一个UserField，不过在执行UpdateChange之后才起作用
		/// </summary>
		/// <param name="Index"> 要删除的UserField的索引值</param>
		public void Delete(int Index)
		{
			// Only marks the field; Count and every index stay the same until UpdateChange. An
			// out-of-range index throws here.
			_DeleteFieldList.Add(_FieldList[Index]);
		}

		public void Clear()
		{
			// Pending deletions are dropped too, so a later UpdateChange removes nothing.
			_FieldList.Clear();
			_DeleteFieldList.Clear();
		}
		/// <summary>
		/// 更新列表
		/// </summary>
		public void UpdateChange()
		{
			// Removes by reference: a field marked twice is removed once, and the second Remove
			// finds nothing.
			for(int i=0 ; i < _DeleteFieldList.Count ; i++)
				_FieldList.Remove(_DeleteFieldList[i]);

			_DeleteFieldList.Clear();
		}

		/// <summary>
		/// 字段数量
		/// </summary>
		public int Count
		{
			get
			{
				return _FieldList.Count;
			}
		}


	}

	/// <summary>
	/// 用户表集合
	/// </summary>
	public class TableColletions
	{

		/// <summary>
		/// 集合
		/// </summary>
		private ArrayList _TableList = new ArrayList();

		/// <summary>
		/// 用户表列表
		/// </summary>
		public UserTable this[int Index]
		{
			get
			{
				return (UserTable)_TableList[Index];
			}
		}
		/// <summary>
		/// 增加一个空的用户表
		/// </summary>
		/// <returns>返回值是用户表</returns>
		public UserTable Add()
		{
			UserTable aTable=new UserTable();
			_TableList.Add(aTable);
			return aTable;
		}
		/// <summary>
		/// 增加一个新的用户表
		/// </summary>
		/// <returns> 返回用户表</returns>
		public UserTable Add(string TableName)
		{
			UserTable aTable=new UserTable(TableName);
			_TableList.Add(aTable);
			return aTable;
		}

		public void Add(UserTable aTable)
		{
			_TableList.Add(aTable);
		}

		public void Delete(int Index)
		{
			// Removes at once, unlike FieldColletions.Delete, so every later table moves down one
			// index. Remove matches by reference, so if the same table was added twice its first
			// occurrence goes.
			_TableList.Remove(_TableList[Index]);
		}

		public void Clear()
		{
			_TableList.Clear();
		}


		/// <summary>
		/// 用户表的数量
		/// </summary>
		public int Count
		{
			get
			{
				return _TableList.Count;
			}
		}


	}
	
}
