/*
 * Answers an embed request by running an XTabAjaxEmbed on the request and response, then writing
 * its content type and output as the whole response, open to any origin.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using BrivaRix.Models;

namespace BrivaRix
{
    public class AjaxEmbedHandler : System.Web.UI.Page
    {

        /// <summary>
        /// Procedure when we load the page 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            XTabAjaxEmbed oEmbedObj = new XTabAjaxEmbed(Request, Response);
            // Clearing drops any buffered markup so only the embed output is sent.
            Response.Clear();
            Response.AddHeader("Access-Control-Allow-Origin", "*");
            oEmbedObj.Execute();
            Response.ContentType = oEmbedObj.ContentType;
            Response.Write(oEmbedObj.Output);
            Response.End();
        }
    }

}
