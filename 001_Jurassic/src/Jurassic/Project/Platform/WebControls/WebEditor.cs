/*
 * Edits a UserTable's field list in the browser and applies the edits on postback. The table is
 * kept in Session under a GUID key that travels in a hidden form field, so each postback
 * reattaches to the same object. LoadPostData parses the posted XML and forces
 * CreateChildControls, which restores the table, runs Save to apply the Add, Modify and Delete
 * rows, then calls Builder, which subclasses override.
 */
using System;
using System.Xml;
using System.Web.SessionState;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
namespace Jurassic.Project.Platform.WebControls
{
	/// <summary>
	/// 常规列表
	/// </summary>
	public class WebEditor:WebControl,IPostBackEventHandler,IPostBackDataHandler
	{
		//利用此参数建立二层的WebEdit编辑表
		UserTable _Table;
		//本编辑器在Session中保存编辑表所用的键
		string _SessionKey;
		/// <summary>
		/// Holds the last posted edit document; until a postback supplies one it is empty, so Save
		/// finds no rows.
		/// </summary>
		System.Xml.XmlDocument _XmlDoc = new XmlDocument();
		//已保存过的回传数据, 同一份只保存一次
		XmlDocument _SavedDoc;

		/// <summary>
		/// 构造函数
		/// </summary>
		public WebEditor(UserTable table)
		{
			_Table = table;
		}

		protected override void  AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender (writer);
			// Tells the client behavior which hidden field receives the edit document.
			writer.AddAttribute("DataControlName" , UniqueID + "_Data");
			writer.AddStyleAttribute("behavior" , @"url(WebEditor.htc)");
			writer.AddStyleAttribute("visibility" , "hidden");

			Page.RegisterHiddenField(UniqueID + "_Data" , "");
			// Sends the session key back on the next postback; CreateChildControls sets
			// _SessionKey before rendering.
			Page.RegisterHiddenField(UniqueID + "_Key" , _SessionKey);
			
		}

		protected override void CreateChildControls()
		{
			base.CreateChildControls ();
			if (Page.IsPostBack)
			{
				// On postback the constructor's table is replaced by the one stored on the first
				// request; a missing key gives null here.
				_SessionKey = Page.Request.Form[UniqueID + "_Key"];
				_Table = (UserTable)Page.Session["UserTable" + _SessionKey] ;
			}
			else
			{
				_SessionKey = Guid.NewGuid().ToString();
				Page.Session["UserTable" + _SessionKey] = _Table  ;
			}

			// Save runs before Builder so the editor is built from the table with the posted
			// changes applied.
			Save();

			//构建编辑器
			Builder(_Table);
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender (e);

			// Register our "need to handle postback events" interest.
			Page.RegisterRequiresPostBack(this);

			// Called only so the page emits its postback script; the returned reference is
			// discarded.
			Page.GetPostBackClientEvent(this , "Save");


		}

		#region Editor 

		/// <summary>
		/// 构建编辑器
		/// </summary>
		/// <param name="UsTab"></param>
		protected virtual void Builder(UserTable UsTab)
		{
			//父类并不知个编辑器的构建过程
		}

		#endregion

