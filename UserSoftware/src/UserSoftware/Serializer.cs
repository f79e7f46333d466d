/*
 * Extension methods that turn a class instance into an XML string and back with XmlSerializer,
 * passing through UTF-8 bytes in a MemoryStream. Settings uses them to store whole objects as one
 * string value. The catch blocks only rethrow, so any failure from XmlSerializer reaches the
 * caller unchanged.
 */
using System.Linq;
using System.Text;

using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace UserSoftware
{
    /// <summary>
    /// serialization methods
    /// </summary>
    static class Serializer
    {

        /// <summary>
        /// deserialize the XML.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static T DeserializeFromXml<T>(this string xml) where T : class
        {
            T result = null;
            try
            { 
                StreamReader sr = null;
                XmlSerializer ser = new XmlSerializer(typeof(T));

                // XmlSerializer needs a reader, so the string is encoded to UTF-8 bytes in a
                // MemoryStream and read back through a StreamReader.
                sr = new StreamReader(new MemoryStream(UTF8Encoding.UTF8.GetBytes(xml)));
                result = (T)ser.Deserialize(sr);
            }
            catch(SerializationException)
            {
                throw;
            }
            return result;
        }
        

        /// <summary>
        /// serialize the Xml.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string SerializeToXml<T>(this T obj) where T : class
        {
            string result = string.Empty;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                try
                {
                    XmlSerializer xs = new XmlSerializer(typeof(T));
                    xs.Serialize(memoryStream, obj);

                    // ToArray copies the whole buffer whatever the position, so data always holds
                    // every byte Serialize wrote.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    byte[] data = memoryStream.ToArray();

                    // The bytes are decoded as UTF-8 to give the returned XML text, which
                    // DeserializeFromXml turns back into bytes the same way.
                    result = UTF8Encoding.UTF8.GetString(data, 0, data.Length);
                }
                catch (SerializationException)
                {
                    throw;
                }
            }

            return result;
        }
    }
}
