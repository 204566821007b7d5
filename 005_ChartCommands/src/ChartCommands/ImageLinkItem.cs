/*
 * Holds a text, a value, an image URL and a flag for one item, and renders the first three as one
 * literal control. The flag is stored only and takes no part in the output.
 */
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ChartCommands
{
	internal class ImageLinkItem
	{
		private bool flagged;

		private string imageUrl = string.Empty;

		private string value = string.Empty;

		private string text = string.Empty;

		public ImageLinkItem()
		{
		}

		/// <summary>
		/// Sets the three strings directly and leaves Flagged false. Null arguments are kept as
		/// given rather than replaced by empty strings.
		/// </summary>
		internal ImageLinkItem(string text, string value, string imageUrl)
		{
			this.text = text;
			this.value = value;
			this.imageUrl = imageUrl;
		}

		internal bool Flagged
		{
			get
			{
				return this.flagged;
			}
			set
			{
				this.flagged = value;
			}
		}

		internal string ImageUrl
		{
			get
			{
				return this.imageUrl;
			}
			set
			{
				this.imageUrl = value;
			}
		}

		internal string Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

		internal LiteralControl ToLiteralControl()
		{
			// Joins three decoded fragments in order: a fixed one, one formatted with ImageUrl and
			// the HTML-encoded Value, and one formatted with the HTML-encoded Text. ImageUrl is
			// inserted as stored.
			return new LiteralControl(string.Concat(StringDecoder.Decode("ᒥᓍᓒᓟᒉᓌᓕᓊᓜᓜᒦᒋᓍᓜᓈᓕᓒᓜᓝᓈᓍᓒᓟᒋᒉᓘᓗᓖᓘᓞᓜᓎᓘᓟᓎᓛᒦᒋᒭᓞᓗᓍᓊᓜᒵᓒᓜᓝᒫᓘᓡᒗᓘᓟᓎᓛᒑᓝᓑᓒᓜᒒᒤᒋᒉᓘᓗᓖᓘᓞᓜᓎᓘᓞᓝᒦᒋᒭᓞᓗᓍᓊᓜᒵᓒᓜᓝᒫᓘᓡᒗᓘᓞᓝᒑᓝᓑᓒᓜᒒᒋᒉᓘᓗᓌᓕᓒᓌᓔᒦᒋᒭᓞᓗᓍᓊᓜᒵᓒᓜᓝᒫᓘᓡᒗᓌᓕᓒᓌᓔᒑᓝᓑᓒᓜᒒᒤᒋᒧ"), string.Format(StringDecoder.Decode("ᒥᓒᓖᓐᒉᓌᓕᓊᓜᓜᒦᒋᓍᓜᓈᓕᓒᓜᓝᓈᓒᓖᓊᓐᓎᒋᒉᓊᓕᓝᒦᒋᒋᒉᓜᓛᓌᒦᒋᓤᒙᓦᒋᒉᒘᒧᒥᓜᓙᓊᓗᒉᓜᓝᓢᓕᓎᒦᒋᓍᓒᓜᓙᓕᓊᓢᒣᓗᓘᓗᓎᒤᒋᒧᓤᒚᓦᒥᒘᓜᓙᓊᓗᒧ"), this.ImageUrl, HttpUtility.HtmlEncode(this.Value)), string.Format(StringDecoder.Decode("ᒥᓜᓙᓊᓗᒉᓌᓕᓊᓜᓜᒦᒋᓍᓜᓈᓕᓒᓜᓝᓈᓝᓎᓡᓝᒋᒧᓤᒙᓦᒥᒘᓜᓙᓊᓗᒧᒥᒘᓍᓒᓟᒧ"), HttpUtility.HtmlEncode(this.Text))));
		}
	}
}
