/*
 * Authenticates a SyvonixVista login for an external caller and returns either a short-lived SSO
 * key or an error in an AuthenticateResponse. Each static Authenticate overload builds a new
 * private worker holding the login and, optionally, a trust key, then runs its pipeline. The
 * pipeline reloads settings, resolves the configured authentication mode, validates the inputs
 * that mode needs, and only then asks a client session for the SSO key. Every step reports failure
 * by writing an exception into the shared response and returning false or null, and the first
 * failure ends the run. In explicit mode the caller's trust key must match a line of a trust keys
 * file, after decryption when a decryption key is configured.
 */
using System;
using System.IO;
using System.Collections;
using System.Text.RegularExpressions;
using SyvonixSecurity.Cryptography;
using SyvonixExchange;
using SyvonixCommon;

namespace BraleVo.Models
{
    /// <summary>
    /// Provide method to authenticate user.
    /// </summary>
    public sealed class AuthenticateProcess
    {
        #region Private Class

        /// <summary>
        /// Per-call worker: the settings, response and mode fields are filled in during
        /// Authenticate, so one instance serves a single request.
        /// </summary>
        private class AuthenticateProcessClass
        {
            /// <summary>
            /// Mode values as read from the SSOAuthenticationMode setting; INVALID is only the
            /// internal starting state and the result for unknown numbers.
            /// </summary>
            private const int AUTHENTICATION_MODE_INVALID = -1;
            private const int AUTHENTICATION_MODE_NONE = 0;
            private const int AUTHENTICATION_MODE_EXPLICIT = 1;
            private const int AUTHENTICATION_MODE_IMPLICIT = 2;


            /// <summary>
            /// The trust key stays empty with this constructor, so explicit mode rejects calls made
            /// through it with a missing trust key error.
            /// </summary>
            public AuthenticateProcessClass(string Login)
            {
                m_strLogin = Login;
            }
            public AuthenticateProcessClass(string TrustKey, string Login)
            {
                m_strTrustKey = TrustKey;
                m_strLogin = Login;
            }

            private AppSettings m_AppSettings;
            private IWebServiceResponse m_MyResponse;
            private string m_strLogin = string.Empty;
            private string m_strTrustKey = string.Empty;
            /// <summary>
            /// Set by InitAuthenticateMode and read by ValidateParameters, so the mode must be
            /// resolved before parameters are checked.
            /// </summary>
            private int m_nAuthenticationMode = AUTHENTICATION_MODE_INVALID;

            /// <summary>
            /// Settings are reloaded on every call before anything reads them, and the response
            /// must exist before any step calls SetException.
            /// </summary>
            public IWebServiceResponse Authenticate()
            {
                m_AppSettings = AppSettings.GetInstance();
                m_AppSettings.Reload();

                m_MyResponse = new AuthenticateResponse();

                // Each check has already recorded its error in m_MyResponse, so returning here
                // hands that error back with an empty Value.
                if (!InitAuthenticateMode()) return m_MyResponse;
                if (!ValidateParameters()) return m_MyResponse;

                InitResponseWithSSOKey();

                return m_MyResponse;
            }

