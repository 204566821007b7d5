/*
 * A date input whose element is bound to DateComboBox.htc and whose date round-trips through a
 * hidden input named from UniqueID. Render writes CurDate into that input, and on postback
 * LoadPostData reads the posted text back into CurDate.
 */
using System;
using System.Web.UI;
using System.Collections.Specialized;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.ComponentModel.Design;

namespace System.Web.UI.WebControls
{
    public class DatePicker : WebControl, IPostBackDataHandler
    {
        private string _ChildID;

        private string _Checked;
        /// <summary>
        /// Starts as the time of construction, so a control never given a date shows today.
        /// </summary>
        private DateTime _CurDate = DateTime.Now ;


        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<?XML:NAMESPACE PREFIX='DateBox' />\n<?IMPORT NAMESPACE=DateBox IMPLEMENTATION=\"DateComboBox.htc\" />");

            // Written before base.Render, so the hidden input precedes the DateBox element.
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "_intput");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, UniqueID + "_intput");
            // ToShortDateString uses the server's current culture, the same culture
            // Convert.ToDateTime parses with on postback.
            writer.AddAttribute(HtmlTextWriterAttribute.Value, _CurDate.ToShortDateString());
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");

            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            base.Render(writer);
        }

        public DatePicker():base("DateBox:DateTimeBox")
        {
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute("width", Width.ToString());
            writer.AddAttribute("ChildID", _ChildID);
            // Points the element at the hidden input written in Render.
            writer.AddAttribute("InputID", UniqueID + "_intput");
            writer.AddAttribute("Checked", _Checked);
            base.AddAttributesToRender(writer);

        }

        protected override void OnPreRender(EventArgs e)
        {
            // Needed because no posted field is named UniqueID; without it LoadPostData would not
            // be called.
            Page.RegisterRequiresPostBack(this);
            Page.GetPostBackClientEvent(this, "");
            base.OnPreRender(e);
        }


        #region IPostBackDataHandler 成员

        public void RaisePostDataChangedEvent()
        {
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            {
                DateTime PostDataChanged =_CurDate;

                string strValue = postCollection[UniqueID + "_intput"];

                if (strValue != null && strValue != "")
                    if (PostDataChanged != Convert.ToDateTime(strValue))
                    {
                        _CurDate =DateTime.Parse(strValue);
                    }
            }

            // Always false, so the page never calls RaisePostDataChangedEvent.
            return false;
        }
        #endregion


        public override Unit Height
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

        public override Unit Width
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

        public string ChildID
        {
            get
            {
                return _ChildID;
            }
            set
            {
                _ChildID = value;
            }
        }

        public string Checked
        {
            get
            {
                return _Checked;
            }
            set
            {
                _Checked = value;
            }
        }

        public DateTime CurDate
        {
            get
            {
                return _CurDate;
            }
            set
            {
                _CurDate = value ;
            }
        }

    }

}
