/*
 * Loads the default application context under the name BrivaRix once at start, then turns on
 * cookie-based sessions.
 */
using System;
using SyvonixCommon;
using AppContext = SyvonixCommon.AppContext;

namespace BrivaRix
{
  public class Global : System.Web.HttpApplication
  {
    protected void Application_Start(Object sender, EventArgs e)
    {
      AppContext.LoadDefaultContext("BrivaRix");
      AppContext.EnableCookieSession();
    }
  }
}
