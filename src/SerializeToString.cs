using System;
using System.IO;
using System.Xml.Serialization;

namespace ZenmerexGames.Serialize
{
    /// <summary>
    /// Turns saved data into XML text for PlayerPrefs and back.
    /// </summary>
    public static class SerializeToString
    {
        /// <summary>
        /// Nothing to save gives an empty text.
        /// </summary>
        public static string XmlSerializeToString(this object objectInstance)
        {
            if (objectInstance == null)
            {
                return string.Empty;
            }
            XmlSerializer serializer = new XmlSerializer(objectInstance.GetType());
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, objectInstance);
                return writer.ToString();
            }
        }

        /// <summary>
        /// An empty or unreadable text gives null, so the caller can rebuild its defaults.
        /// </summary>
        public static T XmlDeserializeFromString<T>(this string objectData) where T : class
        {
            if (string.IsNullOrEmpty(objectData))
            {
                return null;
            }
            try
            {
                using (StringReader reader = new StringReader(objectData))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }
}
