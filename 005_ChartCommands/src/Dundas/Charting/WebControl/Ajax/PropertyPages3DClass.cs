/*
 * Holds the server controls of a 3D settings page as protected fields, for a derived class to fill
 * before rendering and to read back, plus two accessors that read Context on each call instead of
 * storing anything.
 */
namespace Dundas.Charting.WebControl.Ajax {
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Web.Profile;
    using System.Drawing.Design;


    /// <summary>
    /// PropertiPages3DClass.cs
    /// </summary>
    internal class PropertyPages3DClass : PropertyPageBase {

        #region Fields



        protected System.Web.UI.HtmlControls.HtmlTableCell Td2;

        protected System.Web.UI.WebControls.Label Localize2;

        protected System.Web.UI.WebControls.Label Enable3DLabel;

        /// <summary>
        /// Checkbox that governs the others: when it is cleared, the derived page disables every
        /// other 3D input, both on the server and in client script.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox Enable3D; 

        protected System.Web.UI.WebControls.Label RightAngleLabel;

        protected System.Web.UI.HtmlControls.HtmlInputCheckBox RightAngle;

        protected System.Web.UI.WebControls.Label PerspectiveLabel;

        /// <summary>
        /// Perspective editor; checking right-angle axes disables it, both on the server and in the
        /// client script built from its ClientID.
        /// </summary>
        protected DundasNumericEditor Pespective;

        protected System.Web.UI.WebControls.Label Localize1;

        protected System.Web.UI.WebControls.Label ClusteredLabel;

        protected System.Web.UI.HtmlControls.HtmlInputCheckBox Clustered;

        protected System.Web.UI.WebControls.Label DepthLabel;

        protected DundasNumericEditor Depth;

        protected System.Web.UI.WebControls.Label GapDepthLabel;

        protected DundasNumericEditor GapDepth; 

        /// <summary>
        /// ChartPropertiesEx and ChartPropertiesEx2 are the two tables whose ClientIDs the Enable3D
        /// click script passes so that they are disabled and enabled together.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlTable ChartPropertiesEx;

        protected System.Web.UI.HtmlControls.HtmlTable ChartPropertiesEx2;

        protected System.Web.UI.WebControls.Label Rotation;

        protected System.Web.UI.WebControls.Label HorizontalRotationLabel; 

        protected DundasNumericEditor Horizontal; 

        protected System.Web.UI.WebControls.Label VerticalRotationLabel; 

        protected DundasNumericEditor Vertical; 

        protected System.Web.UI.WebControls.Panel ChartProperties;


        #endregion Fields

        protected System.Web.Profile.DefaultProfile Profile {
            get {
                // A direct cast: if the profile is some other type this throws
                // InvalidCastException, and a null profile comes back as null.
                return (System.Web.Profile.DefaultProfile)(this.Context.Profile);
            }
        }

        protected System.Web.HttpApplication ApplicationInstance {
            get {
                return this.Context.ApplicationInstance;
            }
        }
    }
}