            #region Validations
            private void SetException(IWebServiceException Exception)
            {
                m_MyResponse.SetException(Exception);
            }
            /// <summary>
            /// Assigns authentication mode. If not OK, validation stops.
            /// </summary>
            /// <returns></returns>
            private bool InitAuthenticateMode()
            {
                // An empty setting is reported as an undefined mode, the same error an unknown
                // number gets below.
                if (m_AppSettings[AppSettings.eSSOKey.SSOAuthenticationMode] == string.Empty)
                {
                    SetException(WebServiceExceptionFactory.GetUndefinedAuthenticationMode());
                    return false;
                }

                string nMode = m_AppSettings[AppSettings.eSSOKey.SSOAuthenticationMode];
                // A non-numeric value such as "abc" is reported as an incorrect mode value rather
                // than undefined.
                if (!SyvonixCommon.MathUsefull.IsNumber(nMode))
                {
                    SetException(WebServiceExceptionFactory.GetIncorrectAuthenticationModeValue());
                    return false;
                }

                int nCode = Converter.ToInt(nMode);
                // Example: "1" selects explicit, "2" implicit, "0" stops with a disabled-mode
                // error, and "7" falls to default as undefined.
                switch (nCode)
                {
                    case AUTHENTICATION_MODE_NONE:
                        {
                            m_nAuthenticationMode = AUTHENTICATION_MODE_NONE;
                            SetException(WebServiceExceptionFactory.GetAuthenticationModeDisabled());
                            return false;
                        }
                    case AUTHENTICATION_MODE_EXPLICIT:
                        {
                            m_nAuthenticationMode = AUTHENTICATION_MODE_EXPLICIT;
                            return true;
                        }
                    case AUTHENTICATION_MODE_IMPLICIT:
                        {
                            m_nAuthenticationMode = AUTHENTICATION_MODE_IMPLICIT;
                            return true;
                        }
                    default:
                        {
                            m_nAuthenticationMode = AUTHENTICATION_MODE_INVALID;
                            SetException(WebServiceExceptionFactory.GetUndefinedAuthenticationMode());
                            return false;
                        }
                }
            }
            private bool ValidateParameters()
            {
                // After a successful InitAuthenticateMode only explicit or implicit reach here;
                // the else branch covers any other state.
                if (m_nAuthenticationMode == AUTHENTICATION_MODE_EXPLICIT)
                {
                    return ValidateExplicitParameters();
                }
                else if (m_nAuthenticationMode == AUTHENTICATION_MODE_IMPLICIT)
                {
                    return ValidateImplicitParameters();
                }
                else
                {
                    SetException(WebServiceExceptionFactory.GetIncorrectAuthenticationModeValue());
                    return false;
                }
            }
            /// <summary>
            /// At start, connection needs to be validate with a external software identity key is defined in the trust keys file.
            /// If provided key is present on this file, access is allow, else, it's denied.
            /// </summary>
            /// <returns></returns>
            private bool ValidateExplicitParameters()
            {
                // The trust key is checked before the login, so a call missing both reports the
                // missing trust key.
                if (m_strTrustKey == string.Empty)
                {
                    SetException(WebServiceExceptionFactory.GetTrustKeyUndefined());
                    return false;
                }
                if (m_strLogin == string.Empty)
                {
                    SetException(WebServiceExceptionFactory.GetLoginUndefined());
                    return false;
                }

                // GetTrustKeys has already set the specific error when it returns null, so no
                // further exception is set here.
                Hashtable oTrustKeys = GetTrustKeys();
                if (oTrustKeys == null) return false;

                // The file holds keys in plain form; the incoming key is decrypted first and the
                // result must match a file line exactly.
                string strTrustKey = DecryptTrustKey();
                if (strTrustKey == string.Empty)
                {
                    SetException(WebServiceExceptionFactory.GetCannotDecryptTrustKey());
                    return false;
                }

                if (!oTrustKeys.ContainsKey(strTrustKey))
                {
                    SetException(WebServiceExceptionFactory.GetTrustKeyInvalid());
                    return false;
                }
                return true;
            }
            /// <summary>
            /// Gets trusts keys from file. Returns collection where key is provided key.
            /// </summary>
            /// <returns></returns>
            private Hashtable GetTrustKeys()
            {
                // An empty path setting and a missing file each get their own error before the
                // file is read.
                string strTrustKeysFilePath = m_AppSettings[AppSettings.eSSOKey.SSOTrustKeysFilePath];
                if (strTrustKeysFilePath == string.Empty)
                {
                    SetException(WebServiceExceptionFactory.GetTrustKeyFilePathUndefined());
                    return null;
                }
                if (!File.Exists(strTrustKeysFilePath))
                {
                    SetException(WebServiceExceptionFactory.GetTrustKeyFileNotFound());
                    return null;
                }

                StreamReader oReader = new StreamReader(strTrustKeysFilePath);
                string strContent = oReader.ReadToEnd();
                oReader.Close();

                // Removes everything from a # to the end of its line; the dot does not match a
                // newline, so later lines survive.
                Regex oCommentReg = new Regex(@"#(.*)?");
                strContent = oCommentReg.Replace(strContent, string.Empty);

                // Example: lines "abc # note", a blank line and " def" with Windows line ends
                // yield keys abc and def; Trim drops the spaces and the carriage return left by
                // splitting on the newline, and blank lines are skipped.
                string[] fragments = strContent.Split('\n');

                Hashtable oReturn = new Hashtable();

                foreach (string fragment in fragments)
                {
                    if (fragment.Trim() != string.Empty)
                    {
                        // Only the keys matter; a repeated key overwrites its own entry, so
                        // duplicates count once.
                        oReturn[fragment.Trim()] = true;
                    }
                }

                // A file holding only comments or blank lines counts as empty and fails
                // validation.
                if (oReturn.Count == 0)
                {
                    SetException(WebServiceExceptionFactory.GetTrustKeyFileEmpty());
                    return null;
                }

                return oReturn;
            }
            private string DecryptTrustKey()
            {
                // With no decryption key configured, the trust key is compared exactly as
                // received.
                string strDecryptionKey = m_AppSettings[AppSettings.eSSOKey.SSOKeyForTrustKey];
                if (strDecryptionKey == string.Empty)
                {
                    return m_strTrustKey;
                }
                else
                {
                    CryptographyEngine oEngine = new CryptographyEngine(CryptographyEngine.AlgorithmType.Rijndael);
                    // An empty result is treated by ValidateExplicitParameters as a decryption
                    // failure.
                    return oEngine.Decrypt(m_strTrustKey, strDecryptionKey);
                }
            }
            private bool ValidateImplicitParameters()
            {
                // Implicit mode needs only a login; a trust key passed through SecureAuthenticate
                // is ignored here.
                if (m_strLogin == string.Empty)
                {
                    SetException(WebServiceExceptionFactory.GetLoginUndefined());
                    return false;
                }

                return true;
            }

