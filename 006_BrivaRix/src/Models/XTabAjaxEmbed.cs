/*
 * Answers AJAX requests for survey cross-tabulation data and lookup lists. Execute reads the
 * "action" parameter, checks the Referer against the configured domains, checks the authenticity
 * token, resolves the survey, then runs one Execute* handler. Handlers write into _Output through
 * SetSuccessOutput or SetException; the caller then reads Output and ContentType. The display and
 * page actions build an IXTabDefinition from request parameters, decoding JSON for questions,
 * settings, calculations and sub-populations, and run it through XTabFactory. Sub-populations
 * saved temporarily while parsing are tracked in _tempSubPops and deleted after dispatch, and name
 * lookups share one lazily created Query.
 */
using System;
using System.IO;
using System.Web;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using SyvonixCommon;
using SyvonixDAL;
using SyvonixUsers;
using SyvonixSurvey;
using SyvonixStyleSheet;
using SyvonixChart;
using Analysis.XTab;
using Analysis.UserData;
using Analysis.Interviews;
using SyvonixSearch;
using SyvonixSecurity.Cryptography;
using AppContext = SyvonixCommon.AppContext;
using Group = SyvonixUsers.Group;

namespace BrivaRix.Models
{
    /// <summary>
    /// Usage order is: construct with the current request and response, call Execute once, then
    /// read Output, ContentType and, after a false result, LastException. The class implements
    /// IExceptionnable by exposing the last message passed to SetException as an Exception.
    /// </summary>
    public class XTabAjaxEmbed : IExceptionnable
    {
        /// <summary>
        /// Set by InitSurvey and left null for the actions InitSurvey skips. Lookups that read
        /// _survey.Id, such as GetId with SurveyDependency, GetXTabPortfolio and GetXTabWaves, are
        /// reached here from handlers that need a survey, so they assume it is set.
        /// </summary>
        private SyvonixSurvey.ISurvey _survey = null;
        private User _currentUser = null;
        /// <summary>
        /// Only SetException assigns this. The HTML reply in ValidateDomain for a missing Referer
        /// leaves it null even though Execute returns false.
        /// </summary>
        private Exception _lastException = null;
        private HttpRequest _Request = null;
        private HttpResponse _Response = null;
        /// <summary>
        /// Cached by GetQuery, so every name lookup and the login query in one request share a
        /// single Query object.
        /// </summary>
        private Query _Query = null;
        /// <summary>
        /// When the request has no "action" parameter this default stays in place and Execute runs
        /// the cross-tab display.
        /// </summary>
        private string _QueryType = eAction.DISPLAY;
        /// <summary>
        /// Both format fields are filled in Execute from the "format" parameter. An empty value is
        /// treated as HTML by WriteCrossTabSuccess and by JSONBuilder.Append for result pages.
        /// </summary>
        private string _tableFormat = string.Empty;
        private string _chartFormat = string.Empty;
        /// <summary>
        /// Changed to "text/html" by the Referer check in ValidateDomain and to "text/javascript"
        /// by ExecuteEncryptionAlgorithm; the other paths reply in JSON.
        /// </summary>
        private string _contentType = "application/json";

        /// <summary>
        /// Receives sub-populations that JSONItemToSubPopulation saves with the Temporary method.
        /// ClearTemporarySubPopulations deletes them after the handler switch in Execute, so they
        /// last for one request.
        /// </summary>
        private ISubPopulationCollection _tempSubPops = SubPopulationFactory.GetCollection();

        /// <summary>
        /// Allowed values of the "action" parameter. Execute compares them with the switch on
        /// _QueryType, which is case-sensitive, so "GetSurveys" falls into the default branch and
        /// reports error.undefinedTypeOfQuery.
        /// </summary>
        private sealed class eAction
        {
            public const string LOGIN = "login";
            public const string DISPLAY = "display";
            public const string GET_SURVEYS = "getSurveys";
            public const string GET_PROFILES = "getProfiles";
            public const string GET_QUESTIONS = "getQuestions";
            public const string GET_RESPONSES = "getResponses";
            public const string GET_SUBPOPULATIONS = "getSubPopulations";
            public const string GET_WAVES = "getWaves";
            public const string GET_UNIVERSES = "getUniverses";
            public const string GET_WEIGHTINGS = "getWeightings";
            public const string GET_LEVELS = "getLevels";
            public const string GET_CHART_TEMPLATES = "getChartTemplates";
            public const string GET_TAB_STYLES = "getTabStyles";
            public const string GET_XTAB_SETTINGS = "getXTabSettings";
            public const string GET_PORTFOLIOS = "getPortfolios";
            public const string GET_PORTFOLIO_ITEMS = "getPortfolioItems";
            public const string GET_CALCULATED_QUESTIONS = "getCalculatedQuestions";
            public const string GET_CALCULATIONS = "getCalculations";
            public const string SEARCH = "search";
            public const string GET_INTERVIEWS = "getInterviews";
            public const string GET_ENCRYPTION_ALGO = "getEncAl";
            public const string GET_PAGES = "getPages";
            public const string LOAD_LOCALE = "loadLocale";
            
        }

        /// <summary>
        /// Keys JSONBuilder writes into the objects of a list reply; the client reads these names,
        /// so renaming one changes the reply format.
        /// </summary>
        private sealed class eJSONShared
        {
            public const string ID = "id";
            public const string NAME = "name";
            public const string DESCRIPTION = "description";
            public const string TYPE = "type";
            public const string VISIBLE = "visible";
        }

        private sealed class eJSONQuestion
        {
            public const string KEY = "key";
            public const string SHORTCUT = "shortcut";
            public const string CAPTION = "caption";
            public const string CHILDREN = "children";
        }

        /// <summary>
        /// Keys for responses: "count" appears only in verbose replies and "responses" holds the
        /// children of a sub-group.
        /// </summary>
        private sealed class eJSONResponse
        {
            public const string ENTRY_CODE = "entryCode";
            public const string COUNT = "count";
            public const string SUB_RESPONSES = "responses";
        }

        private sealed class eJSONLoopLevel
        {
            public const string QUESTION_IN_LEVEL = "questionsInLevel";
        }

        /// <summary>
        /// Keys for calculations. TOTAL_ROWS and TOTAL_COLUMNS are written for crosstab
        /// calculations only, and CODE is the main sub-calculation's code.
        /// </summary>
        private sealed class eJSONCalculation
        {
            public const string DIMENSION = "dimension";
            public const string TABLE = "table";
            public const string CHART = "chart";
            public const string CODE = "code";
            public const string TOTAL_ROWS = "totalRows";
            public const string TOTAL_COLUMNS = "totalColumns";
        }

        private sealed class eJSONPage
        {
            public const string OUTPUT = "output";
        }

        /// <summary>
        /// Names of request parameters, read through HttpRequest.Params, which merges query string,
        /// form, cookie and server variable values.
        /// </summary>
        private const string PARAM_ACTION = "action";
        private const string PARAM_AUTHENTICITY_TOKEN = "authenticityToken";
        private const string PARAM_LOGIN = "login";
        private const string PARAM_PASSWORD = "password";
        private const string PARAM_SURVEY = "survey";
        private const string PARAM_PROFILE = "profile";
        private const string PARAM_PORTFOLIO = "portfolio";
        private const string PARAM_QUESTION = "question";
        private const string PARAM_QUESTIONS = "questions";
        private const string PARAM_PORTFOLIO_ITEM = "portfolioItem";
        private const string PARAM_PROFILE_ROWS = "profileRows";
        private const string PARAM_ROWS = "rows";
        private const string PARAM_PROFILE_COLUMNS = "profileColumns";
        private const string PARAM_COLUMNS = "columns";
        private const string PARAM_PROFILE_EDGES = "profileEdges";
        private const string PARAM_EDGES = "edges";
        private const string PARAM_CALCULATIONS = "calculations";
        private const string PARAM_CHANGE_SCRIPT_OF_CALCULATION = "changeScriptOfCalculation";
        /// <summary>
        /// "chart" is used three ways: as this request parameter, as the key for the chart format
        /// inside the JSON "format" object, and as the page type string JSONBuilder writes for
        /// chart pages.
        /// </summary>
        private const string PARAM_CHART_TEMPLATE = "chart";
        private const string PARAM_SUB_POPULATION = "subPopulation";
        private const string PARAM_WAVES = "waves";
        private const string PARAM_WEIGHTING = "weighting";
        private const string PARAM_UNIVERSE = "universe";
        private const string PARAM_LEVEL = "level";
        private const string PARAM_TITLE = "title";
        private const string PARAM_WIDTH = "width";
        private const string PARAM_HEIGHT = "height";
        private const string PARAM_MAX_PER_PAGE = "maxPerPage";
        private const string PARAM_PAGE_INDEX = "page";
        private const string PARAM_SETTINGS = "settings";
        private const string PARAM_PATTERN = "pattern";
        /// <summary>
        /// Key passed to the encryption engine by the getEncAl action; the login password is
        /// decrypted with a key carried inside the password value instead (see Decrypt).
        /// </summary>
        private const string PARAM_ENCRYPTION_KEY = "key";
        private const string PARAM_FORMAT = "format";
        private const string PARAM_VERBOSE = "verbose";
        private const string PARAM_LOCALE = "locale";
        private const string PARAM_PARENT_NODE = "parentNode";
        private const string PARAM_DIMENSION = "dimension";
        private const string PARAM_TO_BUILD = "toBuild";
        private const string PARAM_RECURSIVE = "recursive";

        /// <summary>
        /// Values accepted for the table and chart formats. Anything other than these two or an
        /// empty string makes WriteCrossTabSuccess write nothing.
        /// </summary>
        private sealed class eResponseFormat
        {
            public const string JSON = "json";
            public const string HTML = "html";
        }

        /// <summary>
        /// Template for the reply envelope; BuildJSONResponse wraps it in "[{" and "}]". Data is
        /// placed inside quotes, so a JSON list built by JSONBuilder arrives as an escaped string
        /// the client decodes a second time. Example: success, data x, token t gives [{"success" :
        /// 1, "data" : "x", "token": "t" }].
        /// </summary>
        private const string JSON_RESPONSE = "\"success\" : {0}, \"data\" : \"{1}\", \"token\": \"{2}\" ";


        /// <summary>
        /// Only stores the request and response; nothing is read or validated until Execute runs.
        /// </summary>
        public XTabAjaxEmbed(HttpRequest Request, HttpResponse Response)
        {
            _Request = Request;
            _Response = Response;
        }

        public string ContentType
        {
            get { return _contentType; }
        }

        /// <summary>
        /// Returns the questions of a saved profile and/or a JSON list of questions. The profile
        /// parameter may be an id or a name; the profile must exist, not be deleted and belong to
        /// _survey. Questions decoded from the second parameter are appended after the profile's
        /// questions. The result is null when neither parameter yields a question, which callers
        /// use to tell that nothing was supplied.
        /// </summary>
        private IQuestionCollection GetProfile(string ParamProfile, string ParamQuestions)
        {
            IQuestionCollection questions = null;

            if (!string.IsNullOrEmpty(_Request.Params[ParamProfile]))
            {
                // The true flag scopes a name lookup to the current survey, so _survey must
                // already be set.
                int profileId = GetId("AV_Survey_Profiles", "SurveyProfileId", "SurveyProfileName", _Request.Params[ParamProfile], true);

                if (profileId > 0)
                {
                    Analysis.UserData.IProfileQuestions profile = Analysis.UserData.ProfileQuestionsFactory.GetProfile(profileId);

                    if (profile != null && !profile.IsDeleted && profile.SurveyId == _survey.Id)
                    {
                        questions = profile.GetQuestions();
                    }
                }
            }

            // Passing string.Empty as the second parameter name disables the JSON question list;
            // GetQuestionsProfile and ExecuteGetResponses use this to accept a profile alone.
            if (ParamQuestions == string.Empty) return questions;

            if (string.IsNullOrEmpty(_Request.Params[ParamQuestions])) return questions;

            object JSONQuestions = JSON.JsonDecode(_Request.Params[ParamQuestions]);

            // A value that decodes to something other than an array is ignored and the profile
            // result, possibly null, is returned.
            if (JSONQuestions == null || !IsArray(JSONQuestions)) return questions;

            ArrayList arrQuestions = (ArrayList)JSONQuestions;

            for (int i = 0; i < arrQuestions.Count; i++)
            {
                // Items may be shortcut strings or objects; unresolvable items return null and are
                // skipped without an error.
                IQuestion question = JSONItemToQuestion(arrQuestions[i]);

                if (question != null)
                {
                    // Created lazily so a list whose items all fail still returns null, letting
                    // GetDefinition treat that axis as not supplied.
                    if (questions == null) questions = QuestionFactory.GetCollection();
                    questions.Add(question);
                }
            }

            return questions;
        }

        /// <summary>
        /// These helpers test values produced by JSON.JsonDecode by runtime type name: ArrayList
        /// for arrays, Hashtable for objects, String, Double for every number, and Boolean. They
        /// call GetType, so the value must not be null.
        /// </summary>
        private bool IsArray(object o)
        {
            return o.GetType().Name == "ArrayList";
        }

        private bool IsHash(object o)
        {
            return o.GetType().Name == "Hashtable";
        }

        private bool IsString(object o)
        {
            return o.GetType().Name == "String";
        }

        private bool IsNumber(object o)
        {
            return o.GetType().Name == "Double";
        }

        private bool IsBoolean(object o)
        {
            return o.GetType().Name == "Boolean";
        }

        /// <summary>
        /// Loaded from AppContext on first use and cached for the rest of the request. In the
        /// dispatch path the first read comes after ValidateAuthenticityToken has called
        /// AppContext.CreateSession.
        /// </summary>
        private User CurrentUser
        {
            get
            {
                if (_currentUser == null) _currentUser = AppContext.GetUser();
                return _currentUser;
            }
        }

        /// <summary>
        /// Turns an id or a name into a row id. A numeric Value is returned as is, without checking
        /// that the row exists, is not deleted or belongs to the survey. Otherwise rows with
        /// isDeleted=0 and a matching name are read, and with several matches the last one read
        /// wins. Returns 0 when the reader is null or no row matches. Example: GetId("AV_Settings",
        /// "SettingsId", "Caption", "12", false) returns 12 without a query.
        /// </summary>
        private int GetId(string TableName, string FieldId, string FieldName, string Value, bool SurveyDependency)
        {
            if (MathUsefull.IsNumber(Value)) return Converter.ToInt(Value);

            string _sql = "SELECT " + FieldId + " FROM " + TableName + " WHERE " + FieldName + "='" + Query.FormatString(Value) + "' AND isDeleted=0";

            // With SurveyDependency the lookup also filters on SurveyId, which reads _survey.Id,
            // so callers passing true need InitSurvey to have succeeded.
            if (SurveyDependency) _sql += " AND SurveyId=" + _survey.Id;

            Query q = GetQuery();
            IDataReader dr = q.GetReader(_sql);

            if (dr == null) return 0;

            int id = 0;

            while (dr.Read())
            {
                // The cast requires the id column to hold an int; a different column type throws
                // here.
                id = (int)dr[FieldId];
            }
            dr.Close();

            return id;
        }

        /// <summary>
        /// Lazy single Query per instance; the readers taken from it are closed by their callers
        /// before the next lookup.
        /// </summary>
        private Query GetQuery()
        {
            if (_Query == null) _Query = QueryFactory.GetQuery();
            return _Query;
        }

        

        /// <summary>
        /// A success reply carries the given text as its data field; calling this again replaces
        /// the earlier reply.
        /// </summary>
        private void SetSuccessOutput(string Output)
        {
            BuildJSONResponse(true, Output);
        }

