/*
 * Provides an HtmlTextWriter that writes into an in-memory StringWriter, so ToString returns all
 * the markup written so far. Dispose empties that buffer and releases it before base disposal.
 */
using System.IO;
using System.Text;
using System.Web.UI;
using System.Diagnostics.CodeAnalysis;

namespace Dundas.Charting.WebControl.Ajax
{
    /// <summary>
    /// HtmlStringWriter class used to help with renedering charts as an image stream in RenderAjaxContent() method
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724", Justification = "Existing usage cannot be changed due to backwards compatibility")]
    internal class HtmlStringWriter : HtmlTextWriter
    {
        internal HtmlStringWriter()
            : base(new StringWriter())
        { }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (InnerWriter != null))
            {
                // The cast holds because the constructor always supplies a StringWriter. Length
                // must reach zero before Capacity, since StringBuilder rejects a capacity below
                // its current length.
                StringBuilder sb = ((StringWriter)InnerWriter).GetStringBuilder();
                sb.Length = 0;
                sb.Capacity = 0;
            }
            base.Dispose(disposing);
        }

        public override string ToString()
        {
            return InnerWriter.ToString();
        }
    }
}
