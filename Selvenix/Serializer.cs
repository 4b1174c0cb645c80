/*
 * Reads and writes objects as XML files through XmlSerializer. Writing overwrites the target and
 * lets I/O errors propagate. Reading reports any failure to trace output and returns null, which
 * the callers turn into default values.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Diagnostics;

namespace welrelia.Selvenix
{
    public class Serializer
    {
        public static void Serialize(object obj, Type type, string filePath)
        {
            if (filePath == "" || filePath == null) throw new ApplicationException("File path not set.");
            XmlSerializer serializer = new XmlSerializer(type);

            // FileMode.Create truncates an existing file, so a shorter document leaves no old
            // tail; the UTF8Encoding used writes no byte order mark.
            using (FileStream fs = new FileStream(filePath, FileMode.Create))
            using (TextWriter wstream = new StreamWriter(fs, new UTF8Encoding()))
            {
                serializer.Serialize(wstream, obj);
            }

        }

        public static object Deserialize(Type type, string filePath)
        {
            // An empty or null path throws before the try, so that case is not turned into null.
            if (filePath == "" || filePath == null) throw new ApplicationException("File path not set.");
            object ret = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(type);

                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    // A document with a DOCTYPE fails to read and yields null, and no external
                    // resource is fetched while reading.
                    readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                    readerSettings.XmlResolver = null;
                    using (XmlReader reader = XmlReader.Create(fs, readerSettings))
                    {
                        ret = serializer.Deserialize(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                ret = null;
            }
            return ret;
        }
    }
}