        /// <summary>
        /// Records the message as LastException and writes a failure reply whose data is the same
        /// message. Most messages are keys such as "error.noResult", but messages from cross-tab or
        /// interview exceptions are passed through as given. The last call in a request determines
        /// what the client sees.
        /// </summary>
        private void SetException(string ExceptionMessage)
        {
            _lastException = new Exception(ExceptionMessage);
            BuildJSONResponse(false, ExceptionMessage);
        }

        /// <summary>
        /// Reads _AuthenticityToken at call time, so the token echoed is whatever value the
        /// validation or login steps left there. Data and token both go through EscapeJavascript so
        /// quotes and backslashes do not break the envelope.
        /// </summary>
        private void BuildJSONResponse(bool Success, string Data)
        {
            _Output = "[{" + string.Format(JSON_RESPONSE, Success ? 1 : 0, JSONBuilder.EscapeJavascript(Data), JSONBuilder.EscapeJavascript(_AuthenticityToken)) + "}]";
        }

        /// <summary>
        /// Deletes the temporary sub-populations saved during this request, then empties the
        /// tracking collection so a second call deletes nothing.
        /// </summary>
        private void ClearTemporarySubPopulations()
        {
            foreach (ISubPopulation o in _tempSubPops)
            {
                o.Delete();
            }
            _tempSubPops.Clear();
        }

        /// <summary>
        /// Missing or empty "verbose" means false; any other value is left to Converter.ToBoolean.
        /// </summary>
        private bool IsVerbose()
        {
            if (string.IsNullOrEmpty(_Request.Params[PARAM_VERBOSE])) return false;

            return Converter.ToBoolean(_Request.Params[PARAM_VERBOSE]);
        }

        /// <summary>
        /// Starts as the token from the request, then is replaced by the value
        /// AppContext.CreateSession returns, or by "requireLogin" when no token was sent. Every
        /// JSON reply echoes it back.
        /// </summary>
        private string _AuthenticityToken = string.Empty;

