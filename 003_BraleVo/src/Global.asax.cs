/*
 * Loads the default application context for BraleVo once at application start, so settings exist
 * before any request runs.
 */
using System;
using System.Web;
using System.Web.SessionState;
using SyvonixCommon;
using AppContext = SyvonixCommon.AppContext;

namespace BraleVo {
    public class Global : System.Web.HttpApplication {
        protected void Application_Start(object sender, EventArgs e) {

            // Preload appsettings...
            AppContext.LoadDefaultContext("BraleVo", true);
        }
    }
}
