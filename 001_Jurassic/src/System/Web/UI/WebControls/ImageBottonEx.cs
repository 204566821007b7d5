/*
 * An image button with separate enabled and disabled images, plus its designer. It renders an img
 * carrying both URLs and its enabled state, followed by a hidden input holding that state; a
 * shared script draws hover borders and, when AutoPostBack is on, posts back on click while
 * enabled. On postback LoadPostData reads the hidden input into Enable and RaisePostBackEvent
 * raises Click.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Collections.Specialized;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.Drawing;
using System.Web.UI.Design;
using System.ComponentModel.Design;

namespace System.Web.UI.WebControls
{
	public class ImageBottonExDesigner:ControlDesigner
	{
		public override bool AllowResize
		{
			get
			{
				return true;
			}
		}


		public override string GetDesignTimeHtml()
		{
			// Shows the disabled image at design time when Enable is false, sized from Width and
			// Height.
			ImageBottonEx aControl = (ImageBottonEx)Component;

			string Dest = "";
			if(aControl.Enable == true)
			{
				Dest = "<img src = '" + aControl.ImageUrl +  "' width=" + aControl.Width + " height=" + aControl.Height + "></img>";
			}
			else
			{
				Dest = "<img src = '" + aControl.DisableImageUrl +  "' width=" + aControl.Width + " height=" + aControl.Height + "></img>";
			}

			return Dest;
		}

		public override void OnComponentChanged(object sender , ComponentChangedEventArgs ce)
		{
			base.OnComponentChanged (sender, ce);
			// Rebuilds the design-surface preview after any property edit.
			UpdateDesignTimeHtml();//①控件内容变化
		}

	}
	[
	DesignerAttribute(typeof(ImageBottonExDesigner)),
	DefaultEvent("Click"),
	]
	public class ImageBottonEx : WebControl, IPostBackEventHandler , IPostBackDataHandler
	{
		#region  Property
		private string  _DisableImageUrl;
		private string _ImageUrl;
		private bool _Enable = true;
        /// <summary>
        /// Client functions used through the attributes set below: a click posts back only while
        /// the element's Enable attribute isn't 'false', SetEnable swaps the image and keeps the
        /// hidden _State input in step, and hover borders show only while enabled.
        /// </summary>
        private string _Script = "<script language='JScript'>function ImgeButtonClick(Sender){"
			+ " if (Sender.Enable=='false')"
			+ "window.event.returnValue = true;"
			+ "else "
			+ "{window.event.returnValue = false;"
			+ "__doPostBack(Sender.id,'');"
			+ "}"
			+ "}"
			+ "function SetEnable(Sender, value)"
			+ "{ "
			+ " Sender.Enable = value;"
			+ "ID =Sender.id+'_State';"
			+ "img = document.all[ID];"
			+ "img.value=value;"
			+ " if (value=='true') "
			+ "Sender.src = Sender.ImageUrl;"
			+ "else Sender.src = Sender.DisableImageUrl;"
			+ "}"
			+ "function MouseOver(Sender)"
			+ "{"
			+ " if (Sender.Enable == 'true')"
			+ "{"
			+ " Sender.style.borderLeft = '1 solid white';"
			+ "Sender.style.borderTop ='1 solid white';"
			+ "Sender.style.borderRight = '1 solid black';"
			+ "Sender.style.borderBottom = '1 solid black';"
			+ "Sender.style.cursor='hand';"
			+ "}"
			+ "}"
			+ "function MouseOut(Sender)"
			+ "{"
			+ " if (Sender.Enable == 'true')"
			+ "{"
			+ "Sender.style.borderLeftColor =Sender.style.backgroundColor;"
			+ "Sender.style.borderTopColor = Sender.style.backgroundColor;"
			+ "Sender.style.borderRightColor = Sender.style.backgroundColor;"
			+ "Sender.style.borderBottomColor =Sender.style.backgroundColor;"
			+ "Sender.style.cursor='default';"
			+ "}"
			+ "}"
			+ "</script>";

		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(UITypeEditor))]
		public string ImageUrl
		{
			get
			{
				return _ImageUrl;
			}
			set
			{
				_ImageUrl = value ;
			}
		}

		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(UITypeEditor))]
		public string DisableImageUrl
		{
			get
			{
				return _DisableImageUrl;
			}
			set
			{
				_DisableImageUrl = value ;
			}
		}

		public bool Enable
		{
			get
			{
				return _Enable ;
			}
			set
			{
				_Enable = value ;
			}
		}

		[DefaultValue(32)]public override Unit Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = value;
			}
		}

		[DefaultValue(32)]public override Unit Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height = value;
			}
		}

		public bool AutoPostBack
		{
			get
			{
				// Kept in ViewState so the setting survives postbacks; defaults to false.
				object b = ViewState["AutoPostBack"];
				return (b == null ? false : (bool)b);
			}
			set
			{
				ViewState["AutoPostBack"] = value;
			}
		}

		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}
		#endregion  Property


		#region  Common


		protected override void CreateChildControls()
		{
			base.CreateChildControls();
            // The fixed key makes the page emit the script once however many buttons it holds.
            Page.RegisterClientScriptBlock("ImgeButton", _Script);
			// Without AutoPostBack no onclick is set, so clicking the image posts nothing.
			if(AutoPostBack)
				Attributes["onclick"] = "ImgeButtonClick(this)";
			Attributes["onmouseout"] = "MouseOut(this)";
			Attributes["onmouseover"] = "MouseOver(this)";
		}
		public ImageBottonEx() : base(HtmlTextWriterTag.Img)
		{
			// Matches the DefaultValue(32) on Width and Height.
			Width = 32;
			Height = 32;
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);
			writer.AddAttribute("DisableImageUrl" , _DisableImageUrl);
			writer.AddAttribute("ImageUrl" , _ImageUrl);
			if (_Enable)
				writer.AddAttribute("src" , _ImageUrl);
			else writer.AddAttribute("src" , _DisableImageUrl);
			// Lowercase because the script compares against 'true' and 'false'.
			writer.AddAttribute("Enable" , _Enable.ToString().ToLower());
			writer.AddAttribute("value" , _Enable.ToString());
			writer.AddAttribute("width" , Width.ToString());
			writer.AddAttribute("height" , Height.ToString());
		}

		protected override void OnPreRender(EventArgs e)
		{
			// Ensures LoadPostData runs on postback, since no posted field is named UniqueID.
			Page.RegisterRequiresPostBack(this);
			// Makes the page emit __doPostBack, which ImgeButtonClick calls; the returned string
			// is unused.
			Page.GetPostBackClientEvent(this , "");
			base.OnPreRender (e);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			base.Render (writer);
			writer.AddAttribute(HtmlTextWriterAttribute.Name , UniqueID + "_State");
			writer.AddAttribute(HtmlTextWriterAttribute.Id , UniqueID + "_State");
			// Holds True or False; SetEnable on the client overwrites it with 'true' or 'false',
			// and both parse back.
			writer.AddAttribute(HtmlTextWriterAttribute.Value , Enable.ToString());
			writer.AddAttribute(HtmlTextWriterAttribute.Type , "hidden" );
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();

		}

		#endregion Common  

		#region  Click

		public event EventHandler  Click;
	
		protected virtual void OnClick(EventArgs e)
		{
			if (Click != null)
				Click(this, e);
		}

		/// <summary>
		/// Raises Click for any argument; the script always posts an empty one.
		/// </summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			OnClick( new EventArgs() ) ;
		}

		public void RaisePostDataChangedEvent() 
		{
		}

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			bool PostDataChanged = this.Enable;

			string strValue = postCollection[UniqueID + "_State"];

			// Compares case-insensitively, so True and true count as equal; only a differing value
			// is parsed.
			if (strValue != null && strValue != "")
				if(PostDataChanged.ToString().ToUpper() != strValue.ToUpper())
				{
					// bool.Parse throws on any text other than true or false.
					Enable = bool.Parse(strValue);
				} 
			// Always false, so the page never calls RaisePostDataChangedEvent.
			return false ;
		}
		#endregion Click  
	}
}
