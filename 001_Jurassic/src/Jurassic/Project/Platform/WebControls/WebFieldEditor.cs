/*
 * Builds server-side HTML table layouts for viewing the field definitions of user tables.
 * WebFieldEditor reads the UserField properties that carry an EditTagAttribute and turns them into
 * three tables. One holds the column headers, one has a row per field, and one numbers the rows.
 * It places them in nested spans inside a two-by-two container table. WebPropertyEditor branches
 * on the "Type" query string. When it is not "Child", it builds a menu with one entry per table in
 * its collection and adds an iframe control, a client behavior and a hidden data field. When it is
 * "Child", it adds a WebFieldEditor for the table whose index arrives in "Params".
 */
using System.Web.UI.WebControls;
using System.Web.UI;
using System;
using System.Reflection;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Collections.Specialized;

namespace Jurassic.Project.Platform.WebControls
{
	public class WebFieldEditor : WebEditor
	{
		public WebFieldEditor(UserTable table):base(table)
		{ 
		}
		/// <summary>
		/// Builds the header, body and row-number tables for UsTab.Fields and adds the finished
		/// container table as this control's only child.
		/// </summary>
		protected override  void Builder(UserTable UsTab)
		{
			WebTable WebTableHeader = new WebTable();
			TableRow trow =  new TableRow();
			trow.Height = 16;
			TableCell tCell=null;
			Type strucType = typeof(UserField);
			// The header loop and the body loop both walk this same array with the same attribute
			// filter, so header cell k and data cell k always describe the same property.
			PropertyInfo[] pInfos =strucType.GetProperties();
			for( int i =0; i < pInfos.Length ; i++)
			{
				
				//GetAttribute
				object[] attributes = pInfos[i].GetCustomAttributes(typeof(EditTagAttribute),false);
				if(attributes.Length>=1)
				{
					string txt = (attributes[0] as EditTagAttribute).ShowTag;
					tCell = new TableCell();
					tCell.Text=txt;
					tCell.VerticalAlign=VerticalAlign.Middle;
					tCell.HorizontalAlign=HorizontalAlign.Center;
					// Each header cell carries the property name as a rendered HTML attribute,
					// alongside its display text.
					tCell.Attributes.Add("PropertyName",pInfos[i].Name);
					trow.Cells.Add(tCell);
				}
			}
			WebTableHeader.Rows.Add(trow);

			WebTable ctable =new WebTable();
			WebTable table =new WebTable();

			int len = UsTab.Fields.Count;
			for(int i =0; i< len ; i++)
			{
				UserField field = UsTab.Fields[i];
				trow =  new TableRow();
				trow.Height = 16;

				for( int ij =0; ij < pInfos.Length ; ij++)
				{
					//GetAttribute
					object[] attributes = pInfos[ij].GetCustomAttributes(typeof(EditTagAttribute),false);
					if(attributes.Length>=1)
					{
						string txt = (attributes[0] as EditTagAttribute).ShowTag;
						tCell = new TableCell();
						// A property holding null is shown as an empty cell.
						object cellValue = pInfos[ij].GetValue(field,null);
						tCell.Text= cellValue==null ? "" : cellValue.ToString();
						// A value whose text is "-1" is also shown blank. For example, an int
						// property holding -1 renders as an empty cell instead of "-1".
						if(tCell.Text=="-1")
							tCell.Text=null;
						trow.Cells.Add(tCell);
					}
				}
				// ModelRowIndex is the zero-based position in UsTab.Fields, while the row-number
				// cell below shows the one-based value (field 0 is labelled "1").
				trow.Attributes.Add("ModelRowIndex",i.ToString());
				table.Rows.Add(trow);
				TableRow mrow =  new TableRow();
				mrow.Height = 16;
				TableCell mCell =  new TableCell();
				mCell.VerticalAlign=VerticalAlign.Middle;
				mCell.HorizontalAlign=HorizontalAlign.Center;
				mCell.Text=i+1+"";
				mrow.Cells.Add(mCell);
				ctable.Rows.Add(mrow);
				
				
			}
			ctable.BorderColor=System.Drawing.Color.Black;
			ctable.Style.Add("TABLE-LAYOUT","fixed");//why  it make column  be changed 
			ctable.Attributes.Add("Border","1");
			ctable.Style.Add("border-style","solid");
			ctable.Style.Add("width","100%");
			ctable.CellPadding=0;
			ctable.CellSpacing=0;
			ctable.Font.Size=9;
			ctable.ID=this.UniqueID+"_RowHeader";

			table.BorderColor=System.Drawing.Color.LightGray;
			table.Style.Add("TABLE-LAYOUT","fixed");//why  it make column  be changed 
			table.Attributes.Add("Border","1");
			table.Style.Add("border-style","solid");
			table.Style.Add("width","1000px");
			table.CellPadding=0;
			table.CellSpacing=0;
			table.Font.Size=9;
			table.ID=this.UniqueID+"_Table";

			
			WebTableHeader.BorderColor=System.Drawing.Color.Black;
			WebTableHeader.Style.Add("TABLE-LAYOUT","fixed");//why  it make column  be changed 
			WebTableHeader.Attributes.Add("Border","1");
			WebTableHeader.Style.Add("border-style","solid");
			WebTableHeader.Style.Add("width","1000px");
			WebTableHeader.CellPadding=0;
			WebTableHeader.CellSpacing=0;
			WebTableHeader.Font.Size=9;
			WebTableHeader.ID=this.UniqueID+"_HeaderTable";

			// The inner 100000px panel gives the header table room to lay out at its full width,
			// while this outer span, with hidden overflow, shows only its own box.
			Span ColHeader= new Span();//it include headtable
			ColHeader.Style.Add("height","100%");
			ColHeader.Style.Add("width","1px");
			ColHeader.Style.Add("overflow","hidden");
			
			Span RowHead= new Span();
			RowHead.Style.Add("width","100%");
			RowHead.Style.Add("height","1px");
			RowHead.Style.Add("overflow","hidden");

			Span HeadPanel = new Span();
			HeadPanel.Style.Add("width","100000px");
			HeadPanel.Controls.Add(WebTableHeader);

			ColHeader.Controls.Add(HeadPanel);
			ColHeader.ID= this.ID+"_ViewHeader";

			Span CHeadPanel = new Span();
			CHeadPanel.Style.Add("height","100000px");
			CHeadPanel.Controls.Add(ctable);

			RowHead.Controls.Add(CHeadPanel);
			RowHead.ID= this.ID+"_RowPanHeader";

			// Only this span uses overflow auto, so scrollbars appear around the body table and
			// not around the header or row-number panes.
			Span View = new Span();
			View.Style.Add("height","100%");
			View.Style.Add("width","1px");
			View.Style.Add("overflow","auto");
			View.Controls.Add(table);
			View.ID=this.ID+"_View";

			Span Left = new Span();
			Left.Style.Add("height","100%");
			Left.Style.Add("width","100%");
			Left.ID=this.ID+"_Corner";
			//the  other functional span.
			WebTable container = new WebTable();
			TableRow MainCellrow = new TableRow();
			TableRow SprRow = new TableRow(); 
			TableCell LTableC = new TableCell();
			TableCell RTableC = new TableCell();
			TableCell LSprTableC = new TableCell();
			TableCell RSprTableC = new TableCell();
			RTableC.VerticalAlign=VerticalAlign.Bottom;
			RSprTableC.VerticalAlign=VerticalAlign.Top;
			LSprTableC.VerticalAlign=VerticalAlign.Top;
			RTableC.Controls.Add(ColHeader);
			RSprTableC.Controls.Add(View);
			LTableC.Controls.Add(Left);
			LSprTableC.Controls.Add(RowHead);
			MainCellrow.Cells.AddRange(new TableCell[]{LTableC,RTableC});
			SprRow.Cells.AddRange(new TableCell[]{LSprTableC,RSprTableC});
			container.Rows.AddRange(new TableRow[]{MainCellrow,SprRow});
			container.CellPadding=0;
			container.CellSpacing=0;
			MainCellrow.BackColor=Color.FromArgb(0xcccccd);
			container.Style.Add("height","100%");
			container.Style.Add("width","100%");
			container.Attributes.Add("Border","0");
			MainCellrow.Height=16;
			LTableC.Width=25;
			this.Controls.Add(container);
		}

