/*
 * Buffers HTML written through the HtmlTextWriter API in an in-memory StringWriter; ToString
 * returns the accumulated text, so read it before disposing.
 */
namespace ChartCommands
{
    internal class StringHtmlWriter : System.Web.UI.HtmlTextWriter
    {
        internal StringHtmlWriter()
            : base(new System.IO.StringWriter())
        {
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && InnerWriter != null)
            {
                System.Text.StringBuilder builder = ((System.IO.StringWriter)InnerWriter).GetStringBuilder();
                // Release memory of StringBuilder
                builder.Length = 0;
                // Length must be zeroed first, since Capacity cannot be set below the current
                // Length.
                builder.Capacity = 0;
            }
            base.Dispose(disposing);
        }
        public override string ToString()
        {
            return InnerWriter.ToString();
        }
    }
}
