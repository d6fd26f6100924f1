using System.Runtime.InteropServices;
using System.Text;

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
        public enum Readdef
        {
            defstr,
            defint,
        }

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
        }

        public static void WriteXmlLog()
        {
        }

        public static void WriteHtmlLog()
        {
        }

        public static void CreateIniConfig(string section, string key, string strVal, string fileName)
        {
            WritePrivateProfileString(section, key, strVal, fileName);
        }
        public static void CreateXmlConfig(string section, string key, string strVal, string fileName)
        {
        }

        public static int ReadInt(string section, string key, Readdef def, string fileName)
        {
            return GetPrivateProfileInt(section, key, (int)def, fileName);
        }

        public static string ReadString(string section, string key, Readdef def, string fileName)
        {
            StringBuilder strVal = new StringBuilder(1024);
            GetPrivateProfileString(section, key, "", strVal, 1024, fileName);
            return strVal.ToString();
        }

        public static void ReadXmlConfig(string section, string key, string strVal, string fileName)
        {

        }
    }
}
