/*
 * Round-trips a value through an XML string with XmlSerializer for the static type T. Serializing
 * writes into a StringWriter, and deserializing returns default(T), which is null for reference
 * types, when given null or an empty string instead of parsing.
 */
using System.IO;
using System.Xml.Serialization;

namespace WelbeVel.Serialize
{
    public static class SerializeToString
    {
        public static string XmlSerializeToString<T>(T value)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static T XmlDeserializeFromString<T>(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return default(T);

            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