		#region Save
		/// <summary>
		/// 数据保存
		/// </summary>
		public virtual void Save()
		{
			// Compares references, so a document already applied is skipped and repeated calls in
			// one request change nothing.
			if (_SavedDoc == _XmlDoc)
				return;
			_SavedDoc = _XmlDoc;
			//处理新增加的

			System.Xml.XmlNodeList rows = _XmlDoc.SelectNodes("root/data/row[@state='Add']");
			for(int i =0 ; i < rows.Count ; i++)
			{

				XmlNode row	= rows[i];
				int ColumnCount = row.ChildNodes.Count ;
				UserField aField =new UserField();
				// New fields are appended, so the indexes used by the Modify and Delete rows below
				// still point at the same existing fields.
				aField.UserTableID = _Table.TableID ;
				_Table.Fields.Add(aField);
				for(int j = 0 ; j < ColumnCount ; j++)
				{
					XmlNode col = row.ChildNodes[j];
					string	FieldName	= col.Attributes.GetNamedItem("fieldname").Value;

					object Value = col.InnerText.Trim();
					// The fieldname attribute names a UserField property; a name matching no
					// property, or text ChangeType cannot convert, is dropped silently by the
					// catch.
					System.Reflection.PropertyInfo thisPropertyInfo =aField.GetType().GetProperty(FieldName);
					//修改转换程序，因为存入字符串而不知道对应多少和日期。
					try
					{
						object PropertyValue = System.Convert.ChangeType(Value , thisPropertyInfo.PropertyType);
						thisPropertyInfo.SetValue(aField,  PropertyValue , null);
					}
					catch{}
				}
			}


			//处理被修改过的记录
			rows = _XmlDoc.SelectNodes("root/data/row[@state='Modify']");
			for(int i =0 ; i < rows.Count ; i++)
			{

				XmlNode row	= rows[i];
				int ColumnCount = row.ChildNodes.Count ;
				
				for(int j = 0 ; j < ColumnCount ; j++)
				{
					XmlNode col = row.ChildNodes[ j ];
					//根据索引找到要修改的记录
					int OldKey	= int.Parse(row.Attributes.GetNamedItem("oldkey").Value);
					// oldkey is the field's index in the list; rows with an index outside the list
					// are skipped.
					if (OldKey < 0 || OldKey >= _Table.Fields.Count)
						continue;
					string	FieldName	= col.Attributes.GetNamedItem("fieldname").Value;

					UserField aField = (UserField)_Table.Fields[OldKey];
					object Value = col.InnerText.Trim();
					
					System.Reflection.PropertyInfo thisPropertyInfo =aField.GetType().GetProperty(FieldName);
					
					//修改转换程序，因为存入字符串而不知道对应多少和日期。
					try
					{
						object PropertyValue = System.Convert.ChangeType(Value ,	thisPropertyInfo.PropertyType  );
						thisPropertyInfo.SetValue(aField,  PropertyValue , null  );
					}
					catch{}
				}
			}

			//处理要删除的记录
			rows = _XmlDoc.SelectNodes("root/data/row[@state='Delete']");
			for(int i =0 ; i < rows.Count ; i++)
			{

				XmlNode row	= rows[i];
				//根据索引删除找到要删除的记录
				int OldKey	= int.Parse(row.Attributes.GetNamedItem("oldkey").Value);
				if (OldKey < 0 || OldKey >= _Table.Fields.Count)
					continue;
				// Delete only queues, so indexes refer to the original list until UpdateChange:
				// deleting keys 1 and 2 of four fields leaves the first and fourth.
				_Table.Fields.Delete(OldKey);
			}
			//更新，完成操作
			_Table.Fields.UpdateChange();
		}

		#endregion Save

		/// <summary>
		/// 编辑器建立
		/// </summary>
		/// <param name="cell">
		/// 编辑器输出位置</param>
		/// <param name="Editor">
		/// 编辑器</param>
		/// <param name="EditorType">
		/// 编辑器类型</param>
		public void CreateEditor(TableCell cell, WebControl Editor ,string EditorType)
		{
			// The cell records the editor type and the ID the editor control has at this call.
			cell.Attributes.Add("EditorType" , EditorType);
			
			Editor.Style.Add("display","none");
			this.Controls.Add(Editor);
			cell.Attributes.Add("EditorID" , Editor.ID);
		}


		#region IPostBackEventHandler 成员

		/// <summary>
		/// 用户回传的事件处理函数
		/// </summary>
		/// <param name="eventArgument"></param>
		public void RaisePostBackEvent(string eventArgument)
		{
		}

		
		#endregion

		#region IPostBackDataHandler 成员

		/// <summary>
		/// 用户回传的事件处理函数
		/// </summary>
		public void RaisePostDataChangedEvent()
		{
		}
		/// <summary>
		/// 用户回传的事件处理函数
		/// </summary>
		/// <param name="postDataKey"></param>
		/// <param name="postCollection"></param>
		/// <returns></returns>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			bool PostDataChanged = false;

			string strValue = postCollection[UniqueID + "_Data"];

			//通过模拟共生事件获得数据
			if (strValue != null && strValue != "")
				if(PostDataChanged.ToString().ToUpper() != strValue.ToUpper())
				{
					_XmlDoc = new System.Xml.XmlDocument();
					// With no resolver, external DTDs and entities named in the posted text are
					// not fetched.
					_XmlDoc.XmlResolver = null;
					string strDecodeData = HttpUtility.UrlDecode(strValue , System.Text.Encoding.Default);
					_XmlDoc.LoadXml(strDecodeData);
					// If child controls are not created yet, this runs CreateChildControls, which
					// applies the new document through Save.
					EnsureChildControls() ;
				}
			// Returning false means the page never calls RaisePostDataChangedEvent.
			return false;
		}
		#endregion

		#region property
		/// <summary>
		/// 变化后的新数据
		/// </summary>
		public XmlDocument NewData	
		{
			get
			{
				return _XmlDoc;
			}
		}

		/// <summary>
		/// 编辑的表
		/// </summary>
		public UserTable aTable
		{
			get
			{
				return _Table;
			}
		}

#endregion property
	
}
}