        /// <summary>
        /// Three outcomes. The login action skips the check with an empty token. A missing token
        /// replies success with token "requireLogin" and stops. A token that matches a user
        /// validates that user and opens a new session; otherwise the token itself is passed to the
        /// string overload of CreateSession. An empty token from CreateSession is reported as
        /// error.invalidAuthenticityToken.
        /// </summary>
        private bool ValidateAuthenticityToken()
        {
            // PARAM_LOGIN and eAction.LOGIN hold the same text, so this matches the login action.
            if (_QueryType == PARAM_LOGIN)
            {
                _AuthenticityToken = string.Empty;
                return true;
            }

            if (_AuthenticityToken == string.Empty)
            {
                _AuthenticityToken = "requireLogin";
                // The reply reports success with empty data; the client has to read the
                // "requireLogin" token to learn that a login is needed, and Execute still returns
                // false.
                SetSuccessOutput(string.Empty);
                return false;
            }

            User user = User.FindByAuthenticityToken(_AuthenticityToken);

            if (user != null)
            {
                // A disabled, deleted, expired-licence or expired-password account is refused here
                // even with a valid token; ValidateUser has already set the error.
                if (!ValidateUser(user)) return false;

                // The new token replaces the incoming one and is the one sent back with the reply.
                _AuthenticityToken = AppContext.CreateSession(user);

                if (_AuthenticityToken != string.Empty) return true;

                SetException("error.invalidAuthenticityToken");

                return false;
            }
            else
            {
                _AuthenticityToken = AppContext.CreateSession(_AuthenticityToken);

                if (_AuthenticityToken == string.Empty)
                {
                    SetException("error.invalidAuthenticityToken");
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Requires a Referer header and an allowed-domains setting. Entries are separated by ";",
        /// trimmed, lowercased and de-duplicated. The Referer is first matched on scheme, host and
        /// port (GetLeftPart Authority), then on scheme, host, port and path with query removed
        /// (GetLeftPart Path). Entries therefore need their scheme, and case does not matter.
        /// Failures clear the token before the error reply.
        /// </summary>
        private bool ValidateDomain()
        {
            if (_Request.UrlReferrer == null)
            {
                // This failure replies with an HTML page rather than the JSON envelope and does
                // not set LastException.
                _Output = "<html><head><title>BrivaRix</title></head><body style=\"color:red;\">This page have to be called using an AJAX request</body></html>";
                _contentType = "text/html";
                return false;
            }

            AppSettings _as = AppSettings.GetInstance();
            string allowedDomains = _as[AppSettings.eAJAXKey.ALLOWED_DOMAINS];

            if (allowedDomains.Trim() == string.Empty)
            {
                // Cleared so the error reply does not echo a token the caller sent.
                _AuthenticityToken = string.Empty;
                SetException("error.allowedDomainsUndefined");
                return false;
            }

            Hashtable ht_domains = new Hashtable();

            string[] domains = allowedDomains.Split(';');
            foreach (string domain in domains)
            {
                if (domain.Trim() == string.Empty) continue;

                if (!ht_domains.ContainsKey(domain.Trim().ToLower())) ht_domains.Add(domain.Trim().ToLower(), true);
            }

            // A setting made of separators or spaces alone, such as ";;", leaves the table empty
            // and fails the same way as an empty setting.
            if (ht_domains.Count == 0)
            {
                _AuthenticityToken = string.Empty;
                SetException("error.allowedDomainsUndefined");
                return false;
            }

            // GetLeftPart drops the path here, so an entry listing the site root admits every page
            // on it; the path form below admits one page.
            string _url = _Request.UrlReferrer.GetLeftPart(UriPartial.Authority).ToLower();

            if (!ht_domains.ContainsKey(_url))
            {
                _url = _Request.UrlReferrer.GetLeftPart(UriPartial.Path).ToLower();

                if (!ht_domains.ContainsKey(_url))
                {
                    _AuthenticityToken = string.Empty;
                    SetException("error.pageNotAllowedToQuery");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs the request pipeline in a fixed order: locale load, Referer check, format parsing,
        /// action, encryption algorithm, token check, survey, dispatch, then temporary
        /// sub-population cleanup. It returns false on failure with Output already holding the
        /// error reply, except for the locale path, which returns true either way.
        /// </summary>
        public bool Execute()
        {
            // loadLocale is served before the domain and token checks, so a script tag without a
            // Referer can fetch a locale file.
            if (!string.IsNullOrEmpty(_Request.Params[PARAM_ACTION]) && _Request.Params[PARAM_ACTION] == eAction.LOAD_LOCALE)
            {
                ExecuteLoadLocale();

                return true;
            }

            if (!ValidateDomain()) return false;

            object _format;

            // "format" may be a JSON object giving "table" and "chart" separately, or any other
            // text used for both. Example: format=json sets both to "json";
            // format={"table":"html","chart":"json"} gives HTML tables and JSON charts. Values are
            // lowercased.
            if (!string.IsNullOrEmpty(_Request.Params[PARAM_FORMAT]))
            {
                _format = JSON.JsonDecode(_Request.Params[PARAM_FORMAT]);

                if (_format != null && IsHash(_format))
                {
                    Hashtable arrFormat = (Hashtable)_format;

                    if (arrFormat.ContainsKey("table")) _tableFormat = arrFormat["table"].ToString().ToLower();
                    if (arrFormat.ContainsKey(PARAM_CHART_TEMPLATE)) _chartFormat = arrFormat[PARAM_CHART_TEMPLATE].ToString().ToLower();
                }
                else
                {
                    _tableFormat = _Request.Params[PARAM_FORMAT].ToLower();
                    _chartFormat = _tableFormat;
                }
            }

            if (!string.IsNullOrEmpty(_Request.Params[PARAM_ACTION])) _QueryType = _Request.Params[PARAM_ACTION];

            // Handled before the token check, so a client without a token can call it;
            // ExecuteLogin decrypts the password with the same algorithm type.
            if (_QueryType == eAction.GET_ENCRYPTION_ALGO)
            {
                return ExecuteEncryptionAlgorithm();
            }

            // Without this parameter the field stays empty and ValidateAuthenticityToken answers
            // "requireLogin" unless the action is login.
            if (!string.IsNullOrEmpty(_Request.Params[PARAM_AUTHENTICITY_TOKEN])) _AuthenticityToken = _Request.Params[PARAM_AUTHENTICITY_TOKEN];

            if (!ValidateAuthenticityToken()) return false;

            if (!InitSurvey()) return false;

            bool result = false;

            // Each handler sets the reply itself; the value returned here only tells the caller
            // whether it succeeded.
            switch (_QueryType)
            {
                case eAction.LOGIN: result = ExecuteLogin(); break;
                case eAction.DISPLAY: result = ExecuteCrossTab(); break;
                case eAction.GET_SURVEYS: result = ExecuteGetSurveys(); break;
                case eAction.GET_PROFILES: result = ExecuteGetProfiles(); break;
                case eAction.GET_QUESTIONS: result = ExecuteGetQuestions(); break;
                case eAction.GET_RESPONSES: result = ExecuteGetResponses(); break;
                case eAction.GET_SUBPOPULATIONS: result = ExecuteGetSubPopulations(); break;
                case eAction.GET_WAVES: result = ExecuteGetWaves(); break;
                case eAction.GET_UNIVERSES: result = ExecuteGetUniverses(); break;
                case eAction.GET_WEIGHTINGS: result = ExecuteGetWeightings(); break;
                case eAction.GET_LEVELS: result = ExecuteGetLevels(); break;
                case eAction.GET_CHART_TEMPLATES: result = ExecuteGetChartTemplates(); break;
                case eAction.GET_TAB_STYLES: result = ExecuteGetTabStyles(); break;
                case eAction.GET_XTAB_SETTINGS: result = ExecuteGetXTabSettings(); break;
                case eAction.GET_PORTFOLIOS: result = ExecuteGetPortfolios(); break;
                case eAction.GET_PORTFOLIO_ITEMS: result = ExecuteGetPortfolioItems(); break;
                case eAction.GET_CALCULATED_QUESTIONS: result = ExecuteGetCalculatedQuestions(); break;
                case eAction.GET_CALCULATIONS: result = ExecuteGetCalculations(); break;
                case eAction.GET_INTERVIEWS: result = ExecuteGetInterviews(); break;
                case eAction.SEARCH: result = ExecuteSearch(); break;
                case eAction.GET_PAGES: result = ExecuteGetPages(); break;
                default:
                    SetException("error.undefinedTypeOfQuery");
                    result = false;
                    break;
            }

            // Runs after the switch whatever the handler returned, so temporary sub-populations
            // created by failed cross-tabs are deleted too.
            ClearTemporarySubPopulations();

            return result;
        }

        /// <summary>
        /// Listed actions need no survey and leave _survey null. Otherwise the "survey" parameter
        /// is an id when numeric and a name otherwise. The survey must exist, not be deleted and
        /// appear in the current user's survey collection. On success the user's settings for it
        /// are opened in AppContext.
        /// </summary>
        private bool InitSurvey()
        {
            if (_QueryType == eAction.GET_SURVEYS || _QueryType == eAction.LOGIN || _QueryType == eAction.GET_CHART_TEMPLATES || _QueryType == eAction.GET_TAB_STYLES || _QueryType == eAction.GET_XTAB_SETTINGS || _QueryType == eAction.GET_CALCULATIONS) return true;

            if (string.IsNullOrEmpty(_Request.Params[PARAM_SURVEY]))
            {
                SetException("error.expectedSurveyParam");
                return false;
            }

            string _SurveyInfo = _Request.Params[PARAM_SURVEY];

            if (MathUsefull.IsNumber(_SurveyInfo))
            {
                _survey = SurveyFactory.GetSurvey(Converter.ToInt(_SurveyInfo));
            }
            else
            {
                _survey = SurveyFactory.GetSurveyByName(_SurveyInfo);
            }

            if (_survey == null)
            {
                SetException("error.cannotFoundSurvey");
                return false;
            }

            if (_survey.IsDeleted)
            {
                SetException("error.surveyDeleted");
                return false;
            }

            // Access is decided by scanning the user's survey collection for the same Id; a survey
            // found by id but missing from that list is refused.
            ISurveyCollection surveys = SurveyFactory.GetCollection(CurrentUser);

            bool isFound = false;

            foreach (ISurvey s in surveys)
            {
                if (s.Id == _survey.Id)
                {
                    isFound = true;
                    break;
                }
            }

            if (!isFound)
            {
                // Cleared so that no later code works on a survey the user cannot open.
                _survey = null;
                SetException("error.surveyAccessDenied");
                return false;
            }

            ISurveySettings SurveySettings = SurveySettingsFactory.GetByUser(_survey.Id, CurrentUser);

            AppContext.OpenSurvey(SurveySettings);

            return true;
        }

        private string _Output = string.Empty;

        public string Output
        {
            get { return _Output; }
        }

        /// <summary>
        /// Builds a file name from the "locale" parameter plus ".js" under Scripts\Locale. When the
        /// file exists it redirects there with a "dmy" tick count so browsers fetch a fresh copy;
        /// Response.Redirect with true ends the response, so the empty output below is reached when
        /// the file is missing or no locale was given.
        /// </summary>
        private void ExecuteLoadLocale()
        {
            string _file = string.Empty;
            if (!string.IsNullOrEmpty(_Request.Params[PARAM_LOCALE])) _file = _Request.Params[PARAM_LOCALE] + ".js";

            string _path = _Request.PhysicalApplicationPath + "\\Scripts\\Locale\\" + _file;

            if (File.Exists(_path))
            {
                _Response.Redirect("Scripts/Locale/" + _file + "?dmy=" + DateTime.Now.Ticks, true);
            }

            _Output = string.Empty;
        }

        /// <summary>
        /// Reads login and password through the request indexer, decrypts the password, looks up
        /// and validates the user, then opens a session. The reply carries no data; the new token
        /// travels in the token field. FindUser or ValidateUser has already set the error when this
        /// returns false.
        /// </summary>
        private bool ExecuteLogin()
        {
            string _login = string.Empty;
            if (!string.IsNullOrEmpty(_Request[PARAM_LOGIN])) _login = _Request[PARAM_LOGIN];

            string _password = string.Empty;
            if (!string.IsNullOrEmpty(_Request[PARAM_PASSWORD])) _password = _Request[PARAM_PASSWORD];

            // A password not in "key-cipher" form decrypts to an empty string, which then fails
            // the lookup like a wrong password.
            _password = Decrypt(_password);

            User user = FindUser(_login, _password);

            if (user == null) return false;

            if (!ValidateUser(user)) return false;

            _AuthenticityToken = AppContext.CreateSession(user);

            SetSuccessOutput(string.Empty);

            return true;
        }

        /// <summary>
        /// Encodes the decrypted password with the engine's MD5 algorithm type and selects the user
        /// whose login and stored password both equal the encoded value. Only the first row read is
        /// turned into a User. A null reader reports error.cannotReadUsersTable; no matching row
        /// reports error.incorrectLoginOrPwd.
        /// </summary>
        private User FindUser(string Login, string Password)
        {
            CryptographyEngine crypto = new CryptographyEngine(CryptographyEngine.AlgorithmType.MD5);
            string encodedPassword = crypto.Encrypt(Password);

            string _sql = "SELECT * FROM AV_Users WHERE [UserLogin]='" + Query.FormatString(Login) + "' AND [UserPassword]='" + Query.FormatString(encodedPassword) + "';";

            Query q = GetQuery();
            IDataReader dr = q.GetReader(_sql);

            if (dr == null)
            {
                SetException("error.cannotReadUsersTable");
                return null;
            }

            User user = null;

            if (dr.Read())
            {
                // The schema table lets DbObjectComposite map the reader's current row into a
                // User.
                DataTable _t = q.GetSchemaTable("AV_Users");
                DbObjectComposite _c = new DbObjectComposite("AV_Users", "UserId", "UserName", _t, dr);
                user = new User(_c);
            }

            dr.Close();

            if (user == null)
            {
                SetException("error.incorrectLoginOrPwd");
            }

            return user;
        }

        /// <summary>
        /// Rejects a null, disabled or deleted account, an expired group licence and an expired
        /// password, setting a distinct error key for each. A licence expiration of 0 or less means
        /// no limit. Password expiry adds the right's PasswordExpiration MaxUnits, as days, to the
        /// last change date. Example: MaxUnits 90 and a change 90 days ago gives an expiration
        /// equal to or before now, so it fails.
        /// </summary>
        private bool ValidateUser(User MyUser)
        {
            if (MyUser == null)
            {
                SetException("error.cannotFoundUser");
                return false;
            }

            if (MyUser.IsDisabled)
            {
                SetException("error.userAccountDisabled");
                return false;
            }

            if (MyUser.IsDeleted)
            {
                SetException("error.userAccountDeleted");
                return false;
            }

            Group userGroup = new Group(MyUser.GroupId);

            if (userGroup.LicenceExpiration > 0)
            {
                // Both sides are OLE Automation day counts, with fractions for the time of day, so
                // expiry is reached during the expiration day once its fraction passes.
                if (userGroup.LicenceExpiration <= Math.Abs(DateTime.Now.ToOADate()))
                {
                    SetException("error.licenseExpired");
                    return false;
                }
            }

            Right userRight = new Right(MyUser.RightId);

            // A MaxUnits of 0 or less turns password expiry off for this right.
            if (userRight.Authentication["PasswordExpiration"].MaxUnits > 0)
            {
                DateTime lastPasswordChange = DateTime.FromOADate(MyUser.DateOfPasswordChange);
                int valability = userRight.Authentication["PasswordExpiration"].MaxUnits;

                DateTime expirationDate = lastPasswordChange.AddDays(valability);

                if (DateTime.Compare(expirationDate, DateTime.Now) <= 0)
                {
                    SetException("error.passwordExpired");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs the cross-tab and returns one result page selected by "page", which is zero-based.
        /// An index at or beyond the page count falls back to page 0; example: page=5 with three
        /// pages returns the first page. Tables use the table format and charts the chart format.
        /// </summary>
        private bool ExecuteCrossTab()
        {
            IXTabResults results = DoCrossTab();

            if (results == null) return false;

            int pageIndex = GetXTabPageIndex();

            if (results.Count <= pageIndex) pageIndex = 0;

            if (results[pageIndex].Type == eXTabResultType.Table)
            {
                WriteCrossTabSuccess(results[pageIndex], _tableFormat);
            }

            if (results[pageIndex].Type == eXTabResultType.Chart)
            {
                WriteCrossTabSuccess(results[pageIndex], _chartFormat);
            }

            return true;
        }

        /// <summary>
        /// An empty format or "html" writes HTML sized by the width and height parameters, which
        /// are 0 when absent. "json" writes the page's JSON. Any other format writes nothing,
        /// leaving _Output as it was.
        /// </summary>
        private void WriteCrossTabSuccess(IXTabResultPage Page, string Format)
        {
            if (Format == string.Empty || Format == eResponseFormat.HTML)
            {
                int width = GetChartSize(PARAM_WIDTH);
                int height = GetChartSize(PARAM_HEIGHT);
                
                SetSuccessOutput(Page.GetHtmlAJAXOutput(width, height));
            }

            if (Format == eResponseFormat.JSON)
            {
                SetSuccessOutput(Page.GetJSONOutput());
            }
        }

        /// <summary>
        /// Builds the definition, executes it and returns the result pages, or null with an error
        /// set. An execution failure passes on the cross-tab's own exception message when it has
        /// one, and an empty result is reported as error.noResult.
        /// </summary>
        private IXTabResults DoCrossTab()
        {
            IXTabDefinition def = GetDefinition();

            if (def == null) return null;

            IXTab xt = XTabFactory.GetXTab(def);

            if (!xt.Execute())
            {
                if (xt.LastException != null)
                {
                    SetException(xt.LastException.Message);
                }
                else
                {
                    SetException("error.cannotExecuteCrossTab");
                }

                return null;
            }

            if (xt.Results.Count == 0)
            {
                SetException("error.noResult");
                return null;
            }

            return xt.Results;
        }

        /// <summary>
        /// Starts from the stored definition of a portfolio item when one is given, or a fresh
        /// definition otherwise, then applies request parameters in order: axes, chart template,
        /// settings, calculations, calculation script change, JSON-chart filtering, sub-population,
        /// waves, weighting, universe, level, headers and title. Settings must be applied before
        /// calculations because later steps edit def.Settings. Returns null with an error set when
        /// nothing defines the cross-tab.
        /// </summary>
        private IXTabDefinition GetDefinition()
        {
            IPortfolioItem XTabPortfolio = GetXTabPortfolio();

            IQuestionCollection ProfileQuestionsInRow = GetProfile(PARAM_PROFILE_ROWS, PARAM_ROWS);
            IQuestionCollection ProfileQuestionsInColumn = GetProfile(PARAM_PROFILE_COLUMNS, PARAM_COLUMNS);
            IQuestionCollection ProfileQuestionsInEdge = GetProfile(PARAM_PROFILE_EDGES, PARAM_EDGES);

            // At least one axis list or a portfolio item is needed; profiles or question lists
            // that resolve to nothing count as missing.
            if (ProfileQuestionsInRow == null && ProfileQuestionsInColumn == null && ProfileQuestionsInEdge == null && XTabPortfolio == null)
            {
                SetException("error.noQuestionsDefined");
                return null;
            }

            IXTabDefinition def = XTabFactory.GetDefinition();

            bool hasPortfolio = false;

            if (XTabPortfolio != null)
            {
                // The portfolio item's definition object is used directly and edited below in
                // place of the fresh one.
                def = XTabPortfolio.Definition;
                hasPortfolio = true;
            }

            if (def == null)
            {
                SetException("error.cannotCreateCrossTabDef");
                return null;
            }

            // Marks the definition as built for this AJAX entry point before any axis or setting
            // is applied.
            def.IsAjaxSpecific = true;

            if (ProfileQuestionsInRow != null)
            {
                // With a portfolio, a supplied axis replaces the stored one; without a portfolio
                // the fresh definition's lists receive the questions.
                if (hasPortfolio) def.QuestionsInRow.Clear();

                foreach (IQuestion q in ProfileQuestionsInRow)
                {
                    def.QuestionsInRow.Add(q);
                }
            }

            if (ProfileQuestionsInColumn != null)
            {
                if (hasPortfolio) def.QuestionsInColumn.Clear();

                foreach (IQuestion q in ProfileQuestionsInColumn)
                {
                    def.QuestionsInColumn.Add(q);
                }
            }

            if (ProfileQuestionsInEdge != null)
            {
                if (hasPortfolio) def.QuestionsInEdge.Clear();

                foreach (IQuestion q in ProfileQuestionsInEdge)
                {
                    def.QuestionsInEdge.Add(q);
                }
            }

            bool useTempChartTemplate = false;

            // A chosen template makes calculations given by plain id default to ChartOnly display;
            // without one they default to TableOnly.
            IChartTemplate temp = GetXTabChart();

            if (temp != null)
            {
                def.ChartTemplate = temp;
                useTempChartTemplate = true;
            }

            IXTabSettings tempSettings = GetXTabSettings();

            if (tempSettings != null)
            {
                // The settings object replaces the definition's settings whole, including its
                // calculation list, which the next steps then edit.
                def.Settings = tempSettings;
            }

            ICalculationCollection tempCalculations = GetXTabCalculations(useTempChartTemplate ? eCalculationDisplayType.ChartOnly : eCalculationDisplayType.TableOnly);

            if (tempCalculations != null)
            {
                // Calculations from the request replace those of the settings rather than being
                // added to them.
                def.Settings.Calculations.Clear();

                foreach (ICalculation c in tempCalculations)
                {
                    def.Settings.Calculations.Add(c);
                }
            }

            // The "name§script" parameter replaces the script of every calculation whose name
            // matches exactly; no match changes nothing.
            Hashtable CalculationScript = this.GetXTabChangeScriptOfCalculation();
            if (CalculationScript != null)
            {
                string calcName = CalculationScript["name"].ToString();
                string calcScript = CalculationScript["script"].ToString();

                foreach (ICalculation calc in def.Settings.Calculations)
                {
                    if (calc.Name == calcName)
                    {
                        calc.Script = calcScript;
                    }
                }
            }

            // A request for a JSON chart keeps calculations shown in charts whose dimension fits
            // the axes: crosstab calculations when rows and columns both have questions, flat ones
            // otherwise, each switched to ChartOnly. Example: two row questions and no column
            // questions keep flat calculations shown as ChartOnly or BothTableAndChart. When none
            // fit, the selected calculations are used instead.
            if (_Request.Params[PARAM_CHART_TEMPLATE] == "__create_json_chart__" && _Request.Params[PARAM_ACTION] == eAction.DISPLAY)
            {
                bool calcForCrossTab = (def.QuestionsInRow.Count > 0 && def.QuestionsInColumn.Count > 0);

                ICalculationCollection c = CalculationFactory.GetCollection();

                foreach (ICalculation calc in def.Settings.Calculations)
                {
                    if (calc.Display == eCalculationDisplayType.BothTableAndChart || calc.Display == eCalculationDisplayType.ChartOnly)
                    {
                        if (calcForCrossTab && calc.GetCalculationType() == eCalculationType.CrossTab)
                        {
                            calc.Display = eCalculationDisplayType.ChartOnly;
                            c.Add(calc);
                        }
                        else if (!calcForCrossTab && calc.GetCalculationType() == eCalculationType.Flat)
                        {
                            calc.Display = eCalculationDisplayType.ChartOnly;
                            c.Add(calc);
                        }
                    }
                }

                if (c.Count == 0)
                {
                    foreach (ICalculation calc in def.Settings.Calculations)
                    {
                        if (calc.IsSelected)
                        {
                            calc.Display = eCalculationDisplayType.ChartOnly;
                            c.Add(calc);
                        }
                    }
                }

                // The filtered collection replaces the definition's list, so calculations not kept
                // are dropped from this run.
                def.Settings.Calculations = c;
            }

            // A sub-population given as a JSON script is saved temporarily here and deleted by
            // Execute after the handler returns.
            ISubPopulation tempSubPop = this.GetXTabSubPopulation();

            if (tempSubPop != null)
            {
                def.Properties.SubPopulationId = tempSubPop.Id;
            }

            // Returns null for data sources other than SurfFile, in which case the definition's
            // waves are left unchanged.
            IWaveCollection tempWaves = GetXTabWaves();

            if (tempWaves != null)
            {
                def.Waves = tempWaves;
            }

            IWeighting tempWeighting = GetXTabWeighting();

            if (tempWeighting != null)
            {
                def.Properties.WeightingId = tempWeighting.Id;
            }

            IUniverse tempUniverse = GetXTabUniverse();

            if (tempUniverse != null)
            {
                def.Properties.UniverseId = tempUniverse.Id;
            }

            ILoopLevel tempLevel = GetXTabLevel();

            if (tempLevel != null)
            {
                def.Properties.LevelId = tempLevel.Id;
            }

            // Headers and footers are reset to blank on every request, overriding any stored in
            // the portfolio item or the chosen settings.
            def.Settings.MergeOptions.Headers.Headers = MergeOptionsFactory.GetHeader("Header", string.Empty, string.Empty, string.Empty);
            def.Settings.MergeOptions.Headers.Footers = MergeOptionsFactory.GetHeader("Footer", string.Empty, string.Empty, string.Empty);

            if (GetXTabTitle() != string.Empty) def.Title = GetXTabTitle();

            return def;
        }

        /// <summary>
        /// A string item is looked up by shortcut and returned unchanged. An object needs a
        /// "shortcut" key; the found question then receives item properties, formatting, caption,
        /// sort, statistic, aggregation and break settings, and a response selection. Other item
        /// types, unknown shortcuts and objects without "shortcut" return null.
        /// </summary>
        private IQuestion JSONItemToQuestion(object JSONItem)
        {
            IQuestion question = null;

            switch (JSONItem.GetType().Name)
            {
                case "String":
                    string sq = (string)JSONItem;

                    if (sq == string.Empty) return question;

                    return QuestionFactory.GetQuestionByShortcut(sq);

                case "Hashtable":
                    Hashtable ht = (Hashtable)JSONItem;

                    if (!ht.ContainsKey("shortcut")) return question;

                    question = QuestionFactory.GetQuestionByShortcut(ht["shortcut"].ToString());

                    if (question != null)
                    {
                        JSONItemLSWU(ht, question.Properties);

                        JSONItemFormatting(ht, question.Formatting);

                        // "caption" and "name" both set ShortCaption; when both are present the
                        // one the Hashtable enumerates later wins, and that order is not defined.
                        foreach (string key in ht.Keys)
                        {
                            if (key == "caption" || key == "name")
                            {
                                question.ShortCaption = ht[key].ToString();
                            }
                            else if (key == "sort")
                            {
                                question.Settings.Sort = JSONItemConvertToSort(ht[key], question.Settings.Sort);
                            }
                            else if (key == "statistic")
                            {
                                question.Settings.AllowStatisticCalculation = JSONItemConvertToBool(ht[key]);
                            }
                            else if (key == "aggregation")
                            {
                                // Only numeric values are used; Convert.ToInt32 rounds halves to
                                // even, so 2.5 gives 2 and 3.5 gives 4.
                                if (IsNumber(ht[key])) question.Settings.Aggregation = Convert.ToInt32((double)ht[key]);
                            }
                            else if (key == "breakAfter")
                            {
                                question.Settings.IsBreakAfter = JSONItemConvertToBool(ht[key]);
                            }
                        }

                        // The three response modes: "responses" alone rebuilds the list in the
                        // given order with optional groups; "excludeResponses" alone deselects the
                        // listed entry codes; both together edit existing responses in place, then
                        // deselect the exclusions.
                        if (ht.ContainsKey("responses") && !ht.ContainsKey("excludeResponses"))
                        {
                            if (IsArray(ht["responses"]))
                            {
                                // The clone keeps the original responses available for lookups
                                // after the question's own list is cleared.
                                IResponseCollection origResponses = question.Responses.Clone();
                                question.Responses.Clear();

                                // Group entry codes count down from -1000 for each group created:
                                // the first top-level group gets "-1001" and the next sibling
                                // "-1002".
                                JSONItemSelectedResponses((ArrayList)ht["responses"], origResponses, question.Responses, -1000, true);
                            }
                        }
                        else if (ht.ContainsKey("excludeResponses") && !ht.ContainsKey("responses"))
                        {
                            // Entries are unique identifiers; ones that match no response are
                            // skipped, and the response list keeps its order and contents.
                            if (IsArray(ht["excludeResponses"]))
                            {
                                ArrayList excludedResponses = (ArrayList)ht["excludeResponses"];

                                for (int i = 0; i < excludedResponses.Count; i++)
                                {
                                    IResponse r = question.Responses.GetFromUniqueIdentifier(excludedResponses[i].ToString());

                                    if (r != null) r.IsSelected = false;
                                }
                            }
                        }
                        else if (ht.ContainsKey("responses") && ht.ContainsKey("excludeResponses"))
                        {
                            // In this mode plain string or number items in "responses" are
                            // ignored; only objects with an "entryCode" edit the matching
                            // response, without changing the order.
                            if (IsArray(ht["responses"]))
                            {
                                ArrayList responses = (ArrayList)ht["responses"];

                                IResponse response = null;
                                Hashtable responseDefinition = null;

                                for (int i = 0; i < responses.Count; i++)
                                {
                                    if (IsHash(responses[i]))
                                    {
                                        responseDefinition = (Hashtable)responses[i];

                                        if (responseDefinition.ContainsKey("entryCode"))
                                        {
                                            response = question.Responses.GetFromUniqueIdentifier(responseDefinition["entryCode"].ToString());

                                            if (response != null)
                                            {
                                                JSONItemResponse(responseDefinition, response, true);
                                            }
                                        }
                                    }
                                }
                            }

                            if (IsArray(ht["excludeResponses"]))
                            {
                                ArrayList excludedResponses = (ArrayList)ht["excludeResponses"];

                                IResponse response = null;

                                for (int i = 0; i < excludedResponses.Count; i++)
                                {
                                    response = question.Responses.GetFromUniqueIdentifier(excludedResponses[i].ToString());

                                    if (response != null) response.IsSelected = false;
                                }
                            }
                        }
                    }

                    break;
            }

            return question;
        }

        /// <summary>
        /// Rebuilds ResponsesToUpdate from a JSON list. Numbers and strings pick a clone of the
        /// original response with that identifier; objects with "entryCode" pick a clone and apply
        /// its settings; objects with a "responses" array create a sub-group and recurse into it.
        /// Visible sets the selection of the items at this level.
        /// </summary>
        private void JSONItemSelectedResponses(ArrayList Responses, IResponseCollection OriginalResponses, IResponseCollection ResponsesToUpdate, int LastResponseGroupId, bool Visible)
        {
            IResponse response = null;

            for (int i = 0; i < Responses.Count; i++)
            {
                if (IsNumber(Responses[i]) || IsString(Responses[i]))
                {
                    // A clone is added so the same original response can be listed more than once
                    // or inside several groups without sharing one object.
                    response = OriginalResponses.GetFromUniqueIdentifier(Responses[i].ToString()).Clone();
                    if (response != null)
                    {
                        response.IsSelected = Visible;
                        ResponsesToUpdate.Add(response);
                    }
                }
                else if (IsHash(Responses[i]))
                {
                    Hashtable responseDefinition = (Hashtable)Responses[i];

                    if (responseDefinition.ContainsKey("entryCode"))
                    {
                        response = OriginalResponses.GetFromUniqueIdentifier(responseDefinition["entryCode"].ToString()).Clone();
                        if (response != null)
                        {
                            JSONItemResponse(responseDefinition, response, Visible);
                            ResponsesToUpdate.Add(response);
                        }
                    }
                    else if (responseDefinition.ContainsKey("responses") && IsArray(responseDefinition["responses"]))
                    {
                        // A new sub-group response is built from the object's caption and
                        // formatting; its entry code comes from the decremented counter.
                        response = QuestionFactory.GetResponse();
                        response.Type = eResponseType.SubGroup;
                        LastResponseGroupId--;
                        response.EntryCode = LastResponseGroupId.ToString();
                        JSONItemResponse(responseDefinition, response, Visible);

                        // Children of a group are added deselected unless the group object sets
                        // "subResponsesVisible" to a true value.
                        bool visibleGroup = false;

                        if (responseDefinition.ContainsKey("subResponsesVisible"))
                        {
                            visibleGroup = JSONItemConvertToBool(responseDefinition["subResponsesVisible"]);
                        }

                        JSONItemSelectedResponses((ArrayList)responseDefinition["responses"], OriginalResponses, response.Responses, LastResponseGroupId, visibleGroup);

                        ResponsesToUpdate.Add(response);
                    }
                }
            }
        }

        /// <summary>
        /// Selection is first set from Visible, then a "visible" key overrides it. "caption" and
        /// "name" both set the caption, and "sort" here is a boolean for AllowSort, unlike the
        /// integer sort of questions.
        /// </summary>
        private void JSONItemResponse(Hashtable Definition, IResponse Response, bool Visible)
        {
            Response.IsSelected = Visible;

            JSONItemLSWU(Definition, Response.Properties);
            JSONItemFormatting(Definition, Response.Formatting);

            foreach (string key in Definition.Keys)
            {
                if (key == "caption" || key == "name")
                {
                    Response.Caption = Definition[key].ToString();
                }
                else if (key == "sort")
                {
                    Response.Settings.AllowSort = JSONItemConvertToBool(Definition[key]);
                }
                else if (key == "visible")
                {
                    Response.IsSelected = JSONItemConvertToBool(Definition[key]);
                }
            }
        }

        /// <summary>
        /// Applies the subPopulation, level, universe and weighting keys, each resolved by the
        /// matching GetXTab lookup. Values are turned into text with ToString; a value that does
        /// not resolve leaves the property unchanged.
        /// </summary>
        private void JSONItemLSWU(Hashtable Definition, IItemProperties Properties)
        {
            foreach (string key in Definition.Keys)
            {
                if (key == PARAM_SUB_POPULATION)
                {
                    ISubPopulation subPop = GetXTabSubPopulation(Definition[key].ToString());

                    if (subPop != null) Properties.SubPopulationId = subPop.Id;
                }
                else if (key == PARAM_LEVEL)
                {
                    ILoopLevel level = GetXTabLevel(Definition[key].ToString());

                    if (level != null) Properties.LevelId = level.Id;
                }
                else if (key == PARAM_UNIVERSE)
                {
                    IUniverse universe = GetXTabUniverse(Definition[key].ToString());

                    if (universe != null) Properties.UniverseId = universe.Id;
                }
                else if (key == PARAM_WEIGHTING)
                {
                    IWeighting weighting = GetXTabWeighting(Definition[key].ToString());

                    if (weighting != null) Properties.WeightingId = weighting.Id;
                }
            }
        }

        /// <summary>
        /// Boolean style keys go through JSONItemConvertToBool; the colour keys, with their
        /// alternative names, are stored as given without checking their form.
        /// </summary>
        private void JSONItemFormatting(Hashtable Definition, IItemFormatting Formatting)
        {
            foreach (string key in Definition.Keys)
            {
                if (key == "bold")
                {
                    Formatting.isBold = JSONItemConvertToBool(Definition[key]);
                }
                else if (key == "italic")
                {
                    Formatting.isItalic = JSONItemConvertToBool(Definition[key]);
                }
                else if (key == "underline")
                {
                    Formatting.isUnderline = JSONItemConvertToBool(Definition[key]);
                }
                else if (key == "foreColor" || key == "fontColor")
                {
                    Formatting.HexaForeColor = Definition[key].ToString();
                }
                else if (key == "backColor" || key == "background")
                {
                    Formatting.HexaBackColor = Definition[key].ToString();
                }
            }
        }

        /// <summary>
        /// Tries in order: a JSON boolean, the words "enable" and "disable", a numeric value
        /// converted through an int, then Converter.ToBoolean, with false when that throws.
        /// Example: "enable" gives true and a value the converter rejects gives false.
        /// </summary>
        private bool JSONItemConvertToBool(object value)
        {
            if (IsBoolean(value)) return (bool)value;

            if (IsString(value))
            {
                if (value.ToString() == "enable") return true;
                if (value.ToString() == "disable") return false;
            }

            if (MathUsefull.IsNumber(value)) return Converter.ToBoolean((object)Converter.ToInt(value));

            try
            {
                return Converter.ToBoolean(value);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Maps a JSON value to a sort code. Booleans give 1 for true and 0 for false. "asc",
        /// "ascending" and "reverse" give 2; "enable", "desc" and "descending" give 1; "disable"
        /// gives 0. Numbers are rounded to int and other strings or types return DefaultValue, so
        /// "random" keeps the current sort.
        /// </summary>
        private int JSONItemConvertToSort(object value, int DefaultValue)
        {
            if (IsBoolean(value))
            {
                if ((bool)value) return 1;
                return 0; // sans tri
            }

            if (IsString(value))
            {
                if (value.ToString() == "reverse" || value.ToString() == "asc" || value.ToString() == "ascending") return 2;
                if (value.ToString() == "enable" || value.ToString() == "desc" || value.ToString() == "descending") return 1;
                if (value.ToString() == "disable") return 0;
            }
            else if (IsNumber(value)) return Convert.ToInt32((double)value);
            else return DefaultValue;

            return DefaultValue;
        }

        private string GetXTabTitle()
        {
            if (string.IsNullOrEmpty(_Request.Params[PARAM_TITLE])) return string.Empty;

            return _Request.Params[PARAM_TITLE];
        }

        /// <summary>
        /// Missing or non-numeric values give page 0.
        /// </summary>
        private int GetXTabPageIndex()
        {
            if (string.IsNullOrEmpty(_Request.Params[PARAM_PAGE_INDEX])) return 0;

            string pageIndex = _Request.Params[PARAM_PAGE_INDEX];

            if (!MathUsefull.IsNumber(pageIndex)) return 0;

            return Converter.ToInt(pageIndex);
        }

        /// <summary>
        /// The "portfolioItem" parameter is an item id, or "folder name|item title". The named form
        /// is looked up within the current survey and the last matching row wins. The item must not
        /// be deleted and must belong to the survey. Example: "Sales|Summary" looks for title
        /// Summary in folder Sales, while "A|B|C" splits into three parts and returns null.
        /// </summary>
        private IPortfolioItem GetXTabPortfolio()
        {
            if (string.IsNullOrEmpty(_Request.Params[PARAM_PORTFOLIO_ITEM])) return null;

            string xtabPortfolio = _Request.Params[PARAM_PORTFOLIO_ITEM];

            int portfolioId = 0;

            if (MathUsefull.IsNumber(xtabPortfolio))
            {
                portfolioId = Converter.ToInt(xtabPortfolio);
            }
            else
            {
                string[] _values = xtabPortfolio.Split('|');

                if (_values.Length != 2) return null;

                string portfolioName = _values[0];
                string portfolioItemName = _values[1];

                if (portfolioName == string.Empty || portfolioItemName == string.Empty) return null;

                string _sql = string.Format("SELECT AV_FolderContent.FolderContentId FROM AV_FolderContent INNER JOIN AV_Folders ON AV_FolderContent.FolderId = AV_Folders.FolderId WHERE (AV_Folders.FolderName='{0}' AND AV_FolderContent.FolderContentTitle='{1}' AND AV_Folders.SurveyId={2});", 
                    Query.FormatString(portfolioName),
                    Query.FormatString(portfolioItemName),
                    _survey.Id);

                Query q = GetQuery();
                IDataReader dr = q.GetReader(_sql);

                if (dr == null) return null;

                while (dr.Read())
                {
                    portfolioId = (int)dr["FolderContentId"];
                }

                dr.Close();
            }

            // 0 covers both an empty name lookup and a numeric parameter of 0.
            if (portfolioId <= 0) return null;

            IPortfolioItem portfolio = PortfolioFactory.GetPortfolioItem(portfolioId);

            if (portfolio.IsDeleted || portfolio.SurveyId != _survey.Id) return null;

            return portfolio;
        }

        /// <summary>
        /// The "settings" parameter is either a JSON object describing settings or an id or caption
        /// of stored settings; stored settings are not scoped to the survey. Example: settings=7
        /// decodes to a number, so GetId returns 7 directly. Missing, unknown or deleted stored
        /// settings return null, which leaves the definition's settings unchanged.
        /// </summary>
        private IXTabSettings GetXTabSettings()
        {
            if (string.IsNullOrEmpty(_Request.Params[PARAM_SETTINGS])) return null;

            object JSONSettings = JSON.JsonDecode(_Request.Params[PARAM_SETTINGS]);

            if (JSONSettings != null && !IsNumber(JSONSettings) && !IsString(JSONSettings))
            {
                // A JSON array also reaches this call and yields null, since only objects are
                // accepted there.
                return JSONItemToXTabSettings(JSONSettings);
            }

            int settingsId = GetId("AV_Settings", "SettingsId", "Caption", _Request.Params[PARAM_SETTINGS], false);

            if (settingsId <= 0) return null;

            IXTabSettings XSettings = XTabSettingsFactory.GetSettings(settingsId);

            if (XSettings == null) return null;

            if (XSettings.IsDeleted) return null;

            return XSettings;

        }

        /// <summary>
        /// An object may name stored settings to start from with "name" or "id", where "name" wins
        /// when both are set. An unknown name returns null, while a deleted one falls back to new
        /// default settings. The sections "rows", "columns", "edges", "calculations" and "results"
        /// are then applied on top, and sections whose value is not an object are ignored.
        /// </summary>
        private IXTabSettings JSONItemToXTabSettings(object JSONItem)
        {
            if (!IsHash(JSONItem)) return null;

            IXTabSettings XSettings = null;
            Hashtable Json = (Hashtable)JSONItem;

            if (Json.ContainsKey("name") || Json.ContainsKey("id"))
            {
                string settingsName = string.Empty;

                if (Json.ContainsKey("name")) settingsName = Json["name"].ToString();
                else settingsName = Json["id"].ToString();

                int settingsId = GetId("AV_Settings", "SettingsId", "Caption", settingsName, false);

                // An unknown base discards the whole object, unlike a deleted base, which
                // continues with defaults below.
                if (settingsId <= 0) return null;

                XSettings = XTabSettingsFactory.GetSettings(settingsId);

                if (XSettings == null || XSettings.IsDeleted) XSettings = null;
            }

            if (XSettings == null) XSettings = XTabSettingsFactory.GetSettings();

            foreach (string key in Json.Keys)
            {
                if (IsHash(Json[key]))
                {

                    if (key == PARAM_ROWS)
                    {
                        JSONItemXTabSettingsRows((Hashtable)Json[key], XSettings);
                    }
                    else if (key == PARAM_COLUMNS)
                    {
                        JSONItemXTabSettingsCols((Hashtable)Json[key], XSettings);
                    }
                    else if (key == PARAM_EDGES)
                    {
                        JSONItemXTabSettingsEdges((Hashtable)Json[key], XSettings);
                    }
                    else if (key == PARAM_CALCULATIONS)
                    {
                        JSONItemXTabSettingsCalcs((Hashtable)Json[key], XSettings);
                    }
                    else if (key == "results")
                    {
                        JSONItemXTabSettingsResults((Hashtable)Json[key], XSettings);
                    }
                }
            }

            return XSettings;
        }

        /// <summary>
        /// Applies row options. "suppression" accepts a boolean to turn suppression on or off, an
        /// empty string to turn it off, or a number to turn it on with that threshold; example: 5
        /// sets Activate true and ThresholdValue 5. Non-empty strings are ignored. "total" and
        /// "totalQuestion" go through JSONItemXTabSettingsTotal.
        /// </summary>
        private void JSONItemXTabSettingsRows(Hashtable h, IXTabSettings s)
        {
            foreach (string key in h.Keys)
            {
                if (key == "total")
                {
                    JSONItemXTabSettingsTotal(s.MergeOptions.Totals.Row, h[key]);
                }
                else if (key == "totalQuestion")
                {
                    JSONItemXTabSettingsTotal(s.MergeOptions.Totals.Question, h[key]);
                }
                else if (key == "showCaption")
                {
                    s.MergeOptions.Captions.ShowQuestionCaptionsInRow = JSONItemConvertToBool(h[key]);
                }
                else if (key == "suppression")
                {
                    if (IsBoolean(h[key]))
                    {
                        s.MergeOptions.Suppressions.Row.Activate = JSONItemConvertToBool(h[key]);
                    }
                    else if (IsString(h[key]) && h[key].ToString() == string.Empty)
                    {
                        s.MergeOptions.Suppressions.Row.Activate = false;
                    }
                    else if (IsNumber(h[key]))
                    {
                        s.MergeOptions.Suppressions.Row.Activate = true;
                        s.MergeOptions.Suppressions.Row.ThresholdValue = (double)h[key];
                    }
                }
                else if (key == "sort")
                {
                    s.MergeOptions.Sortings.Row = JSONItemConvertToSort(h[key], s.MergeOptions.Sortings.Row);
                }
                else if (key == "breakTable")
                {
                    s.MergeOptions.Breaks.OnePagePerQuestionInRow = JSONItemConvertToBool(h[key]);
                }
                else if (key == "breakChart")
                {
                    s.MergeOptions.Chart.OnePagePerQuestionInRow = JSONItemConvertToBool(h[key]);
                }
                else if (key == "copyTotal")
                {
                    s.MergeOptions.Breaks.CopyTotalRowsInBreaks = JSONItemConvertToBool(h[key]);
                }
                else if (key == "onTheirOwnRow")
                {
                    s.MergeOptions.Captions.QuestionCaptionsInTheirOwnRow = JSONItemConvertToBool(h[key]);
                }
            }
        }

        /// <summary>
        /// Column counterpart of the row options, without "totalQuestion" and "onTheirOwnRow";
        /// "suppression" follows the same value rules.
        /// </summary>
        private void JSONItemXTabSettingsCols(Hashtable h, IXTabSettings s)
        {
            foreach (string key in h.Keys)
            {
                if (key == "total")
                {
                    JSONItemXTabSettingsTotal(s.MergeOptions.Totals.Column, h[key]);
                }
                else if (key == "showCaption")
                {
                    s.MergeOptions.Captions.ShowQuestionCaptionsInColumn = JSONItemConvertToBool(h[key]);
                }
                else if (key == "suppression")
                {
                    if (IsBoolean(h[key]))
                    {
                        s.MergeOptions.Suppressions.Column.Activate = JSONItemConvertToBool(h[key]);
                    }
                    else if (IsString(h[key]) && h[key].ToString() == string.Empty)
                    {
                        s.MergeOptions.Suppressions.Column.Activate = false;
                    }
                    else if (IsNumber(h[key]))
                    {
                        s.MergeOptions.Suppressions.Column.Activate = true;
                        s.MergeOptions.Suppressions.Column.ThresholdValue = (double)h[key];
                    }
                }
                else if (key == "sort")
                {
                    s.MergeOptions.Sortings.Column = JSONItemConvertToSort(h[key], s.MergeOptions.Sortings.Column);
                }
                else if (key == "breakTable")
                {
                    s.MergeOptions.Breaks.OnePagePerQuestionInColumn = JSONItemConvertToBool(h[key]);
                }
                else if (key == "breakChart")
                {
                    s.MergeOptions.Chart.OnePagePerQuestionInColumn = JSONItemConvertToBool(h[key]);
                }
                else if (key == "copyTotal")
                {
                    s.MergeOptions.Breaks.CopyTotalColumnInBreaks = JSONItemConvertToBool(h[key]);
                }
            }
        }

        /// <summary>
        /// Edge options: "breakTable" sets one page per response in the edge, and there is no
        /// "breakChart" key here.
        /// </summary>
        private void JSONItemXTabSettingsEdges(Hashtable h, IXTabSettings s)
        {
            foreach (string key in h.Keys)
            {
                if (key == "total")
                {
                    JSONItemXTabSettingsTotal(s.MergeOptions.Totals.Edge, h[key]);
                }
                else if (key == "showCaption")
                {
                    s.MergeOptions.Captions.ShowQuestionCaptionsInEdge = JSONItemConvertToBool(h[key]);
                }
                else if (key == "suppression")
                {
                    if (IsBoolean(h[key]))
                    {
                        s.MergeOptions.Suppressions.Edge.Activate = JSONItemConvertToBool(h[key]);
                    }
                    else if (IsString(h[key]) && h[key].ToString() == string.Empty)
                    {
                        s.MergeOptions.Suppressions.Edge.Activate = false;
                    }
                    else if (IsNumber(h[key]))
                    {
                        s.MergeOptions.Suppressions.Edge.Activate = true;
                        s.MergeOptions.Suppressions.Edge.ThresholdValue = (double)h[key];
                    }
                }
                else if (key == "sort")
                {
                    s.MergeOptions.Sortings.Edge = JSONItemConvertToSort(h[key], s.MergeOptions.Sortings.Edge);
                }
                else if (key == "breakTable")
                {
                    s.MergeOptions.Breaks.OnePagePerResponseInEdge = JSONItemConvertToBool(h[key]);
                }
            }
        }

        /// <summary>
        /// "align" accepts a number used as the alignment code or the words v/vertical (1),
        /// h/horizontal (2) and b/break (0); other strings leave it unchanged.
        /// </summary>
        private void JSONItemXTabSettingsCalcs(Hashtable h, IXTabSettings s)
        {
            foreach (string key in h.Keys)
            {
                if (key == "showCaption")
                {
                    s.MergeOptions.Captions.ShowCalculationCaptions = JSONItemConvertToBool(h[key]);
                }
                else if (key == "align")
                {
                    if (IsNumber(h[key])) s.MergeOptions.Breaks.CalculationAlignment = Convert.ToInt32((double)h[key]);
                    else if (IsString(h[key]))
                    {
                        if (h[key].ToString() == "v" || h[key].ToString() == "vertical")
                        {
                            s.MergeOptions.Breaks.CalculationAlignment = 1;
                        }
                        else if (h[key].ToString() == "h" || h[key].ToString() == "horizontal")
                        {
                            s.MergeOptions.Breaks.CalculationAlignment = 2;
                        }
                        else if (h[key].ToString() == "b" || h[key].ToString() == "break")
                        {
                            s.MergeOptions.Breaks.CalculationAlignment = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// "topLeftCell" is used when it is a string; "superpose" sets question grouping in rows
        /// and response superposition together from one value.
        /// </summary>
        private void JSONItemXTabSettingsResults(Hashtable h, IXTabSettings s)
        {
            foreach (string key in h.Keys)
            {
                if (key == "topLeftCell")
                {
                    if (IsString(h[key])) s.MergeOptions.Headers.TopLeft = h[key].ToString();
                }
                else if (key == "singlePage")
                {
                    s.MergeOptions.Breaks.OnePageForEveryThing = JSONItemConvertToBool(h[key]);
                }
                else if (key == "transposeTable")
                {
                    s.MergeOptions.Breaks.Transpose = JSONItemConvertToBool(h[key]);
                }
                else if (key == "transposeChart")
                {
                    s.MergeOptions.Chart.Transpose = JSONItemConvertToBool(h[key]);
                }
                else if (key == "superpose")
                {
                    s.MergeOptions.Breaks.GroupSuperposableQuestionInRows = JSONItemConvertToBool(h[key]);
                    s.MergeOptions.Captions.SuperposeResponses = JSONItemConvertToBool(h[key]);
                }
            }
        }

        /// <summary>
        /// A string sets the caption, a boolean the visibility, and a number sets ShowAtBeginning
        /// when it equals 1 without touching visibility. An array is read in order: 0 hides,
        /// another number shows and puts the total first when it is 1, a boolean element hides, a
        /// string sets the caption. Example: [1, "Total"] shows it first with caption "Total"; [2]
        /// shows it at the end.
        /// </summary>
        private void JSONItemXTabSettingsTotal(IMergeOptionsTotal Total, object Value)
        {
            if (IsString(Value))
            {
                Total.Caption = Value.ToString();
            }
            else if (IsBoolean(Value))
            {
                Total.Visible = JSONItemConvertToBool(Value);
            }
            else if (IsNumber(Value))
            {
                Total.ShowAtBeginning = Convert.ToInt32((double)Value) == 1;
            }
            else if (IsArray(Value))
            {
                ArrayList options = (ArrayList)Value;

                for (int i = 0; i < options.Count; i++)
                {
                    if (IsNumber(options[i]))
                    {
                        int tmp = Convert.ToInt32((double)options[i]);
                        if (tmp == 0) Total.Visible = false;
                        else
                        {
                            Total.Visible = true;
                            Total.ShowAtBeginning = tmp == 1;
                        }
                    }
                    else if (IsBoolean(options[i]))
                    {
                        // A boolean element hides the total whether it is true or false.
                        Total.Visible = false;
                    }
                    else if (IsString(options[i]))
                    {
                        Total.Caption = options[i].ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the request-level "subPopulation" parameter; item-level values come through
        /// JSONItemLSWU into the overload below.
        /// </summary>
        private ISubPopulation GetXTabSubPopulation()
        {
            if (string.IsNullOrEmpty(_Request.Params[PARAM_SUB_POPULATION])) return null;

            return GetXTabSubPopulation(_Request.Params[PARAM_SUB_POPULATION]);
        }

        /// <summary>
        /// A JSON object creates or finds a sub-population through JSONItemToSubPopulation. Other
        /// values are an id or caption scoped to the survey; the found sub-population must not be
        /// deleted and must belong to the survey.
        /// </summary>
        private ISubPopulation GetXTabSubPopulation(string Definition)
        {
            if (string.IsNullOrEmpty(Definition)) return null;

            object JSONDefinition = JSON.JsonDecode(Definition);

            if (JSONDefinition != null && !IsNumber(JSONDefinition) && !IsString(JSONDefinition)) return JSONItemToSubPopulation(JSONDefinition);

            int subId = GetId("AV_Survey_SubPopulations", "SubPopulationId", "Caption", Definition, true);

            if (subId <= 0) return null;

            ISubPopulation subPop = SubPopulationFactory.GetSubPopulation(subId);

            if (subPop == null) return null;

            if (subPop.IsDeleted) return null;

            if (subPop.SurveyId != _survey.Id) return null;

            return subPop;
        }

        /// <summary>
        /// An "id" that names a live sub-population returns it without saving a copy. An unknown id
        /// returns null; a deleted one falls through. A "script" or "definition" string builds a
        /// new advanced sub-population for the survey, with "definition" winning when both exist,
        /// and saves it temporarily. An object with neither returns null.
        /// </summary>
        private ISubPopulation JSONItemToSubPopulation(object JSONItem)
        {
            if (!IsHash(JSONItem)) return null;

            ISubPopulation subPop = null;
            Hashtable Json = (Hashtable)JSONItem;

            if (Json.ContainsKey("id"))
            {
                string subPopName = Json["id"].ToString();

                int subId = GetId("AV_Survey_SubPopulations", "SubPopulationId", "Caption", subPopName, true);

                if (subId <= 0) return null;

                subPop = SubPopulationFactory.GetSubPopulation(subId);

                // The stored sub-population found by id is not added to _tempSubPops, so cleanup
                // does not delete it.
                if (subPop == null || subPop.IsDeleted) subPop = null;
                else return subPop;
            }

            if ((Json.ContainsKey("script") && IsString(Json["script"])) || (Json.ContainsKey("definition") && IsString(Json["definition"])))
            {
                string script = string.Empty;

                if (Json.ContainsKey("script") && IsString(Json["script"])) script = Json["script"].ToString();
                if (Json.ContainsKey("definition") && IsString(Json["definition"])) script = Json["definition"].ToString();

                subPop = SubPopulationFactory.GetSubPopulation();
                if (Json.ContainsKey("name") && IsString(Json["name"])) subPop.Name = Json["name"].ToString();
                subPop.SurveyId = _survey.Id;
                subPop.Type = eSubPopulationType.Advanced;
                // Shortcuts in the script are annotated with question keys before saving; see
                // FormatScript.
                subPop.Script = FormatScript(script);
            }

            if (subPop == null) return subPop;

            // A failed temporary save returns null, so the caller ignores the sub-population
            // instead of using an unsaved one.
            if (subPop.Save(eSubPopulationSaveMethod.Temporary))
            {
                _tempSubPops.Add(subPop);
            }
            else return null;

            return subPop;
        }

        /// <summary>
        /// Finds tokens written as ??shortcut?? and looks up the question key for each distinct
        /// shortcut. Each token whose key is found is rewritten to ??shortcut(key)??; shortcuts
        /// with no key stay as written. Example: "??Q1?? = 2" with key K for Q1 becomes "??Q1(K)??
        /// = 2". The "." in the pattern does not match line breaks, so a token must sit on one
        /// line.
        /// </summary>
        public string FormatScript(string script)
        {
            if (string.IsNullOrEmpty(script)) return string.Empty;

            string returnScript = script;

            Regex reg = new Regex(@"\?\?([\?]?.*?[\?]?)\?\?", RegexOptions.Multiline);
            MatchCollection mc = reg.Matches(script);

            Hashtable ht = new Hashtable();

            foreach (Match m in mc)
            {
                string question_shortcut = string.Empty;

                if (m.Groups.Count > 1) question_shortcut = m.Groups[1].Value;

                if (question_shortcut != string.Empty && ht.ContainsKey(question_shortcut) == false)
                {
                    String question_key = QuestionFactory.GetQuestionKeyByShortcut(question_shortcut);

                    if (question_key != string.Empty) ht.Add(question_shortcut, question_key);
                }
            }

            // Replacement is plain text, so every occurrence of the same token changes, including
            // ones the loop above saw once.
            foreach (String key in ht.Keys)
            {
                returnScript = returnScript.Replace("??" + key + "??", "??" + key + "(" + ht[key] + ")??");
            }

            return returnScript;
        }

        /// <summary>
        /// The "calculations" parameter is a JSON array of items or a single numeric calculation
        /// id. A single id is selected and given DefaultDisplayingType. Returns null when the
        /// parameter is missing, not numeric or not found, which leaves the definition's
        /// calculations as they were.
        /// </summary>
        private ICalculationCollection GetXTabCalculations(eCalculationDisplayType DefaultDisplayingType)
        {
            if (string.IsNullOrEmpty(_Request.Params[PARAM_CALCULATIONS])) return null;

            string XTabCalculations = _Request.Params[PARAM_CALCULATIONS];

            object JSONCalculations = JSON.JsonDecode(_Request.Params[PARAM_CALCULATIONS]);

            if (JSONCalculations != null && IsArray(JSONCalculations))
            {
                return JSONItemToCalculations(JSONCalculations, DefaultDisplayingType);
            }

            if (!MathUsefull.IsNumber(XTabCalculations)) return null;

            ICalculation xtabCalc = CalculationFactory.GetCalculation(Converter.ToInt(XTabCalculations));

            if (xtabCalc == null) return null;

            xtabCalc.IsSelected = true;

            xtabCalc.Display = DefaultDisplayingType;

            ICalculationCollection c = CalculationFactory.GetCollection();
            c.Add(xtabCalc);

            if (c.Count == 0) return null;

            return c;
        }

        /// <summary>
        /// Items that fail to resolve are skipped; when none resolve the result is null instead of
        /// an empty collection, so GetDefinition does not clear the existing calculations.
        /// </summary>
        private ICalculationCollection JSONItemToCalculations(object JSONItem, eCalculationDisplayType DefaultDisplayingType)
        {
            if (JSONItem == null || !IsArray(JSONItem)) return null;

            ICalculationCollection calcs = CalculationFactory.GetCollection();
            ArrayList JSONCalcs = (ArrayList)JSONItem;

            for (int i = 0; i < JSONCalcs.Count; i++)
            {
                ICalculation calc = JSONItemToCalculation(JSONCalcs[i], DefaultDisplayingType);

                if (calc != null) calcs.Add(calc);
            }

            if (calcs.Count == 0) return null;

            return calcs;
        }

        /// <summary>
        /// A number or numeric string gives the stored calculation, selected and shown with
        /// DefaultDisplayingType. An object needs a numeric "code"; it sets the main code, selects
        /// the calculation and applies properties, names, flags and totals. In the object form
        /// DefaultDisplayingType is not applied; "table" and "chart" decide display. Example:
        /// {"code": 3, "table": true} gives TableOnly, while both false leave the factory's
        /// display.
        /// </summary>
        private ICalculation JSONItemToCalculation(object JSONItem, eCalculationDisplayType DefaultDisplayingType)
        {
            ICalculation calc = null;

            if (IsNumber(JSONItem) || IsString(JSONItem))
            {
                if (IsString(JSONItem))
                {
                    if ((string)JSONItem == string.Empty || !MathUsefull.IsNumber((string)JSONItem)) return calc;
                }

                int xtabCalcId = IsString(JSONItem) ? Converter.ToInt((string)JSONItem) : Convert.ToInt32((double)JSONItem);

                calc = CalculationFactory.GetCalculation(xtabCalcId);
                if (calc == null) return calc;
                calc.IsSelected = true;
                calc.Display = DefaultDisplayingType;
                return calc;
            }

            if (IsHash(JSONItem))
            {
                Hashtable Json = (Hashtable)JSONItem;

                if (!Json.ContainsKey("code")) return calc;

                int xtabCalcId = -1;

                if (IsString(Json["code"]))
                {
                    string str_calcId = Json["code"].ToString();

                    if (str_calcId == string.Empty || !MathUsefull.IsNumber(str_calcId)) return calc;

                    xtabCalcId = Converter.ToInt(str_calcId);
                }
                else if (IsNumber(Json["code"]))
                {
                    xtabCalcId = Convert.ToInt32((double)Json["code"]);
                }
                else
                {
                    return calc;
                }

                // -1 marks an unresolved code, so an explicit code of -1 is rejected too.
                if (xtabCalcId == -1) return calc;

                calc = CalculationFactory.GetCalculation(xtabCalcId);

                if (calc != null)
                {
                    // The main sub-calculation's code is set to the requested id after loading.
                    calc[eSubCalculationIndex.Main].CalculationCode = xtabCalcId;

                    calc.IsSelected = true;

                    JSONItemLSWU(Json, calc[eSubCalculationIndex.Main].Properties);

                    foreach (string key in Json.Keys)
                    {
                        if (key == "caption" || key == "name")
                        {
                            calc.Name = Json[key].ToString();
                        }
                        else if (key == "totalImplicit")
                        {
                            calc.IsTotalImplicit = JSONItemConvertToBool(Json[key]);
                        }
                        else if (key == "hidden")
                        {
                            calc.IsHidden = JSONItemConvertToBool(Json[key]);
                        }
                        else if (key == "displayInRows")
                        {
                            calc.IsRow = JSONItemConvertToBool(Json[key]);
                        }
                        else if (key == "displayInColumns")
                        {
                            calc.IsColumn = JSONItemConvertToBool(Json[key]);
                        }
                        else if (key == "displayAtIntersection")
                        {
                            calc.IsCrossTab = JSONItemConvertToBool(Json[key]);
                        }
                        else if (key == "totalInRows")
                        {
                            JSONItemToSubCalculation(Json[key], calc[eSubCalculationIndex.TotalInRow]);
                        }
                        else if (key == "totalInColumns")
                        {
                            JSONItemToSubCalculation(Json[key], calc[eSubCalculationIndex.TotalInColumn]);
                        }
                    }

                    if (Json.ContainsKey("table") || Json.ContainsKey("chart"))
                    {
                        bool table = false, chart = false;

                        if (Json.ContainsKey("table")) table = JSONItemConvertToBool(Json["table"]);
                        if (Json.ContainsKey("chart")) chart = JSONItemConvertToBool(Json["chart"]);

                        if (table && chart != false) calc.Display = eCalculationDisplayType.BothTableAndChart;
                        else if (table && !chart) calc.Display = eCalculationDisplayType.TableOnly;
                        else if (!table && chart) calc.Display = eCalculationDisplayType.ChartOnly;
                    }
                }
            }

            return calc;
        }

        /// <summary>
        /// Sets the code of a row or column total. Numbers, numeric strings and objects with a
        /// numeric "code" are accepted; objects also apply their properties. Other values leave the
        /// sub-calculation unchanged.
        /// </summary>
        private void JSONItemToSubCalculation(object JSONItem, ISubCalculation SubCalculation)
        {
            if (IsNumber(JSONItem) || IsString(JSONItem))
            {
                if (IsString(JSONItem))
                {
                    if ((string)JSONItem == string.Empty || !MathUsefull.IsNumber((string)JSONItem)) return;
                }
                int xtabCalcId = IsString(JSONItem) ? Converter.ToInt((string)JSONItem) : Convert.ToInt32((double)JSONItem);

                SubCalculation.CalculationCode = xtabCalcId;
                return;
            }

            if (IsHash(JSONItem))
            {
                Hashtable Json = (Hashtable)JSONItem;

                if (!Json.ContainsKey("code")) return;

                int xtabCalcId = -1;

                if (IsString(Json["code"]))
                {
                    string str_calcId = Json["code"].ToString();

                    if (str_calcId == string.Empty || !MathUsefull.IsNumber(str_calcId)) return;

                    xtabCalcId = Converter.ToInt(str_calcId);
                }
                else if (IsNumber(Json["code"]))
                {
                    xtabCalcId = Converter.ToInt((object)(double)Json["code"]);
                }
                else
                {
                    return;
                }

                if (xtabCalcId == -1) return;

                SubCalculation.CalculationCode = xtabCalcId;

                JSONItemLSWU(Json, SubCalculation.Properties);
            }
        }

        /// <summary>
        /// The value must split on "§" into exactly two non-empty parts, the calculation name and
        /// its new script. Example: "Mean§??Q1?? * 2" gives name Mean; a script that itself
        /// contains "§" splits into more parts and is ignored. The script is used as given, without
        /// FormatScript.
        /// </summary>
        private Hashtable GetXTabChangeScriptOfCalculation()
        {
            if (string.IsNullOrEmpty(_Request.Params[PARAM_CHANGE_SCRIPT_OF_CALCULATION])) return null;

            string ChangeScript = _Request.Params[PARAM_CHANGE_SCRIPT_OF_CALCULATION];

            string[] _values = ChangeScript.Split('§');

            if (_values.Length != 2) return null;

            if (_values[0] == string.Empty || _values[1] == string.Empty) return null;

            Hashtable h = new Hashtable();
            h.Add("name", _values[0]);
            h.Add("script", _values[1]);

            return h;
        }

        /// <summary>
        /// "__create_json_chart__" returns a new template from the factory and also triggers the
        /// calculation filtering in GetDefinition. Other values are an id or template name, not
        /// scoped to the survey; missing or deleted templates return null.
        /// </summary>
        private IChartTemplate GetXTabChart()
        {
            if (string.IsNullOrEmpty(_Request.Params[PARAM_CHART_TEMPLATE])) return null;

            if (_Request.Params[PARAM_CHART_TEMPLATE] == "__create_json_chart__")
            {
                return ChartTemplateFactory.GetChartTemplate();
            }

            int chartId = GetId("AV_ChartTemplates", "ChartTemplateId", "Name", _Request.Params[PARAM_CHART_TEMPLATE], false);

            if (chartId <= 0) return null;

            IChartTemplate c = ChartTemplateFactory.GetChartTemplate(chartId);

            if (c == null) return null;

            if (c.IsDeleted) return null;

            return c;
        }

        /// <summary>
        /// Returns 0 for a missing or non-numeric value; that 0 is passed on to GetHtmlAJAXOutput.
        /// </summary>
        private int GetChartSize(string Parameter)
        {
            if (string.IsNullOrEmpty(_Request.Params[Parameter])) return 0;

            if (!MathUsefull.IsNumber(_Request.Params[Parameter])) return 0;

            return Converter.ToInt(_Request.Params[Parameter]);
        }

        /// <summary>
        /// Applies to SurfFile data sources. The user's saved wave list is the default and a
        /// "waves" parameter replaces it entirely. Entries are split on "|" or ";" and a wave is
        /// selected when its id or name is listed. Example: "3;Spring" selects wave 3 and the wave
        /// named Spring and deselects the rest. The whole collection is returned with these flags.
        /// </summary>
        private IWaveCollection GetXTabWaves()
        {
            if (_survey.DataSource.Type != eDataSourceType.SurfFile) return null;

            ISurveySettings SurveySettings = SurveySettingsFactory.GetByUser(_survey.Id, CurrentUser);

            if (SurveySettings == null) return null;

            IWaveCollection waves = WaveFactory.GetCollection(SurveySettings);

            string XTabWaves = SurveySettings.WaveIds;

            if (!string.IsNullOrEmpty(_Request.Params[PARAM_WAVES])) XTabWaves = _Request.Params[PARAM_WAVES];

            IList<string> XTabWavePieces = new List<string>(XTabWaves.Split('|', ';'));

            foreach (IWave w in waves)
            {
                w.IsSelected = XTabWavePieces.Contains(w.Id.ToString()) || XTabWavePieces.Contains(w.Name.ToString());
            }

            return waves;
        }

        /// <summary>
        /// The exact text "-1" selects the no-weighting object; other values are an id or caption.
        /// </summary>
        private IWeighting GetXTabWeighting()
        {
            if (string.IsNullOrEmpty(_Request.Params[PARAM_WEIGHTING])) return null;

            if (MathUsefull.IsNumber(_Request.Params[PARAM_WEIGHTING]) && _Request.Params[PARAM_WEIGHTING] == "-1") return WeightingFactory.GetNoWeighting();

            return GetXTabWeighting(_Request.Params[PARAM_WEIGHTING]);
        }

        /// <summary>
        /// The weighting must exist, not be deleted and belong to the current survey.
        /// </summary>
        private IWeighting GetXTabWeighting(string IdOrName)
        {
            int weightingId = GetId("AV_Survey_Weightings", "WeightingId", "Caption", IdOrName, true);

            if (weightingId <= 0) return null;

            IWeighting weighting = WeightingFactory.GetWeighting(weightingId);

            if (weighting == null) return null;

            if (weighting.IsDeleted) return null;

            if (weighting.SurveyId != _survey.Id) return null;

            return weighting;
        }

        private IUniverse GetXTabUniverse()
        {
            if (string.IsNullOrEmpty(_Request.Params[PARAM_UNIVERSE])) return null;

            return GetXTabUniverse(_Request.Params[PARAM_UNIVERSE]);
        }

        /// <summary>
        /// A numeric value is looked up as a universe id, not scoped to the survey, and an Id of 0
        /// counts as not found. A name is first matched against the user's universes for this
        /// survey, then against sub-population captions, using the sub-population's id as the
        /// universe id. Example: "Adults" with no such universe but a sub-population captioned
        /// Adults with id 14 gives universe 14.
        /// </summary>
        private IUniverse GetXTabUniverse(string IdOrName)
        {
            if (MathUsefull.IsNumber(IdOrName))
            {
                int universeId = Converter.ToInt(IdOrName);

                IUniverse universe = UniverseFactoty.GetUniverse(universeId);
                if (universe == null) return null;
                if (universe.Id == 0) return null;

                return universe;
            }
            else
            {
                IUniverseCollection universes = UniverseFactoty.GetCollection(_survey.Id, CurrentUser);

                IUniverse universe = null;

                foreach (IUniverse u in universes)
                {
                    if (u.Name == IdOrName)
                    {
                        universe = u;
                        break;
                    }
                }

                if (universe == null)
                {
                    int subPopId = GetId("AV_Survey_SubPopulations", "SubPopulationId", "Caption", IdOrName, true);

                    if (subPopId <= 0) return null;

                    ISubPopulation subPop = SubPopulationFactory.GetSubPopulation(subPopId);

                    if (subPop == null) return null;

                    if (subPop.IsDeleted) return null;

                    if (subPop.SurveyId != _survey.Id) return null;

                    universe = UniverseFactoty.GetUniverse(subPop.Id);
                }

                if (universe == null) return null;
                if (universe.Id == 0) return null;
                return universe;
            }
        }

        private ILoopLevel GetXTabLevel()
        {
            if (string.IsNullOrEmpty(_Request.Params[PARAM_LEVEL])) return null;

            return GetXTabLevel(_Request.Params[PARAM_LEVEL]);
        }

        /// <summary>
        /// A number matches a level id and text matches a caption. -99 is a start value for the id
        /// so that a name never matches by id. Captions come from the survey's default language,
        /// whereas ExecuteGetLevels lists captions in the user's settings language.
        /// </summary>
        private ILoopLevel GetXTabLevel(string IdOrName)
        {
            string levelName = string.Empty;
            int levelId = -99;

            if (MathUsefull.IsNumber(IdOrName))
            {
                levelId = Converter.ToInt(IdOrName);
            }
            else
            {
                levelName = IdOrName;
            }

            ILoopLevelCollection levels = SyvonixSurvey.LoopLevelFactory.GetCollection(_survey.Id, _survey.DefaultLanguageId);

            if (levels == null) return null;

            foreach (ILoopLevel level in levels)
            {
                if (level.Id == levelId || level.Caption == levelName) return level;
            }

            return null;
        }

        /// <summary>
        /// Needs questions from a profile and/or a JSON list and can be narrowed by a
        /// sub-population, with -1 when none is given. "maxPerPage" defaults to 200 rows and "page"
        /// to 0; the page index passed as the third argument stays 0. An empty JSON result is
        /// treated as failure, reporting the interview exception when there is one.
        /// </summary>
        private bool ExecuteGetInterviews()
        {
            IQuestionCollection profileQuestions = GetProfile(PARAM_PROFILE, PARAM_QUESTIONS);

            if (profileQuestions == null)
            {
                SetException("error.cannotFoundQuestion");
                return false;
            }

            ISubPopulation subPop = this.GetXTabSubPopulation();
            int subPopId = -1;

            if (subPop != null)
            {
                subPopId = subPop.Id;
            }

            int pageIndex = 0;
            int pageSize = 200;

            if (!string.IsNullOrEmpty(_Request.Params[PARAM_MAX_PER_PAGE]) && MathUsefull.IsNumber(_Request.Params[PARAM_MAX_PER_PAGE]))
            {
                pageSize = Convert.ToInt32(_Request.Params[PARAM_MAX_PER_PAGE]);
            }

            int pageNumber = 0;

            if (!string.IsNullOrEmpty(_Request.Params[PARAM_PAGE_INDEX]) && MathUsefull.IsNumber(_Request.Params[PARAM_PAGE_INDEX]))
            {
                pageNumber = Convert.ToInt32(_Request.Params[PARAM_PAGE_INDEX]);
            }

            IInterviewsData interviews = InterviewsDataFactory.GetInterviews(profileQuestions, subPopId, pageIndex, pageSize, pageNumber);

            string Output = interviews.ToJSON();

            if (Output == string.Empty)
            {
                if (interviews.LastException != null)
                {
                    SetException(interviews.LastException.Message);
                }
                else
                {
                    SetException("error.unhandleError");
                }

                return false;
            }

            this.SetSuccessOutput(Output);

            return true;
        }

        /// <summary>
        /// Runs the cross-tab and lists every result page. Without "verbose" each entry has id,
        /// name and type; with it the page output is added in the table or chart format matching
        /// the page type, sized by width and height.
        /// </summary>
        private bool ExecuteGetPages()
        {
            IXTabResults results = DoCrossTab();

            if (results == null) return false;

            JSONBuilder json = new JSONBuilder();

            int width = GetChartSize(PARAM_WIDTH);
            int height = GetChartSize(PARAM_HEIGHT);

            bool verbose = IsVerbose();

            string format = string.Empty;

            foreach (IXTabResultPage page in results)
            {
                if (page.Type == eXTabResultType.Table)
                {
                    format = _tableFormat;
                }
                else
                {
                    format = _chartFormat;

                }
                json.Append(page, format, width, height, verbose);
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        /// <summary>
        /// Lists the surveys the user may open, as id, name and description; no survey parameter is
        /// needed.
        /// </summary>
        private bool ExecuteGetSurveys()
        {
            ISurveyCollection surveys = SyvonixSurvey.SurveyFactory.GetCollection(CurrentUser);

            if (surveys == null)
            {
                SetException("error.cannotFoundListOfSurveys");
                return false;
            }

            JSONBuilder json = new JSONBuilder();

            foreach (ISurvey s in surveys)
            {
                json.Append(s);
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        /// <summary>
        /// A "parentNode" or "recursive" parameter switches to browsing the survey tree; otherwise
        /// the questions of a profile are listed.
        /// </summary>
        private bool ExecuteGetQuestions()
        {
            if (!string.IsNullOrEmpty(_Request.Params[PARAM_PARENT_NODE]) || !string.IsNullOrEmpty(_Request.Params[PARAM_RECURSIVE]))
            {
                return GetQuestionsNodes();
            }

            return GetQuestionsProfile();
        }

        /// <summary>
        /// Lists a profile's questions with the survey's profile caption type. The "questions"
        /// parameter is not read here. When the user's settings name a package, questions that
        /// package hides are left out.
        /// </summary>
        private bool GetQuestionsProfile()
        {
            IQuestionCollection profileQuestions = GetProfile(PARAM_PROFILE, string.Empty);

            if (profileQuestions == null)
            {
                SetException("error.cannotFoundProfile");
                return false;
            }

            ISurveySettings SurveySettings = SurveySettingsFactory.GetByUser(_survey.Id, CurrentUser);

            if (SurveySettings == null)
            {
                SetException("error.cannotFoundSettingsForUserAndSurvey");
                return false;
            }

            ISurveyPackage SurveyPackage = null;

            if (SurveySettings.PackageId > 0)
            {
                SurveyPackage = SurveyPackageFactory.GetPackage(SurveySettings.PackageId);
            }

            JSONBuilder json = new JSONBuilder();

            foreach (IQuestion q in profileQuestions)
            {
                if (SurveyPackage == null || SurveyPackage.IsQuestionHidden(q.Key) == false)
                {
                    json.Append(q, _survey.CaptionInProfile, false);
                }
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        /// <summary>
        /// Lists the tree branch under "parentNode", -1 when missing or non-numeric. With
        /// "recursive" true, sub-questions are nested in the reply; otherwise a question with
        /// children carries children:true.
        /// </summary>
        private bool GetQuestionsNodes()
        {
            bool recursive = false;
            if (!string.IsNullOrEmpty(_Request.Params[PARAM_RECURSIVE]))
            {
                recursive = Converter.ToBoolean(_Request.Params[PARAM_RECURSIVE]);
            }

            int parentNode = -1;
            if (!string.IsNullOrEmpty(_Request.Params[PARAM_PARENT_NODE]) && MathUsefull.IsNumber(_Request.Params[PARAM_PARENT_NODE]))
            {
                parentNode = Convert.ToInt32(_Request.Params[PARAM_PARENT_NODE]);
            }

            IQuestionCollection questions = SyvonixSurvey.SurveyStructure.GetQuestionsBranch(_survey.Id, -1, parentNode, recursive);

            JSONBuilder json = new JSONBuilder();

            foreach (IQuestion q in questions)
            {
                json.Append(q, _survey.CaptionInTree, recursive);
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        /// <summary>
        /// Finds a question by shortcut, inside the given profile when "profile" is set and among
        /// all questions otherwise. The question must be closed. With "verbose" the response
        /// distribution is computed first so counts can be written.
        /// </summary>
        private bool ExecuteGetResponses()
        {
            if (string.IsNullOrEmpty(_Request.Params[PARAM_QUESTION]))
            {
                SetException("error.expectedQuestionParam");
                return false;
            }

            string question = _Request.Params[PARAM_QUESTION];

            IQuestion q = null;

            if (!string.IsNullOrEmpty(_Request.Params[PARAM_PROFILE]))
            {
                IQuestionCollection profileQuestions = GetProfile(PARAM_PROFILE, string.Empty);

                if (profileQuestions == null)
                {
                    SetException("error.cannotFoundProfile");
                    return false;
                }

                foreach (IQuestion _q in profileQuestions)
                {
                    // The loop does not stop on a match, so with duplicate shortcuts the last one
                    // in the profile wins.
                    if (_q.Shortcut == question) q = _q;
                }
            }
            else
            {
                q = QuestionFactory.GetQuestionByShortcut(_Request.Params[PARAM_QUESTION]);
            }

            if (q == null)
            {
                SetException("error.cannotFoundQuestion");
                return false;
            }

            if (!q.IsClosed())
            {
                SetException("error.expectedClosedQuestion");
                return false;
            }

            bool verbose = IsVerbose();

            if (verbose) q.InitResponsesDistribution();

            JSONBuilder json = new JSONBuilder();

            foreach (IResponse r in q.Responses)
            {
                json.Append(r, verbose);
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        /// <summary>
        /// Lists the survey's profiles visible to the user; the IDbObject cast selects the
        /// id-and-name form of JSONBuilder.Append.
        /// </summary>
        private bool ExecuteGetProfiles()
        {
            Analysis.UserData.IProfileQuestionsCollection profiles = Analysis.UserData.ProfileQuestionsFactory.GetCollection(_survey.Id, CurrentUser);

            if (profiles == null)
            {
                SetException("error.cannotFoundListOfProfiles");
                return false;
            }

            JSONBuilder json = new JSONBuilder();

            foreach (Analysis.UserData.IProfileQuestions p in profiles)
            {
                json.Append((IDbObject)p);
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        /// <summary>
        /// Lists sub-populations as id, name and description.
        /// </summary>
        private bool ExecuteGetSubPopulations()
        {
            ISubPopulationCollection subpops = SubPopulationFactory.GetCollection(_survey.Id, CurrentUser);

            if (subpops == null)
            {
                SetException("error.cannotFoundListOfSubPops");
                return false;
            }

            JSONBuilder json = new JSONBuilder();

            foreach (ISubPopulation s in subpops)
            {
                json.Append(s);
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        /// <summary>
        /// Waves exist for SurfFile data sources; other types report error.expectedSurfFile.
        /// Selection flags come from the collection itself, not from a "waves" parameter.
        /// </summary>
        private bool ExecuteGetWaves()
        {
            if (_survey.DataSource.Type != eDataSourceType.SurfFile)
            {
                SetException("error.expectedSurfFile");
                return false;
            }

            ISurveySettings SurveySettings = SurveySettingsFactory.GetByUser(_survey.Id, CurrentUser);

            if (SurveySettings == null)
            {
                SetException("error.cannotFoundSettingsForUserAndSurvey");
                return false;
            }

            IWaveCollection waves = WaveFactory.GetCollection(SurveySettings);

            if (waves == null)
            {
                SetException("error.cannotFoundListOfWaves");
                return false;
            }

            JSONBuilder json = new JSONBuilder();

            foreach (IWave w in waves)
            {
                json.Append(w);
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        /// <summary>
        /// Lists the universes of the survey visible to the user as id and name.
        /// </summary>
        private bool ExecuteGetUniverses()
        {
            IUniverseCollection universes = SyvonixSurvey.UniverseFactoty.GetCollection(_survey.Id, CurrentUser);

            if (universes == null)
            {
                SetException("error.cannotFoundListOfUniverses");
                return false;
            }

            JSONBuilder json = new JSONBuilder();

            foreach (IUniverse u in universes)
            {
                json.Append(u);
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        private bool ExecuteGetWeightings()
        {
            IWeightingCollection weightings = SyvonixSurvey.WeightingFactory.GetCollection(_survey.Id, CurrentUser);

            if (weightings == null)
            {
                SetException("error.cannotFoundListOfWeightings");
                return false;
            }

            JSONBuilder json = new JSONBuilder();

            foreach (IWeighting w in weightings)
            {
                json.Append((IDbObject)w);
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        /// <summary>
        /// Levels are listed with captions in the language of the user's survey settings.
        /// </summary>
        private bool ExecuteGetLevels()
        {
            ISurveySettings SurveySettings = SurveySettingsFactory.GetByUser(_survey.Id, CurrentUser);

            if (SurveySettings == null)
            {
                SetException("error.cannotFoundSettingsForUserAndSurvey");
                return false;
            }

            ILoopLevelCollection levels = SyvonixSurvey.LoopLevelFactory.GetCollection(_survey.Id, SurveySettings.LanguageId);

            if (levels == null)
            {
                SetException("error.cannotFoundListOfLevels");
                return false;
            }

            JSONBuilder json = new JSONBuilder();

            foreach (ILoopLevel l in levels)
            {
                json.Append(l);
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        /// <summary>
        /// Chart templates, tab styles and cross-tab settings are listed per user and need no
        /// survey, matching the exemptions in InitSurvey.
        /// </summary>
        private bool ExecuteGetChartTemplates()
        {
            IChartTemplateCollection charts = SyvonixChart.ChartTemplateFactory.GetChartTemplateCollection(CurrentUser);

            if (charts == null)
            {
                SetException("error.cannotFoundListOfChartTemplates");
                return false;
            }

            JSONBuilder json = new JSONBuilder();

            foreach (IChartTemplate c in charts)
            {
                json.Append((IDbObject)c);
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        private bool ExecuteGetTabStyles()
        {
            ITabStyleCollection tabs = SyvonixStyleSheet.TabStyleFactory.GetCollection(CurrentUser);

            if (tabs == null)
            {
                SetException("error.cannotFoundListOfTabStyles");
                return false;
            }

            JSONBuilder json = new JSONBuilder();

            foreach (ITabStyle s in tabs)
            {
                json.Append((IDbObject)s);
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        private bool ExecuteGetXTabSettings()
        {
            IXTabSettingsCollection settings = Analysis.XTab.XTabSettingsFactory.GetCollection(CurrentUser);

            if (settings == null)
            {
                SetException("error.cannotFoundListOfXTabSettings");
                return false;
            }

            JSONBuilder json = new JSONBuilder();

            foreach (IXTabSettings s in settings)
            {
                json.Append((IDbObject)s);
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        private bool ExecuteGetPortfolios()
        {
            IPortfolioCollection portfolios = Analysis.UserData.PortfolioFactory.GetCollection(_survey.Id, CurrentUser);

            if (portfolios == null)
            {
                SetException("error.cannotFoundListOfPortfolios");
                return false;
            }

            JSONBuilder json = new JSONBuilder();

            foreach (IPortfolio p in portfolios)
            {
                json.Append((IDbObject)p);
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        /// <summary>
        /// The portfolio is an id or folder name scoped to the survey. Deleted portfolios fail;
        /// deleted items inside a live portfolio are skipped.
        /// </summary>
        private bool ExecuteGetPortfolioItems()
        {
            if (string.IsNullOrEmpty(_Request.Params[PARAM_PORTFOLIO]))
            {
                SetException("error.expectedPortfolioParam");
                return false;
            }

            int portfolioId = GetId("AV_Folders", "FolderId", "FolderName", _Request.Params[PARAM_PORTFOLIO], true);

            if (portfolioId <= 0)
            {
                SetException("error.cannotFoundPortfolio");
                return false;
            }

            IPortfolio portfolio = PortfolioFactory.GetPortfolio(portfolioId);

            if (portfolio == null)
            {
                SetException("error.cannotFoundPortfolio");
                return false;
            }

            if (portfolio.IsDeleted)
            {
                SetException("error.portfolioDeleted");
                return false;
            }

            JSONBuilder json = new JSONBuilder();

            foreach (IPortfolioItem p in portfolio.Items)
            {
                if (p.IsDeleted) continue;

                json.Append((IDbObject)p);
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        /// <summary>
        /// Calculated questions are converted to questions so they share the question reply format.
        /// </summary>
        private bool ExecuteGetCalculatedQuestions()
        {
            ICalculatedQuestionCollection calcs = CalculatedQuestionFactory.GetCollection(_survey.Id, CurrentUser);

            if (calcs == null)
            {
                SetException("error.cannotFoundListOfCalculatedQuestions");
                return false;
            }

            JSONBuilder json = new JSONBuilder();

            foreach (ICalculatedQuestion c in calcs)
            {
                json.Append(c.ToQuestion(), _survey.CaptionInProfile, false);
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        /// <summary>
        /// The list comes from the calculations of the given settings, else from the standard
        /// collection when "toBuild" is set, which also forces verbose, else from the default
        /// collection. Items kept are selected ones or, in verbose mode, all of them, filtered by
        /// "dimension" ("flat", "cross" or empty for both). Code 9 is dropped except in a total
        /// build, and codes of 400 and above are dropped in a total build.
        /// </summary>
        private bool ExecuteGetCalculations()
        {
            IXTabSettings xtabSettings = GetXTabSettings();

            ICalculationCollection Calcs = null;

            bool verbose = IsVerbose();

            string BuildMode = string.Empty;

            if (!string.IsNullOrEmpty(_Request.Params[PARAM_TO_BUILD]))
            {
                BuildMode = _Request.Params[PARAM_TO_BUILD];

                // Values other than "main" and "total" are treated as no build mode.
                if (BuildMode != "main" && BuildMode != "total") BuildMode = string.Empty;
            }

            // 2 traitement du paramètre dimension
            string dimension = (string.IsNullOrEmpty(_Request.Params[PARAM_DIMENSION])) ? string.Empty : _Request.Params[PARAM_DIMENSION];

            // Si on build le total, on force la dimension à flat
            if (BuildMode == "total")
            {
                dimension = "flat";
            }


            if (xtabSettings != null) Calcs = xtabSettings.Calculations;

            // A settings parameter whose calculation list is null also falls back here.
            if (Calcs == null)
            {
                if (BuildMode != string.Empty)
                {
                    verbose = true;
                    Calcs = CalculationFactory.GetStandardCollection();
                }
                else
                {
                    Calcs = CalculationFactory.GetDefaultCollection();
                }
            }

            if (Calcs == null)
            {
                SetException("error.cannotFoundListOfCalculations");
                return false;
            }

            JSONBuilder json = new JSONBuilder();

            bool accept = false;
            foreach (ICalculation item in Calcs)
            {
                if (item.IsSelected || verbose)
                {
                    if (dimension == string.Empty || (dimension == "flat" && item.GetCalculationType() == eCalculationType.Flat) || (dimension == "cross" && item.GetCalculationType() == eCalculationType.CrossTab))
                    {
                        accept = true;
                    }
                    else
                    {
                        accept = false;
                    }
                    // Example: toBuild=total forces "flat" and keeps flat calculations whose code
                    // is below 400, code 9 included.
                    if ((item[eSubCalculationIndex.Main].CalculationCode == 9 && BuildMode != "total") || (item[eSubCalculationIndex.Main].CalculationCode >= 400 && BuildMode == "total"))
                    {
                        accept = false;
                    }
                    if (accept)
                    {
                        json.Append(item);
                    }
                }
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        /// <summary>
        /// Searches the survey structure for "pattern", case-insensitive and partial, with at most
        /// 30 results per page. The user's package id is passed when settings exist. The first
        /// result of the first page is read as a question collection, and its questions are listed
        /// with the profile caption type; no match gives an empty list.
        /// </summary>
        private bool ExecuteSearch()
        {
            if (string.IsNullOrEmpty(_Request.Params[PARAM_PATTERN]))
            {
                SetException("error.expectedPatternParam");
                return false;
            }

            ISearchOptions options = new SearchOptions();
            options.CaseSensitive = false;
            options.ExactMatch = false;
            options.MaxResultsPerPage = 30;

            Hashtable customOptions = new Hashtable();

            int detailLocation = 0;
            detailLocation = 1015;
            customOptions.Add("LocationKey", detailLocation);

            ISurveySettings SurveySettings = SurveySettingsFactory.GetByUser(_survey.Id, CurrentUser);

            if (SurveySettings != null)
            {
                customOptions.Add("PackageId", SurveySettings.PackageId);
            }

            options.CustomOptions = customOptions;

            ISearchEngine search = SearchEngineFactory.GetSurveyStructureSearch(_survey.Id);

            ISearchResults results = search.Search(_Request.Params[PARAM_PATTERN], options);

            // A search exception counts as failure even when results were returned.
            if (results == null || search.LastException != null)
            {
                SetException("error.unknownErrorDuringSearch");
                return false;
            }

            JSONBuilder json = new JSONBuilder();

            if (results.Count > 0)
            {
                ISearchResultPage page = results[0];

                if (page.Count > 0)
                {
                    IQuestionCollection questions = (IQuestionCollection)page[0].GetObject();

                    foreach (IQuestion q in questions)
                    {
                        json.Append(q, _survey.CaptionInProfile, false);
                    }
                }
            }

            this.SetSuccessOutput(json.ToString());

            return true;
        }

        /// <summary>
        /// Replies with the engine's output for an empty text and the "key" parameter, as raw
        /// "text/javascript" outside the JSON envelope. It runs before the token check; see
        /// Execute.
        /// </summary>
        private bool ExecuteEncryptionAlgorithm()
        {
            string key = _Request.Params[PARAM_ENCRYPTION_KEY];

            CryptographyEngine crypto = new CryptographyEngine(CryptographyEngine.AlgorithmType.FlyingCaptaINpaaaN);
            _Output = crypto.Encrypt(string.Empty, key);
            _contentType = "text/javascript";
            
            return true;
        }

        /// <summary>
        /// Expects "key-cipher" with exactly one "-" and both parts non-empty, otherwise returns an
        /// empty string. Example: "abc-XYZ" decrypts XYZ with key abc, while a cipher containing
        /// "-" splits into three parts and gives an empty string.
        /// </summary>
        private string Decrypt(string Cipher)
        {
            string[] _pieces = Cipher.Split('-');

            if (_pieces.Length != 2) return string.Empty;

            string _key = _pieces[0];
            string _enc = _pieces[1];

            if (_key == string.Empty || _enc == string.Empty) return string.Empty;

            CryptographyEngine crypto = new CryptographyEngine(CryptographyEngine.AlgorithmType.FlyingCaptaINpaaaN);
            return crypto.Decrypt(_enc, _key);
        }

        /// <summary>
        /// Holds the last message passed to SetException, or null when none was set.
        /// </summary>
        public Exception LastException
        {
            get { return _lastException; }
        }

        /// <summary>
        /// Accumulates JSON objects as text and wraps them in brackets on ToString. Keyed appends
        /// end with ", " and AppendLast does not, so each object must finish with an AppendLast
        /// before CloseObject. _isEmpty drives the comma placed between objects.
        /// </summary>
        private class JSONBuilder
        {
            private StringBuilder _json = new StringBuilder();
            private bool _isEmpty = true;

            public JSONBuilder()
            {

            }

            /// <summary>
            /// A comma is written before every object except the first, so two appended surveys
            /// give [{...},{...}].
            /// </summary>
            public void OpenObject()
            {
                if (!_isEmpty) _json.Append(",");
                _json.Append("{");
            }

            public void CloseObject()
            {
                _json.Append("}");
            }

            /// <summary>
            /// Keys are written as given; values are escaped and quoted.
            /// </summary>
            public void Append(string Key, string Value)
            {
                Append(string.Format("\"{0}\":\"{1}\", ", Key, EscapeJavascript(Value)));
            }

            public void AppendLast(string Key, string Value)
            {
                Append(string.Format("\"{0}\":\"{1}\"", Key, EscapeJavascript(Value)));
            }

            /// <summary>
            /// Numbers are written unquoted through string.Format.
            /// </summary>
            public void Append(string Key, double Value)
            {
                Append(string.Format("\"{0}\":{1}, ", Key, Value));
            }

            public void AppendLast(string Key, double Value)
            {
                Append(string.Format("\"{0}\":{1}", Key, Value));
            }

            /// <summary>
            /// ToLower turns the .NET "True"/"False" into the JSON literals true and false.
            /// </summary>
            public void Append(string Key, bool Value)
            {
                Append(string.Format("\"{0}\":{1}, ", Key, Value.ToString().ToLower()));
            }

            public void AppendLast(string Key, bool Value)
            {
                Append(string.Format("\"{0}\":{1}", Key, Value.ToString().ToLower()));
            }

            /// <summary>
            /// Elements are written through their own ToString without quotes, so this suits
            /// numeric lists such as the questions of a level.
            /// </summary>
            public void Append(string Key, ArrayList Value)
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("[");
                for (int i = 0; i < Value.Count; i++)
                {
                    if (i > 0) sb.Append(",");
                    sb.Append(Value[i]);
                }
                sb.Append("]");

                Append(string.Format("\"{0}\":{1}, ", Key, sb.ToString()));
            }

            public void AppendLast(string Key, ArrayList Value)
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("[");
                for (int i = 0; i < Value.Count; i++)
                {
                    if (i > 0) sb.Append(",");
                    sb.Append(Value[i]);
                }
                sb.Append("]");

                Append(string.Format("\"{0}\":{1}", Key, sb.ToString()));
            }

            /// <summary>
            /// A nested builder's ToString includes its brackets, so the value becomes a JSON
            /// array.
            /// </summary>
            public void Append(string Key, JSONBuilder Value)
            {
                Append(string.Format("\"{0}\":{1}, ", Key, Value.ToString()));
            }

            public void AppendLast(string Key, JSONBuilder Value)
            {
                Append(string.Format("\"{0}\":{1}", Key, Value.ToString()));
            }

            /// <summary>
            /// Generic form giving id and name; callers cast to IDbObject to pick this overload
            /// over the more specific ones.
            /// </summary>
            public void Append(IDbObject DbObject)
            {
                OpenObject();
                Append(eJSONShared.ID, DbObject.Id);
                AppendLast(eJSONShared.NAME, DbObject.Name);
                CloseObject();
            }

            public void Append(ISurvey Survey)
            {
                OpenObject();
                Append(eJSONShared.ID, Survey.Id);
                Append(eJSONShared.NAME, Survey.Name);
                AppendLast(eJSONShared.DESCRIPTION, Survey.Description);
                CloseObject();
            }

            public void Append(ISubPopulation SubPopulation)
            {
                OpenObject();
                Append(eJSONShared.ID, SubPopulation.Id);
                Append(eJSONShared.NAME, SubPopulation.Name);
                AppendLast(eJSONShared.DESCRIPTION, SubPopulation.Description);
                CloseObject();
            }

            /// <summary>
            /// Writes id, key, shortcut, caption and type. The caption follows CaptionType, falling
            /// back to the short caption, then the long one, then the shortcut when blank. Example:
            /// Long with an empty long caption and short caption "Age" gives "Age". Sub-questions
            /// become a nested array when Recursive, or children:true otherwise.
            /// </summary>
            public void Append(IQuestion Question, eCaptionType CaptionType, bool Recursive)
            {
                OpenObject();
                Append(eJSONShared.ID, Question.Id);
                Append(eJSONQuestion.KEY, Question.Key);
                Append(eJSONQuestion.SHORTCUT, Question.Shortcut);

                string caption = string.Empty;
                if (CaptionType == eCaptionType.Code) caption = Question.Shortcut;
                else if (CaptionType == eCaptionType.Short) caption = Question.ShortCaption;
                else if (CaptionType == eCaptionType.Long) caption = Question.LongCaption;

                caption = !string.IsNullOrEmpty(caption.Trim()) ? caption : !string.IsNullOrEmpty(Question.ShortCaption.Trim()) ? Question.ShortCaption : !string.IsNullOrEmpty(Question.LongCaption.Trim()) ? Question.LongCaption : Question.Shortcut;

                Append(eJSONQuestion.CAPTION, caption);

                if (Question.SubQuestions != null && Question.SubQuestions.Count > 0)
                {
                    if (!Recursive)
                    {
                        Append(eJSONQuestion.CHILDREN, true);
                    }
                    else
                    {
                        JSONBuilder children = new JSONBuilder();

                        foreach (IQuestion sub in Question.SubQuestions)
                        {
                            children.Append(sub, CaptionType, Recursive);
                        }

                        Append(eJSONQuestion.CHILDREN, children);
                    }
                }

                // Type is written last because AppendLast closes the key list without a trailing
                // comma.
                AppendLast(eJSONShared.TYPE, (int)Question.Type);

                CloseObject();
            }

            public void Append(IUniverse Universe)
            {
                OpenObject();
                Append(eJSONShared.ID, Universe.Id);
                AppendLast(eJSONShared.NAME, Universe.Name);
                CloseObject();
            }

            public void Append(ILoopLevel Level)
            {
                OpenObject();
                Append(eJSONShared.ID, Level.Id);
                Append(eJSONShared.NAME, Level.Caption);
                AppendLast(eJSONLoopLevel.QUESTION_IN_LEVEL, Level.QuestionsInLevel);
                CloseObject();
            }

            /// <summary>
            /// Writes display name, main code, table and chart flags derived from Display, and the
            /// dimension. Crosstab calculations also carry the row and column total codes.
            /// </summary>
            public void Append(ICalculation Calculation)
            {
                OpenObject();
                Append(eJSONShared.NAME, Calculation.GetDisplayName());
                Append(eJSONCalculation.CODE, Calculation[eSubCalculationIndex.Main].CalculationCode);
                Append(eJSONCalculation.TABLE, Calculation.Display == eCalculationDisplayType.TableOnly || Calculation.Display == eCalculationDisplayType.BothTableAndChart);
                Append(eJSONCalculation.CHART, Calculation.Display == eCalculationDisplayType.ChartOnly || Calculation.Display == eCalculationDisplayType.BothTableAndChart);

                string dimension = Calculation.GetCalculationType() == eCalculationType.Flat ? "flat" : "cross";

                if (dimension == "cross")
                {
                    Append(eJSONCalculation.TOTAL_ROWS, Calculation[eSubCalculationIndex.TotalInRow].CalculationCode);
                    Append(eJSONCalculation.TOTAL_COLUMNS, Calculation[eSubCalculationIndex.TotalInColumn].CalculationCode);
                }

                AppendLast(eJSONCalculation.DIMENSION, dimension);
                CloseObject();
            }

            /// <summary>
            /// "visible" is written only when the response is deselected. A plain response in
            /// non-verbose mode ends with its entry code; verbose adds the count, and a sub-group
            /// adds its children under "responses" built recursively with the same verbose flag.
            /// </summary>
            public void Append(IResponse Response, bool Verbose)
            {
                OpenObject();

                Append(eJSONShared.ID, Response.Id);
                Append(eJSONShared.NAME, Response.Caption);
                Append(eJSONShared.TYPE, (int)Response.Type);

                if (!Response.IsSelected) Append(eJSONShared.VISIBLE, Response.IsSelected);

                if (Response.Type != eResponseType.SubGroup && !Verbose)
                {
                    AppendLast(eJSONResponse.ENTRY_CODE, Response.EntryCode);
                }
                else
                {
                    Append(eJSONResponse.ENTRY_CODE, Response.EntryCode);

                    if(Response.Type != eResponseType.SubGroup && Verbose)
                    {
                        AppendLast(eJSONResponse.COUNT, Response.Count);
                    }
                    else if (Response.Type == eResponseType.SubGroup)
                    {
                        JSONBuilder subResponses = new JSONBuilder();

                        foreach (IResponse sub in Response.Responses)
                        {
                            subResponses.Append(sub, Verbose);
                        }

                        // The text is appended as given, so the key is written without quotes.
                        Append(string.Concat(eJSONResponse.SUB_RESPONSES, ":", subResponses.ToString()));
                    }
                }
                
                CloseObject();
            }

            /// <summary>
            /// "visible" appears only for deselected waves, which is why the name is the last key
            /// in the other branch.
            /// </summary>
            public void Append(IWave Wave)
            {
                OpenObject();

                Append(eJSONShared.ID, Wave.Id);

                if (!Wave.IsSelected)
                {
                    Append(eJSONShared.NAME, Wave.Name);
                    AppendLast(eJSONShared.VISIBLE, Wave.IsSelected);
                }
                else
                {
                    AppendLast(eJSONShared.NAME, Wave.Name);
                }

                CloseObject();
            }

            /// <summary>
            /// The id is the zero-based page number as text, from CurrentPage minus 1. Type is
            /// "table" or "chart". With Verbose the page output is added in the given format; an
            /// unrecognised format gives an empty output.
            /// </summary>
            public void Append(IXTabResultPage Page, string Format, int Width, int Height, bool Verbose)
            {
                OpenObject();

                Append(eJSONShared.ID, (Page.Context.CurrentPage - 1).ToString());
                Append(eJSONShared.NAME, Page.Context.Title);

                if (Verbose) Append(eJSONShared.TYPE, Page.Type == eXTabResultType.Table ? "table" : PARAM_CHART_TEMPLATE);
                else AppendLast(eJSONShared.TYPE, Page.Type == eXTabResultType.Table ? "table" : PARAM_CHART_TEMPLATE);

                if (Verbose)
                {
                    string _output = string.Empty;

                    if (Format == string.Empty || Format == eResponseFormat.HTML)
                    {
                        _output = Page.GetHtmlAJAXOutput(Width, Height);
                    }

                    if (Format == eResponseFormat.JSON)
                    {
                        _output = Page.GetJSONOutput();
                    }

                    AppendLast(eJSONPage.OUTPUT, _output);
                }

                CloseObject();
            }

            /// <summary>
            /// Raw append; it also marks the builder non-empty so the next OpenObject adds a comma.
            /// </summary>
            public void Append(string Value)
            {
                _json.Append(Value);
                _isEmpty = false;
            }

            public override string ToString()
            {
                return "[" + _json.ToString() + "]";
            }

            /// <summary>
            /// Line breaks are removed rather than escaped, tabs become spaces, then backslashes
            /// are doubled before quotes are escaped, so a quote's new backslash is not doubled
            /// again. Example: the text He said "hi" becomes He said \"hi\". The result is trimmed.
            /// </summary>
            public static string EscapeJavascript(string Text)
            {
                string _t = Text;
                _t = _t.Replace("\r\n", "");
                _t = _t.Replace("\r", "");
                _t = _t.Replace("\n", "");
                _t = _t.Replace("\t", " ");
                _t = _t.Replace("\\", "\\\\");
                _t = _t.Replace("\"", "\\\"");
                _t = _t.Trim();

                return _t;
            }
        }
    }
}
