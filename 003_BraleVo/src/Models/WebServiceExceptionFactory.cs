/*
 * Hands out error descriptors, each pairing a fixed negative integer code with a message, through
 * one static getter per error condition. Each getter checks its own static field, builds a private
 * WebServiceException on the first call and stores it, so later calls return that same instance.
 * Callers see only the IWebServiceException interface, and the instance exposes nothing but
 * getters, so a shared descriptor keeps the code and message it was built with. Codes fall into
 * ranges: 0 for no error, -1000xx for the first-authentication, trust-key and login-presence
 * checks, -2000xx for the session-key checks, and -99999x for catch-all conditions.
 */
namespace BraleVo.Models
{
    /// <summary>
    /// Every member shown is static, so callers reach the errors through the class name and never
    /// need an instance of the factory itself.
    /// </summary>
    public sealed class WebServiceExceptionFactory
    {
        #region Private Class

        /// <summary>
        /// Nested and private, so only this factory can construct descriptors; callers receive them
        /// typed as the interface and cannot create or subclass this type.
        /// </summary>
        private class WebServiceException : IWebServiceException
        {
            /// <summary>
            /// Set once in the constructor and only read afterwards, through the ErrorCode
            /// property.
            /// </summary>
            private int m_nErrorCode;
            private string m_strMessage = string.Empty;

            /// <summary>
            /// Stores both arguments as given with no range or null check, so the values passed by
            /// the factory getters alone decide what each descriptor reports.
            /// </summary>
            public WebServiceException(int ErrorCode, string Message)
            {
                m_nErrorCode = ErrorCode;
                m_strMessage = Message;
            }

            #region IWebServiceException Members

            /// <summary>
            /// Read-only, with no setter, so a cached descriptor shared by many callers cannot have
            /// its code changed by any of them.
            /// </summary>
            public int ErrorCode
            {
                get { return m_nErrorCode; }
            }

            /// <summary>
            /// Read-only like ErrorCode; the text comes straight from the value passed to the
            /// constructor.
            /// </summary>
            public string Message
            {
                get { return m_strMessage; }
            }
            #endregion
        }

        #endregion

        //Success and fails
        private const int SUCCESS_CODE = 0;
        private const string SUCCESS_MESSAGE = "";
        //First authentication
        private const int AUTHENTICATION_MODE_UNDEFINED = -100000;
        private const string AUTHENTICATION_MODE_UNDEFINED_MESSAGE = "The authentication mode is undefined";
        /// <summary>
        /// Shares the -1000xx range with the undefined and disabled mode errors, so a caller can
        /// group all authentication-mode failures by range.
        /// </summary>
        private const int AUTHENTICATION_MODE_INCORRECT_VALUE = -100001;
        private const string AUTHENTICATION_MODE_INCORRECT_VALUE_MESSAGE = "The value of authentication mode is incorrect. A valid number in the allowed range is excepted.";
        private const int AUTHENTICATION_MODE_DISABLE = -100003;
        private const string AUTHENTICATION_MODE_DISABLE_MESSAGE = "The authentication mode, don't allow you to use this service";
        /// <summary>
        /// Trust-key conditions run from -100004 to -100009 and cover the key itself, the file that
        /// holds keys, and decryption of a key.
        /// </summary>
        private const int TRUST_KEY_UNDEFINED = -100004;
        private const string TRUST_KEY_UNDEFINED_MESSAGE = "The trust key is undefined";
        private const int TRUST_KEY_INVALID = -100005;
        private const string TRUST_KEY_INVALID_MESSAGE = "Invalid trust key";
        private const int TRUST_KEY_FILE_UNDEFINED = -100006;
        private const string TRUST_KEY_FILE_UNDEFINED_MESSAGE = "The path of trust keys file was not defined. Please use the RenteVia to generate it.";
        private const int TRUST_KEY_FILE_NOT_FOUND = -100007;
        private const string TRUST_KEY_FILE_NOT_FOUND_MESSAGE = "The trust keys file cannot be found. Please use the RenteVia to configure it.";
        private const int TRUST_KEY_FILE_EMPTY = -100008;
        private const string TRUST_KEY_FILE_EMPTY_MESSAGE = "The trust keys file is empty. Please add at least one key on it using RenteVia.";
        private const int CANNOT_DECRYPT_TRUST_KEY = -100009;
        private const string CANNOT_DECRYPT_TRUST_KEY_MESSAGE = "Cannot decrypt the trust key.";
        //Authentication
        private const int LOGIN_UNDEFINED = -100010;
        /// <summary>
        /// Still in the -1000xx range although it concerns the login, so it is grouped with the
        /// first-authentication errors rather than the session-key ones.
        /// </summary>
        private const string LOGIN_UNDEFINED_MESSAGE = "The login of user is undefined";
        //Ask for a SyvonixVista session key
        private const int UNKNOWN_CALLER_SERVICE = -200001;
        private const string UNKNOWN_CALLER_SERVICE_MESSAGE = "This service is not referenced in SyvonixVista";
        private const int LOGIN_UNKNOWN = -200002;
        private const string LOGIN_UNKOWN_MESSAGE = "Unknown login";
        private const int LOGIN_DELETED = -200003;
        private const string LOGIN_DELETED_MESSAGE = "The login was deleted";
        private const int LOGIN_DISABLED = -200004;
        private const string LOGIN_DISABLED_MESSAGE = "The login is disabled";
        private const int LOGIN_LOCKED = -200005;
        private const string LOGIN_LOCKED_MESSAGE = "The login is lock";
        private const int LOGIN_LICENSE_EXPIRED = -200006;
        private const string LOGIN_LICENSE_EXPIRED_MESSAGE = "The license of login was expired";
        private const int APP_LICENSE_EXPIRED = -999998;
        private const string APP_LICENSE_EXPIRED_MESSAGE = "Unknown error";
        /// <summary>
        /// The lowest code in the class, used as the catch-all returned by GetUnknown.
        /// </summary>
        private const int UNKNOWN_CODE = -999999;
        private const string UNKNOWN_MESSAGE = "Unknown error";

