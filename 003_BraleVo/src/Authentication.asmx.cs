using System.Web.Services;
using BraleVo.Models;

namespace BraleVo
{
    /// <summary>
    /// SOAP entry point for the SSO hand-off. Which method works depends on the
    /// SSOAuthenticationMode setting, read on every call: mode 1 needs a trust key, mode 2 needs
    /// only a login, and mode 0 refuses both.
    /// </summary>
    [WebService(Namespace = "http://sso.example/BraleVo/", Description = "<ul style=\"list-style-type: none;\">" +
                                                  "<li>Web service to manage SingleSignOn (SSO) connections between third party applications (web site, portal, blogs...) and SyvonixVista</li>" +
                                                  "<li>Third party applications should implement this service to obtain a valid key to connect to SyvonixVista.</li>" +
                                                  "<li>Important: If the settings allow for authentication without provisioning a service identity, you MUST update the SyvonixVista web.config to configure its whitelist</li>" +
                                                  "<li>Warning: The connection key or token to connect to SyvonixVista expires quickly (10 seconds by default)</li></ul>")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Authentication : System.Web.Services.WebService
    {
        /// <summary>
        /// Authenticate user without secured by an external secure service identity.
        /// </summary>
        /// <param name="UserLogin">Login of user in SyvonixVista.</param>
        /// <returns>
        /// If user is authenticate SyvonixVista gives back an unique session key to allow the external service to redirect user in SyvonixVista.
        /// This key is valid a short time process (10 seconds).
        /// </returns>
        [WebMethod(Description = "<ul style=\"list-style-type: none;\">" +
                                                  "<li>Available if the settings allow you to use this method.</li>" +
                                                  "<li>Authenticate a user from a service without checking his identity.</li>" +
                                                  "<li>Upon successful authentication a connection key is returned granting access to SyvonixVista.</li>" +
                                                  "<li>This connection key is available during a short time period (10 seconds by default)</li></ul>")]
        public AuthenticateResponse Authenticate(string UserLogin)
        {
            // This overload leaves the trust key empty, so in mode 1 it always fails with the
            // trust-key-undefined error. The cast holds because the process always builds an
            // AuthenticateResponse.
            IWebServiceResponse oReturn = AuthenticateProcess.Authenticate(UserLogin);
            return (AuthenticateResponse)oReturn;
        }

        /// <summary>
        /// Authenticate user with the secure of an external service identity.
        /// </summary>
        /// <param name="TrustKey">Key given by SyvonixVista to the external service</param>
        /// <param name="UserLogin">Login of user in SyvonixVista.</param>
        /// <returns>
        /// If user is authenticate SyvonixVista gives back an unique session key to allow the external service to redirect user in SyvonixVista.
        /// This key is valid a short time process (10 seconds).
        /// </returns>
        [WebMethod(Description = "<ul style=\"list-style-type: none;\">" +
                                                  "<li>Available if the settings allow you to use this method</li>" +
                                                  "<li>Authenticate user from a secured/trusted service.</li>" +
                                                  "<li>The secured & trusted service must send its identity key and only provide the login of the user.</li>" +
                                                  "<li>Upon successful authentication a connection key is returned granting access to SyvonixVista.</li>" +
                                                  "<li>This connection key is available during a short time period (10 seconds by default)</li></ul>")]
        public AuthenticateResponse SecureAuthenticate(string TrustKey, string UserLogin)
        {
            // In mode 2 the trust key is ignored and only the login is checked. Validation
            // failures come back inside the response with a non-zero errorCode rather than as SOAP
            // faults.
            return (AuthenticateResponse)AuthenticateProcess.Authenticate(TrustKey, UserLogin);
        }
    }
}
