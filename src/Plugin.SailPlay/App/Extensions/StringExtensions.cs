/*
 * String helpers that deserialize JSON with Newtonsoft.Json and XML with XmlSerializer.
 */
namespace Plugin.SailPlay.App.Extensions
{
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;

    using Newtonsoft.Json;

    public static class StringExtensions
    {
        public static T FromJson<T>(this string source) where T : class
        {
            return JsonConvert.DeserializeObject<T>(source);
        }

        public static T FromXml<T>(this string value)
        {
            using (TextReader reader = new StringReader(value))
            {
                var xmlSerializer = new XmlSerializer(typeof(T));
                // A null resolver stops the reader from fetching external resources, such as DTDs,
                // that the document references.
                var xmlReaderSettings = new XmlReaderSettings { XmlResolver = null };

                var xmlReader = XmlReader.Create(reader, xmlReaderSettings);
                return (T)xmlSerializer.Deserialize(xmlReader);
            }
        }
    }
}
