/*
 * Keeps one object of type T stored as XML text under a key in SecurePlayerPrefs. The constructor
 * loads it once, or creates a fresh T when the key is absent, and Get returns that loaded object.
 * Save serializes the given object to UTF-8 XML, writes it and saves the prefs. It does not
 * replace the cached object that Get returns.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SecPlayerPrefs
{
    public class SecureDataManager<T> where T : new()
    {
        T stats;
        string key;

        public SecureDataManager(string filename)
        {
            key = filename;
            stats = Load();
        }

        public T Get()
        {
            return stats;
        }

        private T Load()
        {
            if (!SecurePlayerPrefs.HasKey(key))
            {
                return new T();
            }
            string data = SecurePlayerPrefs.GetString(key, string.Empty);
            // Reading ignores DTDs and resolves no external resources. Stored text that is not
            // valid XML for T makes the XmlSerializer throw.
            return DeserializeObject(data);
        }

        public void Save(T stats)
        {
            string data = SerializeObject(stats);
            SecurePlayerPrefs.SetString(key, data);
            SecurePlayerPrefs.Save();
        }

        string SerializeObject(T pObject)
        {
            MemoryStream memoryStream = new MemoryStream();

            XmlSerializer xs = new XmlSerializer(typeof(T));
            XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
            xs.Serialize(xmlTextWriter, pObject);
            memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
            return UTF8ByteArrayToString(memoryStream.ToArray());
        }

        T DeserializeObject(string pXmlizedString)
        {
            XmlSerializer xs = new XmlSerializer(typeof(T));
            MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;

            using (XmlReader xmlReader = XmlReader.Create(memoryStream, settings))
            {
                return (T)xs.Deserialize(xmlReader);
            }
        }

        /// <summary>
        /// Both helpers use UTF-8, matching the encoding given to the writer, so text round-trips
        /// between Save and Load.
        /// </summary>
        static string UTF8ByteArrayToString(byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetString(characters);
        }

        static byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(pXmlString);
        }
    }
}
