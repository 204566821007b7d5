/*
 * Holds the description of one field of a user table as plain properties, with no logic beyond
 * getting and setting. Flags such as primary key and not-null are kept as strings, while size and
 * decimal places are ints. Most properties carry an XMLTag attribute, an EditTag attribute, or
 * both: FieldDataSoue has no XMLTag, and UserTableID and FieldDataSoueID have no EditTag.
 */
using System.Web;
 
namespace Jurassic.Project.Platform.WebControls

{
    public class UserField
    {
        /// <summary>
        /// Neither constructor assigns these, so they read as 0 until set.
        /// </summary>
        private int _fieldsize;
        private int _FieldPrecision;


        /// <summary>
        /// Every string field starts null, so any property read before it is set returns null.
        /// </summary>
        private string _fieldname = null;
        private string _UserTableID = null;
        private string _FieldCode = null;
        private string _fieldalias = null;
        private string _FieldDataSoue = null;
        private string _FieldDataSoueID = null;
        private string _FieldIsPK = null;

        private string _FieldIsNotNull = null;
        private string _FieldIsDepiction = null;
        private string _FieldDefaultValue = null;

        public UserField()
        { }
        /// <summary>
        /// Only the value behind FieldName is set here; all other fields keep their null or 0
        /// defaults.
        /// </summary>
        public UserField(string Name)
        { _fieldname = Name; }
        #region Table attribute

        [XMLTag("YHBID")]
        public string UserTableID
        {
            set { _UserTableID = value; }
            get { return _UserTableID; }
        }

        [EditTag("显示名称")]
        [XMLTag("ZDMC")]
        public string FieldName
        {
            get { return _fieldname; }
            set { _fieldname = value; }
        }
        [EditTag("字段名称")]
        [XMLTag("ZDDM")]
        public string FieldCode
        {
            set { _FieldCode = value; }
            get { return _FieldCode; }
        }
        [XMLTag("ZDBM")]
        [EditTag("别名")]
        public string FieldAlias
        {
            set { _fieldalias = value; }
            get { return _fieldalias; }
        }
        [EditTag("下拉数据源")]
        public string FieldDataSoue
        {
            set { _FieldDataSoue = value; }
            get { return _FieldDataSoue; }
        }
        [XMLTag("SJYID")]
        public string FieldDataSoueID
        {
            set { _FieldDataSoueID = value; }
            get { return _FieldDataSoueID; }
        }
        [EditTag("默认值")]
        [XMLTag("MRZ")]
        public string FieldDefaultValue
        {
            set { _FieldDefaultValue = value; }
            get { return _FieldDefaultValue; }
        }
        /// <summary>
        /// The setter accepts any string, including null, because nothing checks the value.
        /// </summary>
        [XMLTag("SFZJ")]
        [EditTag("主键")]
        public string FieldIsPK
        {
            set { _FieldIsPK = value; }
            get { return _FieldIsPK; }
        }
        [EditTag("非空")]
        [XMLTag("SFFK")]
        public string FieldIsNotNull
        {
            set { _FieldIsNotNull = value; }
            get { return _FieldIsNotNull; }
        }

        [EditTag("说明")]
        [XMLTag("TXSM")]
        public string FieldIsDepiction
        {
            set { _FieldIsDepiction = value; }
            get { return _FieldIsDepiction; }
        }
        /// <summary>
        /// No range check is made, so a negative or zero size is stored unchanged.
        /// </summary>
        [EditTag("大小")]
        [XMLTag("ZDDX")]
        public int FieldSzie
        {
            get { return _fieldsize; }
            set { _fieldsize = value; }
        }

        [XMLTag("ZDXSW")]
        [EditTag("小数位")]
        public int FieldPrecision
        {
            get { return _FieldPrecision; }
            set { _FieldPrecision = value; }
        }
        #endregion
    }
}
