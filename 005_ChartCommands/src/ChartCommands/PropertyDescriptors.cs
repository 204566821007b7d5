using System;
using System.Drawing;
using System.Collections;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Utilities;
namespace ChartCommands
{
    /// <summary>
    /// Type converter for custom attributes. It exposes each custom attribute that
    /// applies to the series or data point as a separate property, plus one property
    /// holding all attributes as a single string.
    /// </summary>
    internal class CustomAttributesConverter:TypeConverter
    {//CustomAttributesConverter
        #region Overrides
        /// <summary>
        /// Determines if able to convert from.
        /// </summary>
        /// <param name="context">Type descriptor context.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {//CanConvertFrom
            if( sourceType == typeof(string))
                return true;

            return base.CanConvertFrom (context, sourceType);
        }//CanConvertFrom

        /// <summary>
        /// Determines if object can convert to a specific type.
        /// </summary>
        /// <param name="context">Context object.</param>
        /// <param name="destinationType">Destination type.</param>
        /// <returns>True or false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {//CanConvertTo
            if(destinationType == typeof(CustomAttributes))
                return true;

            return base.CanConvertTo (context, destinationType);
        }//CanConvertTo
		
        /// <summary>
        /// Converts the object to specified type.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The value.</param>
        /// <param name="destinationType">Type of the destination.</param>
        /// <returns>The converted object.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {//ConvertTo
            if( destinationType == typeof(string))
                return ((CustomAttributes)value).m_csCustomAttributes.CustomAttributes;
            return base.ConvertTo (context, culture, value, destinationType);
        }//ConvertTo

		
        /// <summary>
        /// Converts object from specified type.
        /// </summary>
        /// <param name="context">Type descriptor context.</param>
        /// <param name="culture">Culture.</param>
        /// <param name="value">Culture.</param>
        /// <returns>Converted custom attribute.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {//ConvertFrom
            if( ( value is string) && (context != null) && (context.Instance != null) )
            {//1
                if( context.Instance is DataPointAttributes)
                {//x
                    ((DataPointAttributes)context.Instance).CustomAttributes = (string)value;
                    // The string is applied to the object first, so the new wrapper reflects the
                    // attributes just set.
                    CustomAttributes dcd = new CustomAttributes((DataPointAttributes)context.Instance);
                    return dcd;
                }//x
                else if(context.Instance is Array)
                {//2
                    DataPointAttributes dpa = null;
                    // With several objects selected, every data point gets the same string. The
                    // returned wrapper refers to the last one. If no element is a
                    // DataPointAttributes, the base converter handles the value.
                    foreach(Object obj in (Array)context.Instance)
                    {//2a
                        if(obj is DataPointAttributes )
                        {//2ai
                            dpa = (DataPointAttributes)obj;
                            dpa.CustomAttributes = (string)value;
                        }//2ai
                    }//2a
					
                    if(dpa != null)
                    {//2i
                        CustomAttributes dcd = new CustomAttributes(dpa);
                        return dcd;
                    }//2i
                }//2
            }//1
            return base.ConvertFrom (context, culture, value);
        }//ConvertFrom

        /// <summary>
        /// Supported properties.
        /// </summary>
        /// <param name="context">The Context.</param>
        /// <returns>
        /// True if properties are supported.
        /// </returns>
        public override bool  GetPropertiesSupported(ITypeDescriptorContext context)
        {//GetPropertiesSupported	
            return true;
        }//GetPropertiesSupported

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <param name="context">The Type Descriptor context.</param>
        /// <param name="obj">The Collection of properties.</param>
        /// <param name="attributes">The Atributes.</param>
        /// <returns></returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object obj, Attribute[] attributes)
        {//GetProperties
            PropertyDescriptorCollection coll = new PropertyDescriptorCollection(null);
			
            CustomAttributes dc = obj as CustomAttributes;
            if(dc != null && context != null)
            {//dc1
                Series ser = null;
                if(dc.m_csCustomAttributes is Series)
                {//si
                    ser = (Series)dc.m_csCustomAttributes;
                }//si
                else
                {//e
                    ser = dc.m_csCustomAttributes.m_sSeries;
                }//e
				
                // Attribute information is reached through the parent chart's containers. If any
                // link is missing, the collection comes back empty, and even the combined-string
                // property is left out.
                if(ser != null && ser.m_cpParentChart != null && ser.m_cpParentChart.m_cContainer != null && ser.m_cpParentChart.m_cContainer.m_cContainer!=null)
                {//Check if Series has ContainerCollection.
                    ChartAttributeService customAttributesCollection= (ChartAttributeService) ser.m_cpParentChart.m_cContainer.m_cContainer.m_cpParentObject.GetService( typeof( ChartAttributeService ) );

                    // Properties appear in the order of the attribute registry. Only those that
                    // apply to the selected objects are added.
                    foreach(CustomAttributeInfo cai in customAttributesCollection.m_Collection)
                    {//forret
                        if(this.IsApplicable(cai, context.Instance) )
                        {//if(this.IsApplicable(cai, context.Instance) )
                            Attribute[] attrs = GetAttributes(cai);

                            CustomAttributePropertyDescriptor re = new CustomAttributePropertyDescriptor(typeof(CustomAttributes), cai.Name,
                                cai.ValueType, attrs, cai);
                            coll.Add(re);
                        }//if(this.IsApplicable(cai, context.Instance) )
                    }//forret

                    Attribute[] attributesCustomAttributes = 
                        new Attribute[]
                        {
                            new NotifyParentPropertyAttribute(true),
                            new RefreshPropertiesAttribute(RefreshProperties.All),
                            new DescriptionAttribute(StringDecoder.Decode("ᒾᓜᓎᓛᒉᓍᓎᓏᓒᓗᓎᓍᒉᓌᓞᓜᓝᓘᓖᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᓜᒉᓜᓙᓎᓌᓒᓏᓒᓎᓍᒉᓊᓜᒣᒉᒪᓝᓝᓛᒷᓊᓖᓎᒚᒦᒿᓊᓕᓞᓎᒚᒕᒉᒪᓝᓝᓛᒷᓊᓖᓎᒛᒦᒿᓊᓕᓞᓎᒛᒕᒉᒗᒗᒗ"))
                        };

                    // This property is built with null attribute info. ValidateRange therefore
                    // returns at once for it, and GetValue skips conversion.
                    CustomAttributePropertyDescriptor rw = new CustomAttributePropertyDescriptor(typeof(CustomAttributes), StringDecoder.Decode("ᒾᓜᓎᓛᒭᓎᓏᓒᓗᓎᓍ"),typeof(string), attributesCustomAttributes,null );                    
                    coll.Add(rw);
                }//Check if Series has ContainerCollection.
            }//dc1
            return coll;
        }//GetProperties
        #endregion

        #region Private Methods
        /// <summary>
        /// Determines if custom attribute can be used with type of the series
        /// or data point.
        /// </summary>
        /// <param name="cai">Custom Attributes.</param>
        /// <param name="obj">Object type.</param>
        /// <returns>True or false.</returns>
        private bool IsApplicable(CustomAttributeInfo cai, object obj)
        {//IsApplicable
            // All three tests must pass: point-or-series kind, 2D-or-3D, and chart type. With
            // several series selected, one chart type shared with the attribute's list is enough.
            if( (this.IsDataPoint(obj) && cai.AppliesToDataPoint) ||
                !this.IsDataPoint(obj) && cai.AppliesToSeries)
            {//1
                if( (this.Is3D(obj) && cai.AppliesTo3D) ||
                    !this.Is3D(obj) && cai.AppliesTo2D)
                {//x
                    SeriesChartType []sct = this.GetChartTypes(obj);

                    foreach(SeriesChartType sct1 in sct)
                    {//forscta
                        foreach(SeriesChartType sct2 in cai.AppliesToChartType)
                        {//fsctb
                            if(sct2 == sct1)
                            {//ifa
                                return true;
                            }//ifa
                        }//fsctb
                    }//forscta
                }//x
            }//1
            return false;
        }//IsApplicable

        /// <summary>
        /// Returns a flag which indicates whether the object is not a series
        /// or an array of series.
        /// </summary>
        /// <param name="o">The object to test.</param>
        /// <returns>False if the object is a series or an array of series.</returns>
        private bool IsDataPoint(object o)
        {//IsDataPoint
            //
            // Check if the passed-in object is a Series or an Array of Series
            //
            if(o is Series)
                return false;			
            else if(o is Array && ((Array)o).Length > 0 && 
                        ((Array)o).GetValue(0) is Series)
                return false;

            // Anything that is not a series or an array starting with a series counts as a data
            // point. This includes an empty array and an array of non-series objects.
            return true;
        }//IsDataPoint

        /// <summary>
        /// Determines whether any series of the specified object is shown in a 3D chart area.
        /// </summary>
        /// <param name="o">An object a single object, or an arry of objects.</param>
        /// <returns>
        /// 	<c>true</c> if a chart area of the series has 3D enabled; otherwise, <c>false</c>.
        /// </returns>
        private bool Is3D(object o)
        {//Is3D
            Series[] ser = this.GetSeries(o);

            foreach(Series se in ser)
            {//fors
                // The chart area is looked up by the name stored on the series. One 3D area among
                // the selected series makes the whole selection count as 3D.
                ChartArea ca = se.m_cpParentChart.ChartAreas[se.ChartArea];

                if(ca.Area3DStyle.Enable3D)
                {//if
                    return true;
                }//if
            }//fors
            return false;
        }//Is3D

        /// <summary>
        /// Gets the series
        /// </summary>
        /// <param name="o">An object a single object, or an arry of objects.</param>
        /// <returns>An array of Series objects.</returns>
        private Series[] GetSeries(object o)
        {//GetSeries
            Series[] ser = new Series[0];

            // The kind of an array is judged by its first element only. An empty array, or one of
            // other types, gives no series, so Is3D returns false and IsApplicable finds no chart
            // type.
            if( o is Array && ((Array)o).Length > 0)
            {//if
                if(((Array)o).GetValue(0) is Series)
                {//series
                    ser = new Series[((Array)o).Length];
                    ((Array)o).CopyTo(ser, 0);
                }//series
                else if(((Array)o).GetValue(0) is DataPointAttributes)
                {//dpa
                    Series []ss = new Series[1];
                    // For data points only the first point's series is used. All selected points
                    // are treated as belonging to that series.
                    ss[0] = ((DataPointAttributes)((Array)o).GetValue(0)).m_sSeries;
                    ser = ss;
                }//dpa
            }//if
            else if(o is Series)
            {//else if1
                Series []ss = new Series[1];
                ss[0] = (Series)o;
                ser = ss;
            }//else if1
            else if(o is DataPointAttributes)
            {//else if2
                Series []ss = new Series[1];
                ss[0] = ((DataPointAttributes)o).m_sSeries;
                ser = ss;
            }//else if2
            return ser;
        }//GetSeries

        /// <summary>
        /// Gets an array of chart types
        /// </summary>
        /// <param name="o">An object a single object, or an arry of objects.</param>
        /// <returns>An array of chart types.</returns>
        private SeriesChartType[] GetChartTypes(object o)
        {//GetChartTypes
            Series[] ser = this.GetSeries(o);
            int i = 0;

            SeriesChartType[] type = new SeriesChartType[ser.Length];
            foreach(Series s in ser)
            {//fors
                // The result has one entry per series, in selection order. Duplicates are kept and
                // do no harm to the matching in IsApplicable.
                type[i++] = s.Type;
            }//fors
            return type;
        }//GetChartTypes	

        /// <summary>
        /// Gets the attributes.
        /// </summary>
        /// <param name="attributeInfo">The CustomAttributeInfo.</param>
        /// <returns>An array of attributes.</returns>
        private Attribute[] GetAttributes(CustomAttributeInfo attributeInfo)
        {//GetAttributes
            DefaultValueAttribute dva = null;
            // A default whose type already matches is used as is. A string default is parsed into
            // the value type by DefaultValueAttribute. Any other type throws, so attribute info
            // must supply one of the two.
            if( attributeInfo.DefaultValue.GetType()== attributeInfo.ValueType)
            {//ifa
                dva = new DefaultValueAttribute(attributeInfo.DefaultValue);
            }//ifa
            else if(attributeInfo.DefaultValue is string)
            {//elseifb
                dva = new DefaultValueAttribute(attributeInfo.ValueType, (string)attributeInfo.DefaultValue);
            }//elseifb
            else
            {//else
                throw( new InvalidOperationException(StringDecoder.Decode("ᒲᓗᓟᓊᓕᓒᓍᒉᓍᓎᓏᓊᓞᓕᓝᒉᓟᓊᓕᓞᓎᒉᓝᓢᓙᓎᒗ")));
            }//else

            ArrayList attribs = new ArrayList();
            attribs.Add(new NotifyParentPropertyAttribute(true));
            attribs.Add(new RefreshPropertiesAttribute(RefreshProperties.All));
			
            attribs.Add(new DescriptionAttribute(attributeInfo.Description));
            attribs.Add(dva);

            int i = 0;
            // The list is copied into an array so the attributes keep the order in which they were
            // added.
            Attribute[] attrs = new Attribute[attribs.Count];
            foreach(Attribute att in attribs)
            {//forats
                attrs[i++] = att;
            }//forats
            return attrs;
        }//GetAttributes
        #endregion

        #region Simple Property Descriptor
        /// <summary>
        /// This is a simple property custom descriptor. It uses Get and Set methods from 
        /// CustomAttribute object to deal with a specific custom attributes.
        /// </summary>
        protected class CustomAttributePropertyDescriptor:SimplePropertyDescriptor
        {//CustomAttributePropertyDescriptor
            #region Fields
            
            private CustomAttributeInfo m_pi;
            
            private string m_sname = string.Empty;
            #endregion

            #region Constructor
            /// <summary>
            /// Constructs a new instance of PropertyDescriptor
            /// </summary>
            public CustomAttributePropertyDescriptor(Type componentType, string name, Type propertyType, 
                Attribute[] attributes, CustomAttributeInfo customAttributeInfo)
                : base(componentType, name, propertyType, attributes)
            {//CustomAttributePropertyDescriptor
                m_sname = name;
                m_pi = customAttributeInfo;
            }//CustomAttributePropertyDescriptor
            #endregion

            #region Overrides
            /// <summary>
            /// Gets the value of the property
            /// </summary>
            /// <param name="component">Component object.</param>
            /// <returns>The value of the property. </returns>
            public override object GetValue(object component)
            {//GetValue
                CustomAttributes dc = component as CustomAttributes;

                // The combined-string property is told apart from single attributes by its name
                // only. It returns the full attribute string instead of one converted value.
                if(m_sname == StringDecoder.Decode("ᒾᓜᓎᓛᒭᓎᓏᓒᓗᓎᓍ"))
                {//return
                    return dc.GetAttributeString();
                }//return
				
                object obj = null;
                string att = dc.m_csCustomAttributes[m_sname];

                if(m_pi != null)
                {//if m_pi != null
                    // An attribute that is missing or empty shows the default value converted to
                    // the attribute's type, so the grid never shows an empty entry for a typed
                    // attribute.
                    if(att == null || att.Length == 0)
                    {//if
                        obj = this.ConvertValue(m_pi.DefaultValue);
                    }//if
                    else
                    {//else
                        obj = this.ConvertValue(att);
                    }//else
                }//if m_pi != null
                else
                {//else
                    // With no attribute info (the combined-string property), the raw string is
                    // returned unconverted.
                    obj = att;
                }//else

                return obj;
            }//GetValue

            /// <summary>
            /// Sets the value of the component to a different value.
            /// </summary>
            /// <param name="component">Component object.</param>
            /// <param name="value">The new value. </param>
            public override void SetValue(object component, object value)
            {//SetValue
                // Range checks run on the typed value before it becomes a string. Each limit must
                // have exactly the same runtime type as the value, so an int passed to a float
                // attribute throws instead of being compared.
                this.ValidateRange(m_sname, value);

                // Values are stored as invariant strings so ConvertValue can parse them back with
                // the invariant culture. For example, 1.5f is stored as "1.5" whatever the current
                // culture is.
                string val = this.ToInvariantString(value);
                CustomAttributes dc = component as CustomAttributes;

                if(m_sname == StringDecoder.Decode("ᒾᓜᓎᓛᒭᓎᓏᓒᓗᓎᓍ"))
                {//If CA	
                    dc.SetAttributeString(val);
                }//If CA
                else
                {//else
                    bool bset = true;

                    if(Name == StringDecoder.Decode("ᒹᓒᓎᒵᓊᓋᓎᓕᒸᓏᓏᓜᓎᓝ"))
                    {//If CP	
                        // This attribute needs exactly two numbers separated by a colon, for
                        // example "1.5:2". "1:2:3" or "1" throws, and so does any part that
                        // float.TryParse cannot read with the current culture.
                        string []s = val.Split(new char[] {':'});
		
                        if(s.Length != 2)
                        {//if
                            throw( new ArgumentException(string.Format(StringDecoder.Decode("ᒪᓝᓝᓛᓒᓋᓞᓝᓎᒉᓤᒙᓦᒉᓜᓑᓘᓞᓕᓍᒉᓑᓊᓟᓎᒉᒛᒉᓏᓕᓘᓊᓝᒉᓟᓊᓕᓞᓎᓜᒉᓍᓎᓕᓒᓖᓒᓝᓎᓍᒉᓠᓒᓝᓑᒉᓌᓘᓕᓞᓖᓗᒗ"),
                                StringDecoder.Decode("ᒹᓒᓎᒵᓊᓋᓎᓕᒸᓏᓏᓜᓎᓝ"))));
                        }//if
		
                        for(int i = 0; i  < s.Length; i++)
                        {//fors
                            float fl = 0;

                            if(!float.TryParse(s[i], out fl))
                            {//ifresult
                                throw( new ArgumentException(string.Format(StringDecoder.Decode("ᒪᓝᓝᓛᓒᓋᓞᓝᓎᒉᓤᒙᓦᒉᓜᓑᓘᓞᓕᓍᒉᓑᓊᓟᓎᒉᒛᒉᓏᓕᓘᓊᓝᒉᓟᓊᓕᓞᓎᓜᒉᓍᓎᓕᓒᓖᓒᓝᓎᓍᒉᓠᓒᓝᓑᒉᓌᓘᓕᓞᓖᓗᒗ"),
                                    StringDecoder.Decode("ᒹᓒᓎᒵᓊᓋᓎᓕᒸᓏᓏᓜᓎᓝ"))));
                            }//ifresult
                        }//fors
                    }//If CP

                    if( this.IsDefaultValue(val))
                    {//ifx
                        // A data point whose series already sets this attribute keeps the default
                        // value as its own entry. That entry overrides the series value; deleting
                        // it would let the series value show through on the point.
                        if((dc.m_csCustomAttributes is DataPoint) &&
                            ((DataPoint)dc.m_csCustomAttributes).m_sSeries.IsAttributeSet(m_sname))
                        {//if1
                            //nothing to do 
                        }//if1
                        else
                        {//else
                            // The attribute is removed only when the object itself holds it. bset
                            // then turns false, so nothing is written back. A default value that
                            // was never set is still written at 469.
                            if(dc.m_csCustomAttributes.IsAttributeSet(m_sname))
                            {//ifema
                                dc.m_csCustomAttributes.DeleteAttribute(m_sname);
                                bset = false;
                            }//ifema
                        }//else
                    }//ifx
					
                    if(bset)
                    {//if2
                        dc.m_csCustomAttributes[m_sname] = val;
                    }//if2
                }//else
				
                // Reading the whole attribute string and assigning it back makes the owner's
                // string setter run after every edit, including edits of a single attribute. Any
                // work that setter does would be skipped without this line.
                dc.m_csCustomAttributes.CustomAttributes = dc.m_csCustomAttributes.CustomAttributes;
            }//SetValue
            #endregion

            #region Private / Helper functions
            /// <summary>
            /// Returns a flag which indicates whether the value is the default
            /// value for this attribute.
            /// </summary>
            /// <param name="value">The value.</param>
            /// <returns>True or false if value is default value.</returns>
            public bool IsDefaultValue(string value)
            {//IsDefaultValue
                string def = this.ToInvariantString(m_pi.DefaultValue);
                // The comparison ignores case, so "True" and "true" both count as the default.
                return string.Compare(value, def, true) == 0;
            }//IsDefaultValue

            /// <summary>
            /// Converts a value to the value type of the custom attribute.
            /// </summary>
            /// <param name="value">The object.</param>
            /// <returns>The converted value.</returns>
            public object ConvertValue(object value)
            {//ConvertValue
                object obj = null;

                if(value != null)
                {//if
                    // A value that already has the attribute's type is returned unchanged. A null
                    // value gives null.
                    if(m_pi.ValueType == value.GetType())
                    {//if2
                        return value;
                    }//if2
                    else if(value is string)
                    {//else
                        string str = (string)value;
                        if( m_pi.ValueType == typeof(string))
                        {//if3
                            obj = str;
                        }//if3
                        else if(m_pi.ValueType == typeof(float))
                        {//if4
                            // Stored strings are parsed with the invariant culture, matching how
                            // ToInvariantString writes them.
                            obj = float.Parse( str, CultureInfo.InvariantCulture); 
                        }//if4
                        else if(m_pi.ValueType == typeof(double))
                        {//if5
                            obj = double.Parse( str, CultureInfo.InvariantCulture); 
                        }//if5
                        else if(m_pi.ValueType == typeof(int))
                        {//if6
                           obj = int.Parse( str, CultureInfo.InvariantCulture); 
                        }//if6
                        else if(m_pi.ValueType == typeof(bool))
                        {//if7
                            // bool.Parse accepts "True" or "False" in any case, which matches what
                            // ToInvariantString writes.
                            obj = bool.Parse(str);
                        }//if7
                        else if(m_pi.ValueType == typeof(Color))
                        {//if8
                           ColorConverter color = new ColorConverter();
                           obj = color.ConvertFromString(null, CultureInfo.InvariantCulture, str);
                        }//if8
                        else if(m_pi.ValueType.IsEnum)
                        {//if9
                            // Enum names are matched ignoring case.
                            obj = Enum.Parse(m_pi.ValueType, str, true);;
                        }//if9
                        else
                        {//else
                            throw( new InvalidOperationException(StringDecoder.Decode("ᒾᓗᓜᓞᓙᓙᓘᓛᓝᓎᓍᒉᓌᓞᓜᓝᓘᓖᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᓝᓢᓙᓎᒉᒐ") + 
                                                                    m_pi.ValueType.ToString() + StringDecoder.Decode("ᒐᒗ")));
                        }//else
                    }//else
                }//if
                return obj;
            }//ConvertValue

            /// <summary>
            /// Converts an object to a string
            /// </summary>
            /// <param name="value">The object.</param>
            /// <returns>A string.</returns>
            public string ToInvariantString(object value)
            {//ToInvariantString
                if(value is Color)
                {//if
                    ColorConverter color = new ColorConverter();
                    return color.ConvertToString(null, CultureInfo.InvariantCulture, value);
                }//if
                if(value is float)
                {//ifa
                    return ((float)value).ToString(CultureInfo.InvariantCulture);
                }//ifa
                else if( value is double)
                {//ifb
                   return ((double)value).ToString(CultureInfo.InvariantCulture);;
                }//ifb
                else if(value is int)
                {//ifc
                    return ((int)value).ToString(CultureInfo.InvariantCulture);
                }//ifc
                else if(value is bool)
                {//ifd
                    // bool has no culture-specific text, so plain ToString gives "True" or
                    // "False".
                    return ((bool)value).ToString();
                }//ifd
                // Types without a branch, such as enums and strings, use their own ToString.
                return value.ToString();
            }//ToInvariantString
			
            /// <summary>
            /// Checks the value against the minimum and maximum of the attribute.
            /// </summary>
            /// <param name="property">Property to set.</param>
            /// <param name="value">The value.</param>
            public void ValidateRange(string property, object value)
            {//ValidateRange
                if(m_pi == null)
                {//if
                    return;
                }//if

                bool bout = false;

                // The limits are checked independently. bout records an out-of-range value, and
                // the message then depends on which limits exist.
                if(m_pi.MaxValue != null)
                {//if
                    if((object)value.GetType() != (object)m_pi.MaxValue.GetType())
                    {//if3
                        throw ( new InvalidOperationException(StringDecoder.Decode("ᒲᓗᓟᓊᓕᓒᓍᒉᓝᓢᓙᓎᒉᓘᓏᒉᓝᓑᓎᒉᓖᓊᓡᓒᓖᓞᓖᒉᓙᓘᓜᓜᓒᓋᓕᓎᒉᓟᓊᓕᓞᓎᒉᓒᓗᒉᓌᓞᓜᓝᓘᓖᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᒐ") +
                            property + StringDecoder.Decode("ᒐᒗ")));
                    }//if3
                    else if(value is float)
                    {//if1
                        if( (float)value > (float)m_pi.MaxValue)
                        {//if
                            bout = true;
                        }//if
                    }//if1
                    else if(value is double)
                    {//if2
                        if( (double)value > (double)m_pi.MaxValue)
                        {//if
                            bout = true;
                        }//if
                    }//if2
                    else if(value is int)
                    {//if3
                        if( (int)value > (int)m_pi.MaxValue)
                        {//if
                            bout = true;
                        }//if
                    }//if3
                    else
                    {//else
                        throw ( new InvalidOperationException(StringDecoder.Decode("ᒾᓗᓜᓞᓙᓙᓘᓛᓝᓎᓍᒉᓝᓢᓙᓎᒉᓘᓏᒉᓝᓑᓎᒉᓖᓒᓗᓒᓖᓞᓖᒉᓙᓘᓜᓜᓒᓋᓕᓎᒉᓟᓊᓕᓞᓎᒉᓒᓗᒉᓌᓞᓜᓝᓘᓖᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᒐ") +
                            property + StringDecoder.Decode("ᒐᒗ")));
                    }//else
                }//if

                if(m_pi.MinValue != null)
                {//if
                    if((object)value.GetType() != (object)m_pi.MinValue.GetType())
                    {//if3
                        throw ( new InvalidOperationException(StringDecoder.Decode("ᒲᓗᓟᓊᓕᓒᓍᒉᓝᓢᓙᓎᒉᓘᓏᒉᓝᓑᓎᒉᓖᓒᓗᓒᓖᓞᓖᒉᓙᓘᓜᓜᓒᓋᓕᓎᒉᓟᓊᓕᓞᓎᒉᓒᓗᒉᓌᓞᓜᓝᓘᓖᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᒐ") +
                            property + StringDecoder.Decode("ᒐᒗ")));
                    }//if3
                    else if(value is float)
                    {//if1
                        if( (float)value < (float)m_pi.MinValue)
                        {//if
                            bout = true;
                        }//if
                    }//if1
                    else if(value is double)
                    {//if2
                        if( (double)value < (double)m_pi.MinValue)
                        {//if
                            bout = true;
                        }//if
                    }//if2
                    else if(value is int)
                    {//if3
                        if( (int)value < (int)m_pi.MinValue)
                        {//if
                            bout = true;
                        }//if
                    }//if3
                    else
                    {//else
                        throw ( new InvalidOperationException(StringDecoder.Decode("ᒾᓗᓜᓞᓙᓙᓘᓛᓝᓎᓍᒉᓝᓢᓙᓎᒉᓘᓏᒉᓝᓑᓎᒉᓖᓒᓗᓒᓖᓞᓖᒉᓙᓘᓜᓜᓒᓋᓕᓎᒉᓟᓊᓕᓞᓎᒉᓒᓗᒉᓌᓞᓜᓝᓘᓖᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᒐ") +
                            property + StringDecoder.Decode("ᒐᒗ")));
                    }//else
                }//if

                if(bout)
                {//if
                    // With both limits set, the message names the full range; otherwise only the
                    // limit that exists is named.
                    if( m_pi.MaxValue != null && m_pi.MinValue != null)
                    {//if
                        throw ( new InvalidOperationException(StringDecoder.Decode("ᒬᓞᓜᓝᓘᓖᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᒐ") + 
                            property + StringDecoder.Decode("ᒐᒉᓟᓊᓕᓞᓎᒉᓖᓞᓜᓝᒉᓋᓎᒉᓒᓗᒉᓛᓊᓗᓐᓎᒉᓏᓛᓘᓖᒉ") + 
                            m_pi.MinValue.ToString() + StringDecoder.Decode("ᒉᓝᓘᒉ") + m_pi.MaxValue.ToString() + StringDecoder.Decode("ᒗ")));
                    }//if
                    else if(m_pi.MinValue != null)
                    {//else if
                        throw ( new InvalidOperationException(StringDecoder.Decode("ᒬᓞᓜᓝᓘᓖᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᒐ") + property + 
                            StringDecoder.Decode("ᒐᒉᓟᓊᓕᓞᓎᒉᓖᓞᓜᓝᒉᓋᓎᒉᓋᓒᓐᓐᓎᓛᒉᓝᓑᓊᓗᒉ") + m_pi.MinValue.ToString() + StringDecoder.Decode("ᒗ")));
                    }//else if
                    else if(m_pi.MaxValue != null)
                    {//else if
                        throw ( new InvalidOperationException(StringDecoder.Decode("ᒬᓞᓜᓝᓘᓖᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᒐ") + property + 
                            StringDecoder.Decode("ᒐᒉᓟᓊᓕᓞᓎᒉᓖᓞᓜᓝᒉᓋᓎᒉᓖᓘᓛᓎᒉᓝᓑᓊᓗᒉ") + m_pi.MaxValue.ToString() + StringDecoder.Decode("ᒗ")));
                    }//else if
                }//if
            }//ValidateRange
            #endregion
        }//CustomAttributePropertyDescriptor
        #endregion
    }//CustomAttributesConverter

    #region Display Name

    /// <summary>
    /// This wraps another descriptor and changes only its display name. Every value operation and
    /// flag is passed to the wrapped descriptor.
    /// </summary>
    internal class DisplayNamePropertyDescriptor : PropertyDescriptor
    {//DisplayNamePropertyDescriptor
        private PropertyDescriptor m_basePropertyDescriptor;
        private string m_sDisplayName = string.Empty;
		
        public DisplayNamePropertyDescriptor(PropertyDescriptor basePropertyDescriptor, string displayName):
            base(basePropertyDescriptor)
        {//c
            m_sDisplayName = displayName;
            this.m_basePropertyDescriptor = basePropertyDescriptor;
        }//c

        public override Type ComponentType
        {//ba
            get {return this.m_basePropertyDescriptor.ComponentType;}
        }//ba

        public override string DisplayName
        {//bb
            get
            {//1
                // An empty display name falls back to the wrapped descriptor's name.
                if(m_sDisplayName.Length > 0)
                    return m_sDisplayName;
                else
                    return this.m_basePropertyDescriptor.DisplayName;
            }//1
        }//bb

        public override bool IsBrowsable
        {//bc
            get {return this.m_basePropertyDescriptor.IsBrowsable;}
        }//bc

        public override bool IsReadOnly
        {//bd
            get {return this.m_basePropertyDescriptor.IsReadOnly;}
        }//bd

        public override Type PropertyType
        {//be
            get {return this.m_basePropertyDescriptor.PropertyType;}
        }//be

        public override bool CanResetValue(object component)
        {//bf
            return this.m_basePropertyDescriptor.CanResetValue(component);
        }//bfComponent

        public override object GetValue(object component)
        {//bg
            return this.m_basePropertyDescriptor.GetValue(component);
        }//bgComponent

        public override void ResetValue(object component)
        {//bh
            this.m_basePropertyDescriptor.ResetValue(component);
        }//bhComponent

        public override bool ShouldSerializeValue(object component)
        {//bi
            return this.m_basePropertyDescriptor.ShouldSerializeValue(component);
        }//biComponent

        public override void SetValue(object component, object value)
        {//bj
            this.m_basePropertyDescriptor.SetValue(component, value);
        }//bjComponent
    }//DisplayNamePropertyDescriptor
    #endregion 

    /// <summary>
    /// Type converter for interval values. When the interval type is a date-time
    /// type the value is shown and entered as a date.
    /// </summary>
    internal class DateTimeIntervalConverter:System.ComponentModel.DoubleConverter
    {//DateTimeIntervalConverter
        /// <summary>
        /// Converts the object to a certain representation.
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The Object value.</param>
        /// <param name="destinationType">Destination type.</param>
        /// <returns>Converted string.</returns>
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
        {//ConvertTo
            if( (context != null) && (context.Instance != null) &&
                (destinationType == typeof(string)))
            {//cx1
                // Find out if the axis has a datetime type
		
                DateTimeIntervalType dtintype = DateTimeIntervalType.Auto;

                // Get interval type property
                PropertyInfo pi = context.Instance.GetType().GetProperty(StringDecoder.Decode("ᒲᓗᓝᓎᓛᓟᓊᓕᒽᓢᓙᓎ"));
                // Each property is read by reflection only when the instance type has it.
                // Otherwise the interval type stays Auto and the offset stays 0.
                if(pi != null)
                {//if pi
                    dtintype = (DateTimeIntervalType) pi.GetValue(context.Instance, null);
                }//if pi
                pi = context.Instance.GetType().GetProperty(StringDecoder.Decode("ᒲᓗᓝᓎᓛᓟᓊᓕ"));
                double offset = 0;
                if(pi != null)
                {//if pt != null
                    offset = (double)pi.GetValue(context.Instance, null);
                }//if pt != null
        
                // Auto means the type is taken from the axis. The axis is the instance itself or
                // the result of a parameterless method on the instance.
                if(dtintype == DateTimeIntervalType.Auto)
                {//cl
                    Axis axis = null;
                    if(context.Instance is Axis)
                    {//ca
                        axis = (Axis)context.Instance;
                    }//ca
                    else
                    {//cx1a
                        // Get the axis through a method of the instance
                        MethodInfo mi = context.Instance.GetType().GetMethod(StringDecoder.Decode("ᒰᓎᓝᒪᓡᓒᓜ"));
                        if (mi != null)
                        {//ifm
                            axis = (Axis) mi.Invoke(context.Instance, null);
                        }//ifm
                    }//cx1a
                    if(axis != null)
                    {//ia
                        dtintype = axis.GetAxisIntervalType();
                    }//ia
                }//cl	
						
                // A strip line with a non-zero value in the second property always shows plain
                // numbers. Other instances use the interval type.
                if( (context.Instance.GetType() != typeof(StripLine)) || 
                    (offset == 0))
                {//2
                    // Number and Auto keep numeric display. Any other interval type shows the
                    // value as an OLE Automation date.
                    if( dtintype != DateTimeIntervalType.Number && dtintype != DateTimeIntervalType.Auto)
                    {//sif
                        // Interval types below Hours show only the short date. Hours and finer use
                        // the format string with the current culture, so the time part is kept.
                        if(dtintype < DateTimeIntervalType.Hours)
                        {//2s
                            DateTime dt = DateTime.FromOADate((double)value);
                            return dt.ToShortDateString();
                        }//2s
                        else
                        {//sreturn
                            return DateTime.FromOADate((double)value).ToString(StringDecoder.Decode("ᓐ"), CultureInfo.CurrentCulture);
                        }//sreturn
                    }//sif
                }//2
            }//cx1
            // Numbers, and destination types other than string, go to DoubleConverter.
            return  base.ConvertTo(context, culture, value, destinationType);
        }//ConvertTo

        /// <summary>
        /// Converts the object to a certain representation.
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The Object value.</param>
        /// <returns>Converted object.</returns>
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {//ConvertFrom
            object val = null;
            bool bDate = false;

            if((context != null) && (context.Instance != null))
            {//if ctx != null
                // Find out if the axis has a datetime type
                DateTimeIntervalType dtintype = DateTimeIntervalType.Auto;

                PropertyInfo pi = context.Instance.GetType().GetProperty(StringDecoder.Decode("ᓒᓗᓝᓎᓛᓟᓊᓕᒽᓢᓙᓎ"));
                if(pi != null)
                {//i pi
                    dtintype = (DateTimeIntervalType) pi.GetValue(context.Instance,null);
                }//i pi
                if(dtintype == DateTimeIntervalType.Auto)
                {//i4
                    Axis axis = null;
                    if(context.Instance is Axis)
                    {//i2
                        axis = (Axis)context.Instance;
                    }//i2
                    else
                    {//2s
                        // Get the axis through a method of the instance
                        MethodInfo mi = context.Instance.GetType().GetMethod(StringDecoder.Decode("ᒰᓎᓝᒪᓡᓒᓜ"));
                        if(mi != null)
                        {//imi
                            axis = (Axis) mi.Invoke(context.Instance,null);
                        }//imi
                    }//2s
                    if(axis != null)
                    {//ias
                        dtintype = axis.GetAxisIntervalType();
                    }//ias
                }//i4
                // Date parsing is forced only for string input when the interval type names a time
                // unit.
                if(value is string && dtintype != DateTimeIntervalType.Number &&
                    dtintype !=  DateTimeIntervalType.Auto)
                {//sifx
                    bDate = true;
                }//sifx
            }//if ctx != null

            try
            {//trya
                // A numeric parse is always tried first. Its exception is swallowed, so text that
                // is not a number can still be read as a date below.
                val = base.ConvertFrom(context, culture, value);
            }//trya
            catch(Exception)
            {//cat
                val = null;
            }//cat

            if(value is string)
            {//itypex
                // Date text is parsed with the current culture even when the type is Number or
                // Auto, as long as the numeric parse failed.
                if(bDate || val == null)
                {//sifx
                    try
                    {//trya
                        // ToOADate gives a double. Once boxed it is never null, so any successful
                        // parse returns here.
                        val = DateTime.Parse((string)value, CultureInfo.CurrentCulture).ToOADate();
                        if(val != null)
                        {//if v != null
                            return val;
                        }//if v != null
                    }//trya
                    catch(Exception)
                    {//cat
                        val = null;
                    }//cat
                }//sifx
            }//itypex
            // This is reached when the date parse fails or is not tried. The base converter runs
            // again, so unreadable text raises its error here.
            return  base.ConvertFrom(context, culture, value);
        }//ConvertFrom
    }//DateTimeIntervalConverter

    /// <summary>
    /// Type converter for axis values. When the axis shows dates or times the
    /// value is shown and entered as a date.
    /// </summary>
    internal class AxisValueConverter:System.ComponentModel.DoubleConverter
    {//AxisValueConverter
        /// <summary>
        /// Converts the object to a certain representation.
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The Object value.</param>
        /// <param name="destinationType">Destination type.</param>
        /// <returns>Converted string.</returns>
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
        {//ConvertTo
            if(context != null && context.Instance != null && context.Instance is Axis)
            {//if  ctx != null
                Axis axis = (Axis)context.Instance;
                if(destinationType == typeof(string))
                {//if st
                    // In Auto mode the axis value type decides. DateTime, Date and Time values
                    // show as dates with the time part.
                    if(((AxisScale)axis).GetIntervalType() == DateTimeIntervalType.Auto)
                    {//ifa
                        if(axis.GetAxisValueType() == ChartValueTypes.DateTime ||
                                axis.GetAxisValueType() == ChartValueTypes.Time ||
                                axis.GetAxisValueType() == ChartValueTypes.Date)
                        {//if
                            DateTime dt = DateTime.FromOADate((double)value);
                            return dt.ToString(StringDecoder.Decode("ᓐ"), CultureInfo.CurrentCulture);
                        }//if
                    }//ifa
                    else if(((AxisScale)axis).GetIntervalType() != DateTimeIntervalType.Number)
                    {//elseif
                        if(((AxisScale)axis).GetIntervalType() < DateTimeIntervalType.Hours)
                        {//if
                            DateTime dt = DateTime.FromOADate((double)value);
                            return dt.ToShortDateString();
                        }//if
                        else
                        {//else
                            return DateTime.FromOADate((double)value).ToString(StringDecoder.Decode("ᓐ"), CultureInfo.CurrentCulture);
                        }//else
                    }//elseif 
                }//if st
            }//if ctx != null
            // Axes without a date setting and non-string targets use DoubleConverter formatting.
            return  base.ConvertTo(context, culture, value, destinationType);
        }//ConvertTo

        /// <summary>
        /// Converts the object to a certain representation.
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The Object value.</param>
        /// <returns>Converted object.</returns>
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {//ConvertFrom
            object val = null;
            bool bDate = false;

            if(context != null && context.Instance != null && context.Instance is Axis)
            {//c
                Axis axis = (Axis)context.Instance;
                if(value is string)
                {//if1
                    // In Auto mode, string input counts as a date only for DateTime, Date or Time
                    // value types. Any explicit interval type other than Number does too.
                    if(((AxisScale)axis).GetIntervalType() == DateTimeIntervalType.Auto)
                    {//if2
                        if(axis.GetAxisValueType() == ChartValueTypes.DateTime ||
                            axis.GetAxisValueType() == ChartValueTypes.Date ||
                            axis.GetAxisValueType() == ChartValueTypes.Time)
                        {//
                            bDate = true;
                        }//
                    }//if2
                    else if(((AxisScale)axis).GetIntervalType() != DateTimeIntervalType.Number)
                    {//else
                        bDate = true;
                    }//else
                }//if1
            }//c

            try
            {//try
                // The numeric parse comes first and its failure is ignored, so "5" stays 5 even on
                // a date axis unless bDate forces a date parse.
                val = base.ConvertFrom(context, culture, value);
            }//try
            catch(Exception)
            {//cat
                val = null;
            }//cat

            if(value is string)
            {//if tx
                if(bDate || val == null)
                {//if 
                    try
                    {//try
                        // On success this returns the OLE Automation date as a double. A failed
                        // parse falls through to the base converter, which reports the error.
                        val = DateTime.Parse((string)value, CultureInfo.CurrentCulture).ToOADate();
                        if(val != null)
                        {//if
                            return val;
                        }//if
                    }//try
                    catch(Exception)
                    {//cat
                        val = null;
                    }//cat
                }//if
            }//if tx
            return  base.ConvertFrom(context, culture, value);
        }//ConvertFrom
    }//AxisValueConverter
}