            private void InitResponseWithSSOKey()
            {
                // The internal secure key identifies this service to the session layer and is
                // built fresh on each call with its own expiry.
                string secureKey = GetInternalSecureKey();
                ISessionCom oSession = SessionComFactory.GetClientSession();

                string strKey = oSession.GetSSOKey(secureKey, m_strLogin);

                // An empty key means the session refused the login; its ExceptionNumber selects
                // the matching error, and any unlisted number becomes the generic unknown error.
                if (strKey == string.Empty)
                {
                    switch (oSession.ExceptionNumber)
                    {
                        case -6:
                            SetException(WebServiceExceptionFactory.GetUserLicenseExpired());
                            break;
                        case -5:
                            SetException(WebServiceExceptionFactory.GetLoginLocked());
                            break;
                        case -3:
                            SetException(WebServiceExceptionFactory.GetLoginDisabled());
                            break;
                        case -2:
                            SetException(WebServiceExceptionFactory.GetLoginDeleted());
                            break;
                        case -1:
                            SetException(WebServiceExceptionFactory.GetLoginUnknown());
                            break;
                        case -500:
                            SetException(WebServiceExceptionFactory.GetUnkownCaller());
                            break;
                        default:
                            SetException(WebServiceExceptionFactory.GetUnknown());
                            break;
                    }
                }
                else
                {
                    // Value is set only on success, so a response carries either a key or an
                    // error, never both.
                    m_MyResponse.Value = strKey;
                }
            }

            private string GetInternalSecureKey()
            {
                HashList oHashKey = new HashList();
                // Expiry is 30 seconds ahead as an OLE Automation day count; ToString follows the
                // current culture, so a comma decimal such as 1234,5 is rewritten to 1234.5.
                oHashKey.Add("expired", DateTime.Now.AddSeconds(30).ToOADate().ToString().Replace(",", ".")); //Countdown...
                oHashKey.Add("appname", "BraleVo");
                oHashKey.Add("appkey", "YOUR_APP_KEY");

                // The name/value list is serialized to XML and encrypted with Rijndael128 under
                // the SyvonixSec128 setting.
                string input = oHashKey.ToXml();
                string key = m_AppSettings[AppSettings.eKey.SyvonixSec128];
                CryptographyEngine oEngine = new CryptographyEngine(CryptographyEngine.AlgorithmType.Rijndael128);

                return oEngine.Encrypt(input, key);
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Explicit-mode entry point; a new worker per call keeps request state from being shared
        /// between callers.
        /// </summary>
        public static IWebServiceResponse Authenticate(string TrustKey, string UserLogin)
        {
            AuthenticateProcessClass oProcess = new AuthenticateProcessClass(TrustKey, UserLogin);
            return oProcess.Authenticate();
        }

        public static IWebServiceResponse Authenticate(string UserLogin)
        {
            // Without a trust key this overload can only pass validation in implicit mode.
            AuthenticateProcessClass oProcess = new AuthenticateProcessClass(UserLogin);
            return oProcess.Authenticate();
        }
    }
}
