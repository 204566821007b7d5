<%@ Page Language="C#" AutoEventWireup="true" %>
<%@ Register TagPrefix="jp" Namespace="Jurassic.Project.Platform.WebControls" Assembly="Jurassic" %>
<%@ Register TagPrefix="ex" Namespace="System.Web.UI.WebControls" Assembly="Jurassic" %>
<%@ Import Namespace="Jurassic.Project.Platform.WebControls" %>
<script runat="server">
	// The tables are filled in OnInit: WebPropertyEditor.LoadPostData reads them before Page_Load.
	protected override void OnInit(EventArgs e)
	{
		base.OnInit(e);
		string[][] tables = { new[] { "Customer", "Id", "Name" }, new[] { "Orders", "Id", "CustomerId", "Total" } };
		for (int i = 0; i < tables.Length; i++)
		{
			UserTable table = Editor.Tables.Add(tables[i][0]);
			table.TableID = i.ToString();
			for (int j = 1; j < tables[i].Length; j++)
			{
				// The field grid shows every EditTag property, so none is left null.
				UserField field = table.Fields.Add(tables[i][j]);
				field.UserTableID = table.TableID;
				field.FieldCode = field.FieldAlias = tables[i][j];
				field.FieldDataSoue = field.FieldDefaultValue = "";
				field.FieldIsPK = j == 1 ? "1" : "0";
				field.FieldIsNotNull = field.FieldIsDepiction = "0";
			}
		}
	}

	void Page_Load(object sender, EventArgs e)
	{
		if (IsPostBack && Request.QueryString["Type"] == "Child" && Request.QueryString["Params"] != null)
		{
			Editor.UpateChange();
			UserTable table = Editor.GetCurTable();
			string names = "";
			for (int i = 0; i < table.Fields.Count; i++)
				names += (i > 0 ? "," : "") + table.Fields[i].FieldName;
			Fields.Text = table.TableName + ":" + names;
		}
		Picked.Text = Picker.CurDate.ToString("yyyy-MM-dd");
		State.Text = Button.Enable.ToString();
	}

	void Button_Click(object sender, EventArgs e)
	{
		Clicked.Text = "Clicked";
	}
</script>
<html>
<body>
<form id="Form1" runat="server">
	<jp:WebPropertyEditor id="Editor" runat="server" />
	<asp:Label id="Fields" runat="server" />
	<ex:ImageBottonEx id="Button" runat="server" ImageUrl="on.gif" DisableImageUrl="off.gif" OnClick="Button_Click" />
	<asp:Label id="Clicked" runat="server" />
	<asp:Label id="State" runat="server" />
	<ex:DatePicker id="Picker" runat="server" />
	<asp:Label id="Picked" runat="server" />
	<ex:Contextmenu id="Menu" runat="server" ContextmenuID="Menu1" />
	<ex:ComboxEx id="Combo" runat="server" />
</form>
</body>
</html>
