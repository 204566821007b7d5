/*
 * Supplies the common machinery for serializers that walk an object graph by reflection. Concrete
 * subclasses implement Serialize and Deserialize, and this class provides the pieces they share.
 * Include and exclude filter strings are parsed lazily into pairs of class and property rules,
 * cached until a filter changes, and PassesFilters scores those rules to decide whether a property
 * takes part. ResetObjectProperties walks public properties recursively, clearing lists and
 * restoring declared defaults for the properties that pass. ReadValue turns text or binary input
 * back into typed values, chosen by the runtime type of a sample object, using the font, image,
 * color and size helpers and the shared converters.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Reflection;
using System.Collections;
using System.Text;
using System.Globalization;
using System.Drawing.Imaging;
using Dundas.Charting.WebControl.Utilities;
using Unit = System.Web.UI.WebControls.Unit;

namespace ChartCommands
{
    internal abstract class ObjectSerializer
    {
        private bool serializeAsAttribute;
        private bool serializeAsElement;
        protected bool skipEmpty;
        protected bool omitDefaults;
        /// <summary>
        /// Parsed forms of the filter strings, built on first use and stored as consecutive pairs:
        /// a class rule at each even index, followed by its property rule.
        /// </summary>
        private ArrayList includeRules;
        private ArrayList excludeRules;

        /// <summary>
        /// Both formats are left to subclasses; destination and source are typed object, so what
        /// each accepts is decided there.
        /// </summary>
        public abstract void Serialize(object objectToSerialize, object destination);

        public abstract void Deserialize(object objectToDeserialize, object source);

        internal bool OmitDefaults
        {
            get { return this.omitDefaults; }
            set { this.omitDefaults = value; }
        }

        internal bool SkipEmpty
        {
            get { return this.skipEmpty; }
            set { this.skipEmpty = value; }
        }

        public bool SerializeAsAttribute
        {
            get { return this.serializeAsAttribute; }
            set { this.serializeAsAttribute = value; }
        }

        public bool SerializeAsElement
        {
            get { return this.serializeAsElement; }
            set { this.serializeAsElement = value; }
        }

        public bool IsEnabled
        {
            get { return this.isEnabled; }
            set { this.isEnabled = value; }
        }

        public string IncludeFilter
        {
            get { return this.includeFilter; }
            set
            {
                this.includeFilter = value;
                // Dropping the cached rules makes GetIncludeRules parse the new text on the next
                // filter check; without this the old rules would keep applying.
                this.includeRules = null;
            }
        }

        public string ExcludeFilter
        {
            get { return this.excludeFilter; }
            set
            {
                this.excludeFilter = value;
                // Same cache reset as IncludeFilter, so GetExcludeRules parses the new text again.
                this.excludeRules = null;
            }
        }

        /// <summary>
        /// Starts a reset at the root: there is no parent, and the element name is the object's
        /// short type name, e.g. "Legend" for a type whose full name ends in ".Legend".
        /// </summary>
        public virtual void ResetObjectProperties(object objectToReset)
        {
            this.ResetObjectProperties(objectToReset, null, this.GetTypeShortName(objectToReset));
        }

        /// <summary>
        /// Recursively returns an object's properties to their defaults. Lists that pass the
        /// filters are emptied. Readable and writable properties that ShouldSerializeProperty
        /// treats as simple values are set back to their DefaultValueAttribute value or, lacking
        /// one, reset by a method named from a fixed prefix plus the property name. Other
        /// properties are descended into, with the property name as element name.
        /// </summary>
        protected virtual void ResetObjectProperties(object objectToReset, object parent, string elementName)
        {
            if (objectToReset == null)
                return;
            // A list is filtered against its parent when there is one, since its element name
            // comes from the parent's property; a passing list is cleared whole and its items are
            // not visited.
            if (objectToReset is IList && this.PassesFilters(elementName, parent != null ? parent : objectToReset))
            {
                ((IList)objectToReset).Clear();
                return;
            }
            PropertyInfo[] properties = objectToReset.GetType().GetProperties();
            if (properties == null)
                return;
            foreach (PropertyInfo propertyInfo in properties)
            {
                // Properties marked Hidden through SerializationVisibilityAttribute are never
                // reset, whatever the filters say.
                PropertyDescriptor propertyDescriptor = System.ComponentModel.TypeDescriptor.GetProperties(objectToReset)[propertyInfo.Name];
                if (propertyDescriptor != null)
                {
                    SerializationVisibilityAttribute visibilityAttribute = (SerializationVisibilityAttribute)propertyDescriptor.Attributes[typeof(SerializationVisibilityAttribute)];
                    if (visibilityAttribute != null && visibilityAttribute.Visibility == SerializationVisibility.Hidden)
                        continue;
                }
                // The filter result is computed once per property; it decides whether the property
                // is reset here or, for lists, whether its items are visited instead.
                bool flag1 = this.PassesFilters(propertyInfo.Name, objectToReset);
                // At the root, properties declared on the framework base types checked by
                // IsInheritedFrameworkProperty are skipped entirely.
                if (!this.IsInheritedFrameworkProperty(objectToReset, parent, propertyInfo))
                {
                    // Collection properties are recognised by an interface found by a fixed name,
                    // ignoring case; their value is then used as an IList.
                    if (propertyInfo.CanRead && propertyInfo.PropertyType.GetInterface(StringDecoder.Decode("ᒲᒵᓒᓜᓝ"), true) != null)
                    {
                        if (flag1)
                        {
                            bool flag2 = false;
                            // A type-specific reset method, named from a fixed prefix and the
                            // property name, takes precedence over a plain Clear; it is invoked
                            // with no arguments.
                            MethodInfo method = objectToReset.GetType().GetMethod(StringDecoder.Decode("ᒻᓎᓜᓎᓝ") + propertyInfo.Name);
                            if (method != null)
                            {
                                method.Invoke(objectToReset, null);
                                flag2 = true;
                            }
                            if (!flag2)
                            {
                                ((IList)propertyInfo.GetValue(objectToReset, null)).Clear();
                            }
                        }
                        else
                        {
                            // A list that fails the filters is kept, but each item is reset on its
                            // own under its short type name, so filters can still reach properties
                            // of individual items.
                            foreach (object obj in (IList)propertyInfo.GetValue(objectToReset, null))
                                this.ResetObjectProperties(obj, objectToReset, this.GetTypeShortName(obj));
                        }
                    }
                    else if (propertyInfo.CanRead && propertyInfo.CanWrite && !(propertyInfo.Name == StringDecoder.Decode("ᒲᓝᓎᓖ")))
                    {
                        // Simple values are reset in place. Anything else, such as a nested class,
                        // is recursed into, passing this object as parent and the property name as
                        // element name.
                        if (this.ShouldSerializeProperty(propertyInfo, objectToReset))
                        {
                            if (flag1 && propertyDescriptor != null)
                            {
                                object obj = propertyInfo.GetValue(objectToReset, null);
                                DefaultValueAttribute defaultValueAttribute = (DefaultValueAttribute)propertyDescriptor.Attributes[typeof(DefaultValueAttribute)];
                                if (defaultValueAttribute != null)
                                {
                                    // The value is written only when it differs from the default:
                                    // a null current value is replaced only by a non-null default,
                                    // and otherwise Equals decides.
                                    if (obj == null)
                                    {
                                        if (defaultValueAttribute.Value != null)
                                            propertyDescriptor.SetValue(objectToReset, defaultValueAttribute.Value);
                                    }
                                    else if (!obj.Equals(defaultValueAttribute.Value))
                                        propertyDescriptor.SetValue(objectToReset, defaultValueAttribute.Value);
                                }
                                else
                                {
                                    // Without a DefaultValueAttribute the reset falls back to the
                                    // same prefixed method lookup used for lists; if no such
                                    // method exists, the property is left as it is.
                                    MethodInfo method = objectToReset.GetType().GetMethod(StringDecoder.Decode("ᒻᓎᓜᓎᓝ") + propertyInfo.Name);
                                    if (method != null)
                                        method.Invoke(objectToReset, null);
                                }
                            }
                        }
                        else
                            this.ResetObjectProperties(propertyInfo.GetValue(objectToReset, null), objectToReset, propertyInfo.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Extends the converter's invariant text with optional markers for the GDI character set
        /// (only when it is not 1) and for vertical fonts, so ParseFont can restore both; a font
        /// with neither yields exactly the converter's string.
        /// </summary>
        internal static string FontToInvariantString(Font paramFont)
        {
            string s = FontTypeConverter.ConvertToInvariantString(paramFont);
            if (paramFont.GdiCharSet != 1)
                s = s + StringDecoder.Decode("ᒕᒉᒰᓍᓒᒬᓑᓊᓛᒼᓎᓝᒦ") + paramFont.GdiCharSet.ToString(CultureInfo.InvariantCulture);
            if (paramFont.GdiVerticalFont)
                s += StringDecoder.Decode("ᒕᒉᒰᓍᓒᒿᓎᓛᓝᓒᓌᓊᓕᒯᓘᓗᓝ");
            return s;
        }

        /// <summary>
        /// Reverses FontToInvariantString: each marker found is cut off the text before the rest
        /// goes through the font converter, and the values read from the markers are reapplied
        /// afterwards.
        /// </summary>
        internal static Font ParseFont(string paramstring)
        {
            string str = paramstring;
            byte num = 1;
            bool flag = false;
            int index1 = paramstring.IndexOf(StringDecoder.Decode("ᒕᒉᒰᓍᓒᒬᓑᓊᓛᒼᓎᓝᒦ"));
            if (index1 >= 0)
            {
                // The character-set digits start a fixed 13 characters after the marker's start
                // and run to the next separator, or to the end of the text.
                string s = paramstring.Substring(index1 + 13);
                int index2 = s.IndexOf(StringDecoder.Decode("ᒕ"));
                if (index2 >= 0)
                    s = s.Substring(0, index2);
                // The number is parsed as int and then cast to byte for the Font constructor.
                num = (byte)int.Parse(s, CultureInfo.InvariantCulture);
                if (str.Length > index1)
                    str = str.Substring(0, index1);
            }
            int index3 = paramstring.IndexOf(StringDecoder.Decode("ᒕᒉᒰᓍᓒᒿᓎᓛᓝᓒᓌᓊᓕᒯᓘᓗᓝ"));
            if (index3 >= 0)
            {
                flag = true;
                if (str.Length > index3)
                    str = str.Substring(0, index3);
            }
            Font font1 = (Font)FontTypeConverter.ConvertFromInvariantString(str);
            // A second Font is built only when a marker changed the charset or the vertical flag.
            // It keeps the name, point size and style, and the converter's temporary font is
            // disposed because only the new one is returned.
            if (flag || num != 1)
            {
                Font font2 = new Font(font1.Name, font1.SizeInPoints, font1.Style, GraphicsUnit.Point, num, flag);
                font1.Dispose();
                return font2;
            }
            return font1;
        }

        /// <summary>
        /// Adds twice the length to a case-insensitive hash and keeps the low 16 bits, so strings
        /// differing only in letter case give the same short. For example, a hash of 65,540 for a
        /// 3-character string gives 65,546, which becomes 10 as a short.
        /// </summary>
        internal static short ComputeShortHash(string paramString)
        {
            return (short)(CaseInsensitiveHasher.GetHashCode(paramString) + paramString.Length * 2);
        }

        /// <summary>
        /// With the default compactIdLimit of 300 the short is returned as read; only a limit of
        /// 200 or less routes it through MapFromCompactId.
        /// </summary>
        protected short ReadCompactShort(BinaryReader paramReader, bool paramBoolean)
        {
            if (this.compactIdLimit <= 200)
                return this.MapFromCompactId(paramReader.ReadInt16());
            return paramReader.ReadInt16();
        }

        /// <summary>
        /// Translates a compact id to a full id through two parallel tables: the position found in
        /// CompactIds indexes FullIds, so both tables must keep the same length and order. Zero
        /// passes through unchanged, and an id missing from the table throws
        /// InvalidOperationException.
        /// </summary>
        protected short MapFromCompactId(short paramShort)
        {
            if (paramShort == (short)0)
                return (short)0;
            int index = Array.IndexOf(CompactIdTable.CompactIds, paramShort);
            if (index < 0)
                throw new InvalidOperationException(StringDecoder.Decode("ᒾᓗᓔᓗᓘᓠᓗᒉᓙᓛᓘᓙᓎᓛᓝᓢᒉᒲᒭᒉᓍᓎᓝᓎᓌᓝᓎᓍᒗ"));
            return CompactIdTable.FullIds[index];
        }

        /// <summary>
        /// Applies only at the root, where parent is null; for nested objects it returns false.
        /// Walking from the runtime type towards object, it stops at whichever comes first: the
        /// property's declaring type (false) or one of four base types matched by full name (true).
        /// So a property declared on one of those types, or further up, counts as inherited.
        /// </summary>
        protected bool IsInheritedFrameworkProperty(object objectToReset, object parent, PropertyInfo property)
        {
            bool flag = false;
            if (parent == null)
            {
                for (Type type = objectToReset.GetType(); type != null; type = type.BaseType)
                {
                    if (property.DeclaringType == type)
                    {
                        flag = false;
                        break;
                    }
                    if (type.FullName == StringDecoder.Decode("ᒭᓞᓗᓍᓊᓜᒗᒬᓑᓊᓛᓝᓒᓗᓐᒗᓀᓒᓗᒬᓘᓗᓝᓛᓘᓕᒗᒬᓑᓊᓛᓝ") || type.FullName == StringDecoder.Decode("ᒭᓞᓗᓍᓊᓜᒗᒬᓑᓊᓛᓝᓒᓗᓐᒗᓀᓎᓋᒬᓘᓗᓝᓛᓘᓕᒗᒬᓑᓊᓛᓝ") || type.FullName == StringDecoder.Decode("ᒭᓞᓗᓍᓊᓜᒗᒬᓑᓊᓛᓝᓒᓗᓐᒗᓀᓒᓣᓊᓛᓍᒗᓀᓒᓗᒬᓘᓗᓝᓛᓘᓕᒗᒬᓑᓊᓛᓝ") || type.FullName == StringDecoder.Decode("ᒭᓞᓗᓍᓊᓜᒗᒸᓕᓊᓙᒗᓀᓎᓋᒾᒲᒬᓘᓗᓝᓛᓘᓕᓜᒗᒬᓑᓊᓛᓝ"))
                    {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Encodes the image as PNG, then Base64-encodes the bytes through an XmlTextWriter into a
        /// string; ImageFromBase64 reads this form back.
        /// </summary>
        internal static string ImageToBase64(Image image)
        {
            MemoryStream memoryStream = new MemoryStream();
            image.Save(memoryStream, ImageFormat.Png);
            memoryStream.Seek(0L, SeekOrigin.Begin);
            StringBuilder output = new StringBuilder();
            XmlTextWriter xmlTextWriter = new XmlTextWriter(new StringWriter(output));
            byte[] buffer = memoryStream.ToArray();
            xmlTextWriter.WriteBase64(buffer, 0, buffer.Length);
            xmlTextWriter.Close();
            memoryStream.Close();
            return output.ToString();
        }

        /// <summary>
        /// Wraps the text between two fixed strings so that an XmlTextReader can stream it through
        /// ReadBase64 into memory in 1000-byte chunks.
        /// </summary>
        protected static Image ImageFromBase64(string paramString)
        {
            byte[] buffer = new byte[1000];
            MemoryStream memoryStream = new MemoryStream();
            XmlTextReader xmlTextReader = new XmlTextReader(new StringReader(StringDecoder.Decode("ᒥᓋᓊᓜᓎᒟᒝᒧ") + paramString + StringDecoder.Decode("ᒥᒘᓋᓊᓜᓎᒟᒝᒧ")));
            xmlTextReader.Read();
            int count;
            while ((count = xmlTextReader.ReadBase64(buffer, 0, 1000)) > 0)
                memoryStream.Write(buffer, 0, count);
            xmlTextReader.Read();
            memoryStream.Seek(0L, SeekOrigin.Begin);
            // Image.FromStream needs its stream open for the image's lifetime; copying into a new
            // Bitmap lets the memory stream be closed before returning.
            Bitmap bitmap = new Bitmap(Image.FromStream((Stream)memoryStream));
            xmlTextReader.Close();
            memoryStream.Close();
            
			return bitmap;
        }

        /// <summary>
        /// Takes the text after the last dot of the full type name, e.g. "System.Drawing.Font"
        /// gives "Font"; a nested type keeps its "Outer+Inner" form. A null value throws.
        /// </summary>
        internal string GetTypeShortName(object value)
        {
            string str = value.GetType().ToString();
            return str.Substring(str.LastIndexOf('.') + 1);
        }

        /// <summary>
        /// Finds an existing list item to reuse, or creates a new one. With a non-empty stringvalue
        /// it first tries a lookup method taking a string, then a string indexer; a hit is removed
        /// from the list and returned with indexMatch true. Otherwise stringvalue is cleared and a
        /// new instance is built with a parameterless constructor: of the type named by text when
        /// that resolves, else of the indexer's property type. Returns null when the list has no
        /// such indexer property.
        /// </summary>
        protected object GetOrCreateListItem(IList list, string text, ref string stringvalue, ref bool indexMatch)
        {
            Type type = null;
            // text is appended to a fixed prefix and resolved ignoring case; an unknown name
            // yields null rather than throwing.
            if (text.Length > 0)
                type = System.Type.GetType(StringDecoder.Decode("ᒭᓞᓗᓍᓊᓜᒗᒬᓑᓊᓛᓝᓒᓗᓐᒗᓀᓎᓋᒬᓘᓗᓝᓛᓘᓕᒗ") + text, false, true);
            indexMatch = false;
            PropertyInfo property = list.GetType().GetProperty(StringDecoder.Decode("ᒲᓝᓎᓖ"));
            MethodInfo method1 = list.GetType().GetMethod(StringDecoder.Decode("ᒰᓎᓝᒲᓗᓍᓎᓡ"), new System.Type[1]
      {
        typeof (string)
      });
            ConstructorInfo constructorInfo = null;
            if (property != null)
            {
                if (stringvalue != null && stringvalue.Length > 0)
                {
                    bool flag = false;
                    if (method1 != null)
                    {
                        // Any failure from the lookup is swallowed so that the code falls through
                        // to the next strategy.
                        try
                        {
                            int index = -1;
                            object obj = method1.Invoke(list, new object[1]
              {
                (object) stringvalue
              });
                            // Only an int result counts as an answer; once one is returned, even
                            // -1, the string indexer below is not tried.
                            if (obj is int)
                            {
                                index = (int)obj;
                                flag = true;
                            }
                            if (index != -1)
                            {
                                object objectToRemove = list[index];
                                if (objectToRemove != null)
                                {
                                    list.Remove(objectToRemove);
                                    indexMatch = true;
                                    return objectToRemove;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    if (!flag)
                    {
                        try
                        {
                            // The indexer is used only when its first parameter is a string; an
                            // indexer without parameters throws here and is skipped by the catch.
                            if (property.GetIndexParameters()[0].ParameterType == typeof(string))
                            {
                                object objectToRemove = property.GetValue(list, new object[1]
                {
                  (object) stringvalue
                });
                                if (objectToRemove != null)
                                {
                                    list.Remove(objectToRemove);
                                    indexMatch = true;
                                    return objectToRemove;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // Clearing stringvalue tells the caller that no existing item matched the
                    // given key.
                    stringvalue = null;
                }
                if (type != null)
                    constructorInfo = type.GetConstructor(Type.EmptyTypes);
                else
                    constructorInfo = property.PropertyType.GetConstructor(Type.EmptyTypes);
                // Creation needs a public parameterless constructor; without one,
                // InvalidOperationException is thrown naming the property type.
                if (constructorInfo == null)
                    throw new InvalidOperationException(StringDecoder.Decode("ᒬᓊᓗᒐᓝᒉᓍᓎᓜᓎᓛᓒᓊᓕᓒᓣᓎᒉᓙᓛᓘᓙᓎᓛᓝᓢᒗᒉᒬᓊᓗᒐᓝᒉᓏᓒᓗᓍᒉᓍᓎᓏᓊᓞᓕᓝᒉᓙᓞᓋᓕᓒᓌᒉᓌᓘᓗᓜᓝᓛᓞᓌᓝᓘᓛᒉᓏᓘᓛᒉᓝᓢᓙᓎᒉᒋ") + property.PropertyType + StringDecoder.Decode("ᒋᒗ"));
                return constructorInfo.Invoke(null);
            }
            return null;
        }

        /// <summary>
        /// Decides whether a property is written as a simple value. Explicit Attribute visibility
        /// gives true and Element gives false. Otherwise value types, string, Font, Color and Image
        /// count as simple, and every other class is treated as a nested element.
        /// </summary>
        protected bool ShouldSerializeProperty(PropertyInfo propertyInfo, object parentObject)
        {
            if (parentObject != null)
            {
                PropertyDescriptor propertyDescriptor = System.ComponentModel.TypeDescriptor.GetProperties(parentObject)[propertyInfo.Name];
                if (propertyDescriptor != null)
                {
                    SerializationVisibilityAttribute visibilityAttribute = (SerializationVisibilityAttribute)propertyDescriptor.Attributes[typeof(SerializationVisibilityAttribute)];
                    if (visibilityAttribute != null)
                    {
                        if (visibilityAttribute.Visibility == SerializationVisibility.Attribute)
                            return true;
                        if (visibilityAttribute.Visibility == SerializationVisibility.Element)
                            return false;
                    }
                }
            }
            if (!propertyInfo.PropertyType.IsClass)
                return true;
            if (propertyInfo.PropertyType == typeof(string) || propertyInfo.PropertyType == typeof(Font) || (propertyInfo.PropertyType == typeof(Color) || propertyInfo.PropertyType == typeof(Image)))
                return true;
            return false;
        }

        /// <summary>
        /// Narrower than ShouldSerializeProperty: true only when SerializationVisibility.Attribute
        /// is set explicitly, never because of the property's type.
        /// </summary>
        protected bool IsAttributeOnlyProperty(PropertyInfo propertyInfo, object parentObject)
        {
            if (parentObject != null)
            {
                PropertyDescriptor propertyDescriptor = System.ComponentModel.TypeDescriptor.GetProperties(parentObject)[propertyInfo.Name];
                if (propertyDescriptor != null)
                {
                    SerializationVisibilityAttribute visibilityAttribute = (SerializationVisibilityAttribute)propertyDescriptor.Attributes[typeof(SerializationVisibilityAttribute)];
                    if (visibilityAttribute != null && visibilityAttribute.Visibility == SerializationVisibility.Attribute)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// With both filters empty, everything passes. Otherwise the include rules must match, and
        /// an exclude match removes the item only when its score is strictly higher. For example,
        /// include "Series.Back*" scores 3+2 = 5 for BackColor on a Series. An exclude of
        /// "Series.BackColor" scores 3+3 = 6 and excludes it, while "Ser*.BackColor" scores 2+3 = 5
        /// and the include wins the tie.
        /// </summary>
        internal bool PassesFilters(string elementName, object valueObject)
        {
            bool flag = true;
            if (this.includeFilter.Length > 0 || this.excludeFilter.Length > 0)
            {
                int bestMatchOnObject = 0;
                int bestMatchOnName = 0;
                string serializedObjectName = this.GetTypeShortName(valueObject);
                flag = this.MatchesAnyRule(this.GetIncludeRules(), serializedObjectName, elementName, out bestMatchOnObject, out bestMatchOnName);
                if (flag)
                {
                    int bestMatchOnObject2 = 0;
                    int bestMatchOnName2 = 0;
                    if (this.MatchesAnyRule(this.GetExcludeRules(), serializedObjectName, elementName, out bestMatchOnObject2, out bestMatchOnName2))
                    {
                        if (bestMatchOnObject2 + bestMatchOnName2 > bestMatchOnObject + bestMatchOnName)
                            flag = false;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Rules are read in pairs, class rule then property rule, and the first pair where both
        /// match wins; its scores are returned, not the best scores across all pairs.
        /// </summary>
        private bool MatchesAnyRule(ArrayList list, string serializedObjectName, string elementName, out int bestMatchOnObject, out int bestMatchOnName)
        {
            bestMatchOnObject = 0;
            bestMatchOnName = 0;
            if (list != null)
            {
                for (int index = 0; index < list.Count; index += 2)
                {
                    bestMatchOnObject = 0;
                    bestMatchOnName = 0;
                    if (this.MatchesRule((ObjectSerializer.FilterRule)list[index], serializedObjectName, out bestMatchOnObject) && this.MatchesRule((ObjectSerializer.FilterRule)list[index + 1], elementName, out bestMatchOnName))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scores a match: 1 for a match-all rule, 2 for prefix or suffix, 3 for exact; comparisons
        /// are case-sensitive. Prefix and suffix are tested before equality, so "Back*" against
        /// "Back" scores 2, not 3.
        /// </summary>
        private bool MatchesRule(ObjectSerializer.FilterRule exp, string text, out int match)
        {
            match = 0;
            if (exp.matchesAll)
            {
                match = 1;
                return true;
            }
            if (exp.matchesPrefix && exp.Pattern.Length <= text.Length && text.Substring(0, exp.Pattern.Length) == exp.Pattern)
            {
                match = 2;
                return true;
            }
            if (exp.matchesSuffix && exp.Pattern.Length <= text.Length && text.Substring(text.Length - exp.Pattern.Length, exp.Pattern.Length) == exp.Pattern)
            {
                match = 2;
                return true;
            }
            if (exp.Pattern == text)
            {
                match = 3;
                return true;
            }
            return false;
        }

        private ArrayList GetIncludeRules()
        {
            if (this.includeRules == null)
            {
                this.includeRules = new ArrayList();
                // When no include filter is set, a fixed default pattern is parsed instead, so an
                // exclude-only filter still has include scores to compare against.
                this.ParseFilterRules(this.includeRules, this.IncludeFilter.Length > 0 ? this.IncludeFilter : StringDecoder.Decode("ᒓᒗᒓ"));
            }
            return this.includeRules;
        }

        private ArrayList GetExcludeRules()
        {
            if (this.excludeRules == null)
            {
                this.excludeRules = new ArrayList();
                // An empty exclude filter leaves the list empty, so nothing is excluded.
                this.ParseFilterRules(this.excludeRules, this.ExcludeFilter);
            }
            return this.excludeRules;
        }

        /// <summary>
        /// Splits on commas. Each entry must be class and property split at its first dot, with
        /// both parts non-empty after trimming and no further dot in the property part; otherwise
        /// ArgumentException is thrown, and a trailing comma leaves an empty entry that throws.
        /// Each entry adds two rules: " Series . Back* " gives the class rule "Series" and the
        /// prefix property rule "Back".
        /// </summary>
        private void ParseFilterRules(ArrayList list, string text)
        {
            if (text.Length == 0)
                return;
            foreach (string str in text.Split(','))
            {
                ObjectSerializer.FilterRule exp1 = new ObjectSerializer.FilterRule();
                ObjectSerializer.FilterRule exp2 = new ObjectSerializer.FilterRule();
                int num = str.IndexOf('.');
                if (num == -1)
                    throw new ArgumentException(StringDecoder.Decode("ᒲᓗᓟᓊᓕᓒᓍᒉᓏᓘᓛᓖᓊᓝᒉᓘᓏᒉᓝᓑᓎᒉᓜᓎᓛᓒᓊᓕᓒᓣᓊᓋᓕᓎᒉᓌᓘᓗᓝᓎᓗᓝᒉᓜᓝᓛᓒᓗᓐᒗ"));
                exp1.Pattern = str.Substring(0, num).Trim();
                exp2.Pattern = str.Substring(num + 1).Trim();
                if (exp1.Pattern.Length == 0)
                    throw new ArgumentException(StringDecoder.Decode("ᒲᓗᓟᓊᓕᓒᓍᒉᓏᓘᓛᓖᓊᓝᒉᓘᓏᒉᓝᓑᓎᒉᓜᓎᓛᓒᓊᓕᓒᓣᓊᓋᓕᓎᒉᓌᓘᓗᓝᓎᓗᓝᒉᓜᓝᓛᓒᓗᓐᒗᒉᒬᓕᓊᓜᓜᒉᓗᓊᓖᓎᒉᓗᓘᓝᒉᓜᓎᓝᒗ"));
                if (exp2.Pattern.Length == 0)
                    throw new ArgumentException(StringDecoder.Decode("ᒲᓗᓟᓊᓕᓒᓍᒉᓏᓘᓛᓖᓊᓝᒉᓘᓏᒉᓝᓑᓎᒉᓜᓎᓛᓒᓊᓕᓒᓣᓊᓋᓕᓎᒉᓌᓘᓗᓝᓎᓗᓝᒉᓜᓝᓛᓒᓗᓐᒗᒉᒹᓛᓘᓙᓎᓛᓝᓢᒉᓗᓊᓖᓎᒉᓗᓘᓝᒉᓜᓎᓝᒗ"));
                if (exp2.Pattern.IndexOf('.') != -1)
                    throw new ArgumentException(StringDecoder.Decode("ᒲᓗᓟᓊᓕᓒᓍᒉᓏᓘᓛᓖᓊᓝᒉᓘᓏᒉᓝᓑᓎᒉᓜᓎᓛᓒᓊᓕᓒᓣᓊᓋᓕᓎᒉᓌᓘᓗᓝᓎᓗᓝᒉᓜᓝᓛᓒᓗᓐᒗ"));
                this.PrepareRule(exp1);
                this.PrepareRule(exp2);
                list.Add(exp1);
                list.Add(exp2);
            }
        }

        /// <summary>
        /// A pattern equal to a fixed marker matches everything; a trailing '*' makes a prefix rule
        /// and a leading '*' a suffix rule, with the stars trimmed. The trailing check runs first,
        /// so "*Name*" becomes a prefix rule for the literal text "*Name".
        /// </summary>
        private void PrepareRule(ObjectSerializer.FilterRule exp)
        {
            if (exp.Pattern == StringDecoder.Decode("ᒓ"))
            {
                exp.matchesAll = true;
            }
            else
            {
                if (exp.Pattern[exp.Pattern.Length - 1] == '*')
                {
                    exp.matchesPrefix = true;
                    ObjectSerializer.FilterRule rule = exp;
                    string str = exp.Pattern;
                    char[] chArray = new char[1] { '*' };
                    string trimEnd = str.TrimEnd(chArray);
                    rule.Pattern = trimEnd;
                    return;
                }
                if (exp.Pattern[0] == '*')
                {
                    exp.matchesSuffix = true;
                    ObjectSerializer.FilterRule rule = exp;
                    string str = exp.Pattern;
                    char[] chArray = new char[1] { '*' };
                    string trimStart = str.TrimStart(chArray);
                    rule.Pattern = trimStart;
                }
            }
        }

        /// <summary>
        /// The runtime type of objectType, a sample value, selects the parser; its value is not
        /// used, except that enums are parsed into its type. With no reader, stringValue is parsed
        /// in invariant culture; with a reader, the binary layout below is read. An unsupported
        /// type throws InvalidOperationException.
        /// </summary>
        internal static object ReadValue(object objectType, string stringValue, BinaryReader breader)
        {
            if (breader == null)
            {
                if (objectType is string)
                    return stringValue;
                // An empty string reads as byte 0 instead of failing.
                if (objectType is byte)
                    return stringValue.Length <= 0 ? (byte)0 : byte.Parse(stringValue, CultureInfo.InvariantCulture);
                if (objectType is bool)
                    return bool.Parse(stringValue);
                if (objectType is long)
                    return long.Parse(stringValue, CultureInfo.InvariantCulture);
                if (objectType is int)
                    return int.Parse(stringValue, CultureInfo.InvariantCulture);
                if (objectType is float)
                    return float.Parse(stringValue, CultureInfo.InvariantCulture);
                if (objectType is double)
                {
                    // A fixed word, compared ignoring case, maps to NaN before normal parsing.
                    if (string.Compare(stringValue, StringDecoder.Decode("ᒪᓞᓝᓘ"), true) == 0)
                        return double.NaN;
                    return double.Parse(stringValue, CultureInfo.InvariantCulture);
                }
                if (objectType is Font)
                    return ObjectSerializer.ParseFont(stringValue);
                if (objectType is Color)
                {
                    // A fixed word, compared case-sensitively, gives Color.Empty; any other text
                    // goes through the shared color converter.
                    if (string.Compare(stringValue, StringDecoder.Decode("ᒮᓖᓙᓝᓢ"), false) == 0)
                        return Color.Empty;
                    return ObjectSerializer.ColorTypeConverter.ConvertFromString(null, CultureInfo.InvariantCulture, stringValue);
                }
                // Enum.Parse here is case-sensitive and accepts names or numeric text.
                if (objectType is Enum)
                    return Enum.Parse(objectType.GetType(), stringValue);
                if (objectType is Image)
                    return ObjectSerializer.ImageFromBase64(stringValue);
                // Arrays are comma-separated lists; an empty string splits into one empty item,
                // which then fails to parse.
                if (objectType is double[])
                {
                    string[] strArray = stringValue.Split(',');
                    double[] numArray = new double[strArray.Length];
                    for (int index = 0; index < strArray.Length; ++index)
                        numArray[index] = double.Parse(strArray[index], CultureInfo.InvariantCulture);
                    return numArray;
                }
                if (objectType is Color[])
                {
                    string[] strArray = stringValue.Split(',');
                    Color[] colorArray = new Color[strArray.Length];
                    for (int index = 0; index < strArray.Length; ++index)
                        colorArray[index] = (Color)ObjectSerializer.ColorTypeConverter.ConvertFromString(null, CultureInfo.InvariantCulture, strArray[index]);
                    return colorArray;
                }
                if (objectType is Size)
                    return ObjectSerializer.SizeTypeConverter.ConvertFromString(null, CultureInfo.InvariantCulture, stringValue);
                // In text form a Unit is read from an integer, which the Unit(int) constructor
                // treats as pixels.
                if (objectType is Unit)
                    return new Unit(int.Parse(stringValue, CultureInfo.InvariantCulture));
                throw new InvalidOperationException(StringDecoder.Decode("ᒼᓎᓛᓒᓊᓕᓒᓣᓎᓛᒉᓍᓘᒉᓗᓘᓝᒉᓜᓞᓙᓙᓘᓛᓝᒉᓘᓋᓓᓎᓌᓝᓜᒉᓘᓏᒉᓝᓢᓙᓎᒉᒋ") + objectType.GetType().ToString() + StringDecoder.Decode("ᒋ"));
            }
            // Binary reads must follow the writer's order exactly; each branch consumes only the
            // bytes of its own type.
            if (objectType is bool)
                return breader.ReadBoolean();
            if (objectType is double)
                return breader.ReadDouble();
            if (objectType is string)
                return breader.ReadString();
            if (objectType is int)
                return breader.ReadInt32();
            if (objectType is long)
                return breader.ReadInt64();
            if (objectType is float)
                return breader.ReadSingle();
            if (objectType is Enum)
                return Enum.Parse(objectType.GetType(), breader.ReadString());
            if (objectType is byte)
                return breader.ReadByte();
            if (objectType is Unit)
                return new Unit(breader.ReadDouble());
            if (objectType is Font)
                return ObjectSerializer.ParseFont(breader.ReadString());
            // Colors are stored as a 32-bit ARGB value, and dates as ticks.
            if (objectType is Color)
                return Color.FromArgb(breader.ReadInt32());
            if (objectType is DateTime)
                return new DateTime(breader.ReadInt64());
            // C# evaluates arguments left to right, so width is read before height.
            if (objectType is Size)
                return new Size(breader.ReadInt32(), breader.ReadInt32());
            if (objectType is double[])
            {
                // Array lengths are an Int32 prefix, checked by ReadElementCount before
                // allocating.
                double[] numArray = new double[ObjectSerializer.ReadElementCount(breader, sizeof(double))];
                for (int index = 0; index < numArray.Length; ++index)
                    numArray[index] = breader.ReadDouble();
                return numArray;
            }
            if (objectType is Color[])
            {
                Color[] colorArray = new Color[ObjectSerializer.ReadElementCount(breader, sizeof(int))];
                for (int index = 0; index < colorArray.Length; ++index)
                    colorArray[index] = Color.FromArgb(breader.ReadInt32());
                return colorArray;
            }
            if (objectType is Image)
            {
                // An image is a length prefix followed by raw bytes; a short read throws
                // EndOfStreamException, and the bytes are copied into a new Bitmap as in
                // ImageFromBase64.
                int num = ObjectSerializer.ReadElementCount(breader, 1);
                byte[] imageBytes = breader.ReadBytes(num);
                if (imageBytes.Length != num)
                    throw new EndOfStreamException();
                MemoryStream memoryStream = new MemoryStream(num + 10);
                memoryStream.Write(imageBytes, 0, num);
                memoryStream.Seek(0L, SeekOrigin.Begin);
                return new Bitmap(Image.FromStream((Stream)memoryStream));
            }
            throw new InvalidOperationException(StringDecoder.Decode("ᒼᓎᓛᓒᓊᓕᓒᓣᓎᓛᒉᓍᓘᒉᓗᓘᓝᒉᓜᓞᓙᓙᓘᓛᓝᒉᓘᓋᓓᓎᓌᓝᓜᒉᓘᓏᒉᓝᓢᓙᓎᒉᒋ") + objectType.GetType().ToString() + StringDecoder.Decode("ᒋ"));
        }

        /// <summary>
        /// Checks a length prefix before anything is allocated. A negative count throws
        /// InvalidDataException, and on a seekable stream a count whose bytes exceed what remains
        /// throws EndOfStreamException. The product is computed as long, so 300,000,000 doubles
        /// needing 2,400,000,000 bytes does not overflow int. Non-seekable streams get only the
        /// sign check.
        /// </summary>
        private static int ReadElementCount(BinaryReader reader, int elementSize)
        {
            int count = reader.ReadInt32();
            if (count < 0)
                throw new InvalidDataException();
            Stream stream = reader.BaseStream;
            if (stream.CanSeek && (long)count * elementSize > stream.Length - stream.Position)
                throw new EndOfStreamException();
            return count;
        }

        /// <summary>
        /// Filters start empty, so PassesFilters lets everything through until one is set.
        /// </summary>
        private bool isEnabled = true;
        private string includeFilter = StringDecoder.Decode("");
        private string excludeFilter = StringDecoder.Decode("");
        /// <summary>
        /// This is above 200, so ReadCompactShort returns raw shorts unless a subclass lowers the
        /// limit.
        /// </summary>
        protected int compactIdLimit = 300;

        protected ObjectSerializer()
        {
        }

        /// <summary>
        /// Static converters shared by all instances and by the static helpers such as ParseFont
        /// and ReadValue.
        /// </summary>
        internal static FontConverter FontTypeConverter = new FontConverter();
        internal static ColorConverter ColorTypeConverter = new ColorConverter();
        internal static SizeConverter SizeTypeConverter = new SizeConverter();
        internal static ArrayConverter ArrayTypeConverter = new ArrayConverter();
        /// <summary>
        /// One half of a filter entry; PrepareRule sets at most one of the flags, and with none set
        /// the pattern must equal the text exactly.
        /// </summary>
        private class FilterRule
        {
            public string Pattern = StringDecoder.Decode("");
            public bool matchesAll;
            public bool matchesSuffix;
            public bool matchesPrefix;
        }

        /// <summary>
        /// Used by ComputeShortHash so that hashes ignore letter case.
        /// </summary>
        protected static CaseInsensitiveHashCodeProvider CaseInsensitiveHasher = System.Collections.CaseInsensitiveHashCodeProvider.Default;
    }
}