		public override void Save()
		{
			base.Save ();
		}
	}
	/// <summary>
	/// Renders as a DIV and takes part in postback data loading through the hidden field named
	/// UniqueID + "_Data".
	/// </summary>
	public class WebPropertyEditor : WebControl,IPostBackDataHandler ,IPostBackEventHandler
	{
		/// <summary>
		/// Filled by callers through the Tables property; menu entries and the "Params" index both
		/// refer to positions in this collection.
		/// </summary>
		private TableColletions _TableColletions  =new TableColletions();
        
		private TableCell MenuCell = null;
		private TableCell TableInfoCell = null;
		private WebEditor FieldEditor=null;
		public WebPropertyEditor():base("DIV")
		{
		}
		
		private void BuilderTableInfo()
		{
			// In "Child" mode the field editor is added straight to this control; otherwise an
			// iframe goes into TableInfoCell, which must already exist.
			if(this.Page.Request.QueryString["Type"]=="Child")
				BuilderFieldInfo();
			else
			{
				WebiFrameControl Table = new WebiFrameControl();
				Table.ID=this.UniqueID+"_Frame";
				TableInfoCell.Controls.Add(Table);
			}

		}
		/// <summary>
		/// when user click data editor ,you should hide menu info .
		/// </summary>
		private void BuilderFieldInfo()
		{
			// Params must be a decimal index into Tables; int.Parse throws on other text. Without
			// Params no editor is built and FieldEditor stays null.
			object Params = Page.Request.QueryString["Params"];
			if(Params!=null)
			{
				int index = int.Parse(Params.ToString());
				FieldEditor =new WebFieldEditor(Tables[index]);
				FieldEditor.ID=this.UniqueID+"_Editor";
				FieldEditor.Style.Add("width","100%");
				FieldEditor.Style.Add("height","360");
				FieldEditor.BorderColor=Color.Black;
				FieldEditor.BorderWidth=1;
				this.Controls.Add(FieldEditor);

			}
		}
		private void BuilderMenuInfo()
		{
			string iconstyle="BACKGROUND-POSITION: center center; DISPLAY: inline; BACKGROUND-ATTACHMENT: fixed; BACKGROUND-IMAGE: url(Source/ReSource/html.gif); WIDTH: 24px; BACKGROUND-REPEAT: no-repeat; HEIGHT: 16px";
			Panel Con = new Panel();
			Con.Attributes.CssStyle.Add("overflow","scroll");
			Con.Style.Add("width","100%");
			Con.Style.Add("height","100%");
			Con.BorderColor=Color.Black;
			Con.BorderWidth=1;
			Con.BorderStyle=BorderStyle.Solid;
			WebTable ConTable = new WebTable();
			ConTable.Style.Add("width","100%");
			ConTable.Style.Add("height","100%");
			ConTable.Style.Add("TABLE-LAYOUT","fixed");//why  it make column  be changed but not smaller.
			ConTable.Font.Size=9;
			int ColSize =1;
			// With ColSize 1, size equals the table count, so each table gets its own row with a
			// single cell.
			int size = _TableColletions.Count/ColSize;

			for(int i = 0 ; i< size ; i++)
			{
				TableRow row = new TableRow();
				row.Style.Add("height","30");
				for(int j =0 ; j < ColSize ; j++)
				{


					TableCell  cell = new TableCell();
					// If the index passes the last table the method returns at once, before Con is
					// added to MenuCell.
					if(i*ColSize+j > _TableColletions.Count-1)
						return ;
					Label ll = new Label();
					ll.Attributes.Add("style",iconstyle);
					ll.ID=this.UniqueID+"_Selector"+(i*ColSize+j);
					cell.Controls.Add(ll);
					Label text = new Label();
					text.Text = _TableColletions[i*ColSize+j].TableName;
					text.ID=this.UniqueID+"_Table"+(i*ColSize+j);
					cell.Controls.Add(text);
					// The icon and text labels point at each other through BrotherID, and both
					// name this control as their owner.
					ll.Attributes["BrotherID"]=text.ID;
					text.Attributes["BrotherID"]=ll.ID;
					ll.Attributes["OnwerID"]=this.UniqueID;

					text.Attributes["OnwerID"]=this.UniqueID;

					ll.Attributes["Pop"]="True";
					cell.BackColor=Color.FromArgb(0xf5f5f5);
					// TableID is the row number, which with one column per row equals the table's
					// index in the collection.
					cell.Attributes["TableID"]=i+"";
					 
					row.Cells.Add(cell);
				}
				ConTable.Rows.Add(row);
			}
			
			
			Con.Controls.Add(ConTable);
			MenuCell.Controls.Add(Con);
		}
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender (writer);
			// The hidden field registered here is the one LoadPostData reads back by the same
			// name.
			if(this.Page.Request.QueryString["Type"]!="Child")
			{
				writer.AddAttribute("DataControlName",this.UniqueID+"_Data");
				writer.AddStyleAttribute("behavior","url(WebPropertyEditor.htc)");
				this.Page.RegisterHiddenField(this.UniqueID+"_Data","");
			}

		}
		
		

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender (e);
			// Registering ensures LoadPostData runs on every postback, even when no posted key
			// matches this control's UniqueID.
			Page.RegisterRequiresPostBack(this);
			string ClientChange = Page.GetPostBackClientEvent(this,"Click");
		}
		protected override void CreateChildControls()
		{
			base.CreateChildControls ();
			WebTable container = new WebTable();
			container.Style.Add("width","100%");
			container.Style.Add("height","100%");
			container.CellPadding=0;
			container.CellSpacing=0;
			container.BorderWidth=1;
			// Both cells are created before the builder methods run, because those methods add
			// their controls into them.
			MenuCell = new TableCell();
			TableInfoCell = new TableCell();
			TableRow MenucolumnRow = new TableRow();
			MenuCell.Style.Add("width","200");
			if(this.Page.Request.QueryString["Type"]!="Child")
				BuilderMenuInfo();
			BuilderTableInfo();
			MenucolumnRow.Cells.AddRange(new TableCell[]{MenuCell,TableInfoCell});
			container.Rows.Add(MenucolumnRow);
			
			// In "Child" mode the container is dropped; only the editor added by BuilderFieldInfo
			// appears.
			if(this.Page.Request.QueryString["Type"]!="Child")
				this.Controls.Add(container);
		}

		/// <summary>
		/// Requires a field editor, which exists only after a "Child" request with Params;
		/// otherwise FieldEditor is null.
		/// </summary>
		public void UpateChange()
		{
			FieldEditor.Save();
		}
		/// <summary>
		/// Same precondition as UpateChange: FieldEditor must have been built from the "Params"
		/// index.
		/// </summary>
		public UserTable GetCurTable()
		{
			return FieldEditor.aTable;
		}
		
		public TableColletions Tables
		{
			get{return _TableColletions ;}
		}

		#region IPostBackDataHandler 成员

		public void RaisePostDataChangedEvent()
		{
		}

		/// <summary>
		/// Reads the hidden data field posted back and then ensures child controls exist. Returning
		/// true makes the page call RaisePostDataChangedEvent, which does nothing.
		/// </summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			bool SaveMessage = false;

			string Message = postCollection[this.UniqueID+"_Data"];
			EnsureChildControls();
		

			return true;
		}

		#endregion
		#region IPostBackEventHandler 成员

		public void RaisePostBackEvent(string eventArgument)
		{
		}

		#endregion
	}
			/// <summary>
		/// Flag indiacte witch property could be shown on the property grid.
		/// </summary>
		[AttributeUsage(AttributeTargets.All)] 
		public class EditTagAttribute : Attribute	
		{
			private string _tag;
			/// <summary>
			/// The tag becomes the header text of a WebFieldEditor column; UserField properties
			/// without this attribute get no column.
			/// </summary>
			public EditTagAttribute(string Tag) 
			{
				
				_tag =Tag;
			}
			public string ShowTag
			{
				get{ return _tag ;}
			}
		}
		/// <summary>
		/// Flag will be used to control  create xml.
		/// </summary>
		[AttributeUsage(AttributeTargets.All)] 
		public class XMLTagAttribute : Attribute	
		{
			private string _tag;
			/// <summary>
			/// Holds a tag string exposed through ShowTag, built the same way as EditTagAttribute.
			/// </summary>
			public XMLTagAttribute(string Tag) 
			{
				
				_tag =Tag;
			}
			public string ShowTag
			{
				get{ return _tag ;}
			}
		}
}