        //Cached errors
        private static IWebServiceException _Success;
        private static IWebServiceException _UndefinedAuthenticationMode;
        private static IWebServiceException _AuthenticationModeIncorrectValue;
        private static IWebServiceException _AuthenticationModeDisabled;
        private static IWebServiceException _TrustKeyUndefined;
        private static IWebServiceException _TrustKeyInvalid;
        private static IWebServiceException _TrustKeyFileUndefined;
        private static IWebServiceException _TrustKeyFileNotFound;
        private static IWebServiceException _TrustKeyFileEmpty;
        private static IWebServiceException _CannotDecryptTrustKey;
        private static IWebServiceException _LoginUndefined;
        private static IWebServiceException _UnknownCaller;
        private static IWebServiceException _LoginUnkown;
        private static IWebServiceException _LoginDeleted;
        private static IWebServiceException _LoginDisabled;
        private static IWebServiceException _LoginLocked;
        private static IWebServiceException _LoginLicenseExpired;
        private static IWebServiceException _AppLicenseExpired;
        private static IWebServiceException _Unknown;

        /// <summary>
        /// Returns code 0, the only non-negative code in this class, so a test of ErrorCode against
        /// 0 separates success from every failure here.
        /// </summary>
        public static IWebServiceException GetNoError()
        {
            // The null test is the whole cache: the first call runs the constructor, every later
            // call skips it, so two calls return the same object reference.
            if (_Success == null)
            {
                _Success = new WebServiceException(SUCCESS_CODE, SUCCESS_MESSAGE);
            }
            return _Success;
        }
        /// <summary>
        /// Returns -100000, the first code of the authentication-mode group; it follows the same
        /// build-once-then-reuse pattern as every getter below.
        /// </summary>
        public static IWebServiceException GetUndefinedAuthenticationMode()
        {
            if (_UndefinedAuthenticationMode == null)
            {
                _UndefinedAuthenticationMode = new WebServiceException(AUTHENTICATION_MODE_UNDEFINED, AUTHENTICATION_MODE_UNDEFINED_MESSAGE);
            }
            return _UndefinedAuthenticationMode;
        }
        public static IWebServiceException GetIncorrectAuthenticationModeValue()
        {
            if (_AuthenticationModeIncorrectValue == null)
            {
                _AuthenticationModeIncorrectValue = new WebServiceException(AUTHENTICATION_MODE_INCORRECT_VALUE, AUTHENTICATION_MODE_INCORRECT_VALUE_MESSAGE);
            }
            return _AuthenticationModeIncorrectValue;
        }
        public static IWebServiceException GetAuthenticationModeDisabled()
        {
            if (_AuthenticationModeDisabled == null)
            {
                _AuthenticationModeDisabled = new WebServiceException(AUTHENTICATION_MODE_DISABLE, AUTHENTICATION_MODE_DISABLE_MESSAGE);
            }
            return _AuthenticationModeDisabled;
        }
        public static IWebServiceException GetTrustKeyUndefined()
        {
            if (_TrustKeyUndefined == null)
            {
                _TrustKeyUndefined = new WebServiceException(TRUST_KEY_UNDEFINED, TRUST_KEY_UNDEFINED_MESSAGE);
            }
            return _TrustKeyUndefined;
        }
        public static IWebServiceException GetTrustKeyInvalid()
        {
            if (_TrustKeyInvalid == null)
            {
                _TrustKeyInvalid = new WebServiceException(TRUST_KEY_INVALID, TRUST_KEY_INVALID_MESSAGE);
            }
            return _TrustKeyInvalid;
        }
        /// <summary>
        /// Backs the case where no path to the trust keys file is set, code -100006, as distinct
        /// from a set path whose file is missing (GetTrustKeyFileNotFound, -100007).
        /// </summary>
        public static IWebServiceException GetTrustKeyFilePathUndefined()
        {
            if (_TrustKeyFileUndefined == null)
            {
                _TrustKeyFileUndefined = new WebServiceException(TRUST_KEY_FILE_UNDEFINED, TRUST_KEY_FILE_UNDEFINED_MESSAGE);
            }
            return _TrustKeyFileUndefined;
        }
        public static IWebServiceException GetTrustKeyFileNotFound()
        {
            if (_TrustKeyFileNotFound == null)
            {
                _TrustKeyFileNotFound = new WebServiceException(TRUST_KEY_FILE_NOT_FOUND, TRUST_KEY_FILE_NOT_FOUND_MESSAGE);
            }
            return _TrustKeyFileNotFound;
        }
        /// <summary>
        /// Returns -100009; the getters are not laid out in code order, since this one comes before
        /// GetTrustKeyFileEmpty even though that code is -100008.
        /// </summary>
        public static IWebServiceException GetCannotDecryptTrustKey()
        {
            if (_CannotDecryptTrustKey == null)
            {
                _CannotDecryptTrustKey = new WebServiceException(CANNOT_DECRYPT_TRUST_KEY, CANNOT_DECRYPT_TRUST_KEY_MESSAGE);
            }
            return _CannotDecryptTrustKey;
        }
        /// <summary>
        /// Returns -100008, for a trust keys file that exists but holds no key, as distinct from
        /// the not-found case at -100007.
        /// </summary>
        public static IWebServiceException GetTrustKeyFileEmpty()
        {
            if (_TrustKeyFileEmpty == null)
            {
                _TrustKeyFileEmpty = new WebServiceException(TRUST_KEY_FILE_EMPTY, TRUST_KEY_FILE_EMPTY_MESSAGE);
            }
            return _TrustKeyFileEmpty;
        }
        public static IWebServiceException GetLoginUndefined()
        {
            if (_LoginUndefined == null)
            {
                _LoginUndefined = new WebServiceException(LOGIN_UNDEFINED, LOGIN_UNDEFINED_MESSAGE);
            }
            return _LoginUndefined;
        }
        /// <summary>
        /// Returns -200002; the field and message constant carry the spelling Unkown while the
        /// method name does not, so search for both spellings when tracing uses.
        /// </summary>
        public static IWebServiceException GetLoginUnknown()
        {
            if (_LoginUnkown == null)
            {
                _LoginUnkown = new WebServiceException(LOGIN_UNKNOWN, LOGIN_UNKOWN_MESSAGE);
            }
            return _LoginUnkown;
        }
        public static IWebServiceException GetLoginDeleted()
        {
            if (_LoginDeleted == null)
            {
                _LoginDeleted = new WebServiceException(LOGIN_DELETED, "The login was deleted");
            }
            return _LoginDeleted;
        }
        /// <summary>
        /// Disabled (-200004), locked (-200005) and deleted (-200003) are separate codes, so
        /// callers can tell these login states apart by ErrorCode alone.
        /// </summary>
        public static IWebServiceException GetLoginDisabled()
        {
            if (_LoginDisabled == null)
            {
                _LoginDisabled = new WebServiceException(LOGIN_DISABLED, LOGIN_DISABLED_MESSAGE);
            }
            return _LoginDisabled;
        }
        public static IWebServiceException GetLoginLocked()
        {
            if (_LoginLocked == null)
            {
                _LoginLocked = new WebServiceException(LOGIN_LOCKED, LOGIN_LOCKED_MESSAGE);
            }
            return _LoginLocked;
        }
        /// <summary>
        /// Returns LOGIN_LICENSE_EXPIRED, -200006, the last code in the session-key range.
        /// </summary>
        public static IWebServiceException GetUserLicenseExpired()
        {
            if (_LoginLicenseExpired == null)
            {
                _LoginLicenseExpired = new WebServiceException(LOGIN_LICENSE_EXPIRED, LOGIN_LICENSE_EXPIRED_MESSAGE);
            }
            return _LoginLicenseExpired;
        }
        public static IWebServiceException GetAppLicenseExpired()
        {
            if (_AppLicenseExpired == null)
            {
                _AppLicenseExpired = new WebServiceException(APP_LICENSE_EXPIRED, UNKNOWN_MESSAGE);
            }
            return _AppLicenseExpired;
        }
        /// <summary>
        /// Returns -200001, the first code of the session-key range, for a caller service the
        /// session check does not recognise.
        /// </summary>
        public static IWebServiceException GetUnkownCaller()
        {
            if (_UnknownCaller == null)
            {
                _UnknownCaller = new WebServiceException(UNKNOWN_CALLER_SERVICE, UNKNOWN_CALLER_SERVICE_MESSAGE);
            }
            return _UnknownCaller;
        }
        /// <summary>
        /// Returns -999999, the same message text as several other catch-alls but a distinct code,
        /// so ErrorCode rather than Message is what tells these cases apart.
        /// </summary>
        public static IWebServiceException GetUnknown()
        {
            if (_Unknown == null)
            {
                _Unknown = new WebServiceException(UNKNOWN_CODE, UNKNOWN_MESSAGE);
            }
            return _Unknown;
        }
    }
}
