namespace Dundas.Charting.WebControl
{
    #region Command Element specific interfaces

    /// <summary>
    /// Interfaces defines possible Tool Tip and Href UI properties of the element.
    /// </summary>
    internal interface IMapAreaAttributesutes
    {
        /// <summary>
        /// Tool tip.
        /// </summary>
        string ToolTip
        {
            get;
            set;
        }

        /// <summary>
        /// Link URL (Href).
        /// </summary>
        string Href
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Map Area UI properties string.
        /// </summary>
        string MapAreaAttributes
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Command element interface is a "technical" interface that defines the general
    /// behavior of the command (menu item).
    /// </summary>
    internal interface IChartElement
    {
        #region Properties

        /// <summary>
        /// Gets or sets the parent command element.
        /// </summary>
        /// <value>The parent.</value>
        IChartElement Parent
        {
            // Parent has the same interface type as the element, so elements can be chained
            // upward. Parent and Chart both have setters, so an element can be attached to another
            // parent or chart after it is created.
            get;
            set;
        }

        /// <summary>
        /// Link to the parent chart object.
        /// </summary>
        ChartPicture Chart
        {
            get;
            set;
        }

        #endregion // Properties
    }
    #endregion

}
