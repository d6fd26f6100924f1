/*
 * Static helpers that append log entries as plain text, XML or HTML, and that write and read
 * settings either in INI files through the Windows profile functions or in an XML file. The XML
 * paths share LoadXml, which opens or starts a document, and FindXmlNode, which finds or adds
 * children by their name attribute. Each XML write loads the whole file, changes it and saves it
 * back.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Web;
using System.Xml;

namespace CommonLibrary
{
    public abstract class CommonApi
    {
        public enum LogType
        {
            TXT,
            XML,
            HTML,
        }
        public enum ConfigType
        {
            INI,
            XML,
        }
        /// <summary>
        /// The integer value of this enum is the default that ReadInt returns: defstr is 0 and
        /// defint is 1.
        /// </summary>
        public enum Readdef
        {
            defstr,
            defint,
        }

        /// <summary>
        /// These are Win32 profile functions from kernel32, so the INI paths run only on Windows.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileInt")]
        static extern int GetPrivateProfileInt(string section, string key, int val, string filePath);
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        static extern int GetPrivateProfileString(string section, string key, string val, StringBuilder returnedString, int nSize, string fileName);
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        static extern bool WritePrivateProfileString(string section, string key, string val, string fileName);

        public static void WriteLog(string logName, string logContent)
        {
            WriteTxtLog(logName, logContent);
        }

        public static void WriteTxtLog(string logName, string logContent)
        {
            // Each call appends one line of the form "yyyy-MM-dd HH:mm:ss message" in local time
            // and creates the file if it is absent.
            File.AppendAllText(logName, LogTime() + " " + logContent + Environment.NewLine);
        }

        public static void WriteXmlLog(string logName, string logContent)
        {
            XmlDocument doc = LoadXml(logName, "Logs");
            XmlElement log = doc.CreateElement("Log");
            log.SetAttribute("time", LogTime());
            // Setting InnerText makes characters such as < and & come out escaped when the
            // document is saved.
            log.InnerText = logContent;
            doc.DocumentElement.AppendChild(log);
            doc.Save(logName);
        }

        public static void WriteHtmlLog(string logName, string logContent)
        {
            // HtmlEncode turns markup into entities, so "<b>" is written as "&lt;b&gt;". Each
            // entry ends with <br/>, and no surrounding page markup is ever written.
            File.AppendAllText(logName, LogTime() + " " + HttpUtility.HtmlEncode(logContent) + "<br/>" + Environment.NewLine);
        }

        private static string LogTime()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static void CreateIniConfig(string section, string key, string strVal, string fileName)
        {
            WritePrivateProfileString(section, key, strVal, fileName);
        }
        public static void CreateXmlConfig(string section, string key, string strVal, string fileName)
        {
            // Produces <Config><Section name="s"><Key name="k" value="v"/></Section></Config>. An
            // existing Key's value is overwritten. The root always exists here, so sectionNode is
            // never null.
            XmlDocument doc = LoadXml(fileName, "Config");
            XmlElement sectionNode = FindXmlNode(doc.DocumentElement, "Section", section, true);
            FindXmlNode(sectionNode, "Key", key, true).SetAttribute("value", strVal);
            doc.Save(fileName);
        }

        /// <summary>
        /// Loads an XML file, or starts one with a declaration and an empty root when it is missing.
        /// </summary>
        private static XmlDocument LoadXml(string fileName, string rootName)
        {
            XmlDocument doc = new XmlDocument();
            if (File.Exists(fileName))
            {
                // When the file exists, its root is used whatever its name.
                doc.Load(fileName);
            }
            else
            {
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
                doc.AppendChild(doc.CreateElement(rootName));
            }
            return doc;
        }

        /// <summary>
        /// Finds the child element of parent with that tag whose name attribute is name; adds it when create is set.
        /// </summary>
        private static XmlElement FindXmlNode(XmlElement parent, string tag, string name, bool create)
        {
            // A null parent returns null, which lets ReadXmlConfig chain two lookups without
            // checking the section in between.
            if (parent == null)
            {
                return null;
            }
            foreach (XmlNode node in parent.ChildNodes)
            {
                // The first child with a matching tag and name wins, so any later duplicates are
                // never reached.
                if (node.Name == tag && ((XmlElement)node).GetAttribute("name") == name)
                {
                    return (XmlElement)node;
                }
            }
            if (!create)
            {
                return null;
            }
            XmlElement newNode = parent.OwnerDocument.CreateElement(tag);
            newNode.SetAttribute("name", name);
            return (XmlElement)parent.AppendChild(newNode);
        }

        public static int ReadInt(string section, string key, Readdef def, string fileName)
        {
            // The profile API returns the default when the key or file is missing, so a missing
            // key gives 0 or 1 depending on def.
            return GetPrivateProfileInt(section, key, (int)def, fileName);
        }

        public static string ReadString(string section, string key, Readdef def, string fileName)
        {
            StringBuilder strVal = new StringBuilder(1024);
            // The API copies at most 1024 characters including its terminator, so longer values
            // come back cut short. A missing key yields "".
            GetPrivateProfileString(section, key, "", strVal, 1024, fileName);
            return strVal.ToString();
        }

        public static string ReadXmlConfig(string section, string key, string strVal, string fileName)
        {
            XmlDocument doc = LoadXml(fileName, "Config");
            // These lookups never create nodes and nothing is saved. A missing file, section or
            // key returns strVal.
            XmlElement keyNode = FindXmlNode(FindXmlNode(doc.DocumentElement, "Section", section, false), "Key", key, false);
            if (keyNode != null)
            {
                return keyNode.GetAttribute("value");
            }
            return strVal;
        }
    }
}
