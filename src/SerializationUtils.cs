/*
 * Converts objects to and from XML strings with XmlSerializer. In both directions any exception is
 * logged and a default value is returned instead of being thrown, so callers must handle null or
 * default results.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Pelberia.Mobile
{
    public static class SerializationUtils
    {
        /// <summary>
        /// A null or empty string gives new T() or default(T), depending on the flag. Any parse
        /// failure gives default(T) whatever the flag says.
        /// </summary>
        public static T LoadObjectFromString<T>(string str, bool createAnInstanceIfNotExists) where T : new()
        {
            T obj;

            try
            {
                if (string.IsNullOrEmpty(str))
                {
                    if (createAnInstanceIfNotExists)
                        return new T();
                    else
                        return default(T);
                }

                XmlSerializer serializer = new XmlSerializer(typeof(T));

                // The string is read back as UTF-8 bytes; DTD processing is prohibited and no
                // resolver is set, so input containing a DTD throws and ends in the catch.
                using (MemoryStream m = new MemoryStream(Encoding.UTF8.GetBytes(str)))
                using (XmlReader reader = XmlReader.Create(m, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                    obj = (T)serializer.Deserialize(reader);

                return obj;
            }
            catch (Exception ex)
            {
                Plugin.SimpleLogger.CrossSimpleLogger.Current.Error("LoadObjectFromString", ex);
                return default(T);
            }
        }

		public static string SaveObjectToString(object value)
        {
            try
            {
                // The throw happens inside the try, so a null value is logged and null is returned
                // rather than the exception reaching the caller.
                if (value == null)
                    throw new ArgumentNullException(nameof(value));

                using (MemoryStream m = new MemoryStream())
                {
                    // Uses the runtime type of value, so a derived instance is written with its
                    // own members.
                    XmlSerializer xml = new XmlSerializer(value.GetType());
                    XmlSerializerNamespaces Namespaces = new XmlSerializerNamespaces();
                    // Mapping the empty prefix to the empty namespace stops XmlSerializer from
                    // writing its default xsi and xsd namespace declarations on the root element.
                    Namespaces.Add(string.Empty, string.Empty);
                    xml.Serialize(m, value, Namespaces);
                    var result = m.ToArray();
                    return UTF8Encoding.UTF8.GetString(result, 0, result.Length);
                }
            }
            catch (Exception ex)
            {
                Plugin.SimpleLogger.CrossSimpleLogger.Current.Error("SaveObjectToString", ex);
                return null;
            }
        }
    }
}
