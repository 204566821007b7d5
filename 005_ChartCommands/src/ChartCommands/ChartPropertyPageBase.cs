namespace ChartCommands {
    using Dundas.Charting.WebControl;
    using System.Drawing;
    using System.IO;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    
    
    ///  <summary>
    ///  Controls of the chart properties page.
    /// </summary>
    internal class ChartPropertyPageBase : PropertyPageBase2  {
        
        ///  <summary>
        ///  Chart state memory stream
        /// </summary>
        internal System.IO.MemoryStream serializerStream;
        
        ///  <summary>
        ///  Chart type label
        /// </summary>
        protected System.Web.UI.WebControls.Label chartTypeLabel;
        
        ///  <summary>
        ///  Chart group label
        /// </summary>
        protected System.Web.UI.WebControls.Label chartGroupLabel;
        
        ///  <summary>
        ///  Chart type list
        /// </summary>
        protected SelectListControl chartTypeList;
        
        ///  <summary>
        ///  Palette label
        /// </summary>
        protected System.Web.UI.WebControls.Label paletteLabel;
        
        ///  <summary>
        ///  Chart group list
        /// </summary>
        protected SelectListControl chartGroupList;
        
        ///  <summary>
        ///  Title label
        /// </summary>
        protected System.Web.UI.WebControls.Label titleLabel;
        
        ///  <summary>
        ///  Position label
        /// </summary>
        protected System.Web.UI.WebControls.Label positionLabel;
        
        ///  <summary>
        ///  Chart title text box
        /// </summary>
        protected System.Web.UI.WebControls.TextBox titleTextBox;
        
        ///  <summary>
        ///  Alignment label
        /// </summary>
        protected System.Web.UI.WebControls.Label alignmentLabel;
        
        ///  <summary>
        ///  Alignment radio button
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton alignmentRadioOne;
        
        ///  <summary>
        ///  Alignment radio button
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton alignmentRadioTwo;
        
        ///  <summary>
        ///  Alignment radio button
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton alignmentRadioThree;
        
        ///  <summary>
        ///  Alignment radio button
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton alignmentRadioFour;
        
        ///  <summary>
        ///  Alignment radio button
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton alignmentRadioFive;
        
        ///  <summary>
        ///  Alignment radio button
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton alignmentRadioSix;
        
        ///  <summary>
        ///  Alignment radio button
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton alignmentRadioSeven;
        
        ///  <summary>
        ///  Alignment radio button
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton alignmentRadioEight;
        
        ///  <summary>
        ///  Alignment radio button
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton alignmentRadioNine;
        
        ///  <summary>
        ///  Alignment radio button
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton alignmentRadioTen;
        
        ///  <summary>
        ///  Alignment radio button
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton alignmentRadioEleven;
        
        ///  <summary>
        ///  Alignment radio button
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton alignmentRadioTwelve;
        
        ///  <summary>
        ///  Font label
        /// </summary>
        protected System.Web.UI.WebControls.Label fontLabel;
        
        ///  <summary>
        ///  Color label
        /// </summary>
        protected System.Web.UI.WebControls.Label colorLabel;
        
        ///  <summary>
        ///  Color picker
        /// </summary>
        protected DundasColorEditor colorPicker;
        
        ///  <summary>
        ///  Dialog font label
        /// </summary>
        protected System.Web.UI.WebControls.Label dialogFontLabel;
        
        ///  <summary>
        ///  Title font editor
        /// </summary>
        protected Dundas.Charting.WebControl.Ajax.DundasFontEditor fontEditor;
        
        ///  <summary>
        ///  Appearance hidden field
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField appearanceState;
        
        ///  <summary>
        ///  Title panel
        /// </summary>
        protected System.Web.UI.WebControls.Panel titlePanel;
    }
}
