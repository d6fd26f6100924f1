/*
 * Static front end over CommonApi. Two methods pick a log writer or a config writer by enum value,
 * one hashes text, and two read the current HTTP request's query string. An enum value with no
 * matching case falls through its switch and does nothing.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace CommonLibrary
{
    public class Common:CommonApi
    {
        public static void WriteLog(CommonApi.LogType logType, string logName, string logContent)
        {
            switch (logType)
            {
                case CommonApi.LogType.TXT:
                    CommonApi.WriteTxtLog(logName, logContent);
                    break;
                case CommonApi.LogType.XML:
                    CommonApi.WriteXmlLog(logName, logContent);
                    break;
                case CommonApi.LogType.HTML:
                    CommonApi.WriteHtmlLog(logName, logContent);
                    break;
            }
        }

        public static void CreateConfig(CommonApi.ConfigType configType, string section, string key, string strVal, string filePath)
        {
            switch (configType)
            {
                case CommonApi.ConfigType.INI:
                    CommonApi.CreateIniConfig(section, key, strVal, filePath);
                    break;
                case CommonApi.ConfigType.XML:
                    CommonApi.CreateXmlConfig(section, key, strVal, filePath);
                    break;
            }
        }

        /// <summary>
        /// Returns the Base64 form of the MD5 digest of the UTF-8 bytes. The digest is 16 bytes, so
        /// the result is always 24 characters ending in "==".
        /// </summary>
        public static string MD5Encrypt(string sourceText)
        {
            MD5 md5 = MD5.Create();
            byte[] hashCode = md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(sourceText));

            return Convert.ToBase64String(hashCode);
        }
        public static string GetUrlParamValue(string paramName)
        {
            // HttpContext.Current is set only while a request is being handled, so this must run
            // inside one. A missing parameter gives "" and a present one is trimmed.
            string val = HttpContext.Current.Request.QueryString[paramName];
            if (val != null)
            {
                return val.Trim();
            }
            return "";
        }
        public static int GetUrlParamValue2(string paramName)
        {
            string val = HttpContext.Current.Request.QueryString[paramName];
            if (val != null)
            {
                int result;
                // Missing, non-numeric and out-of-range values all give 0, so "0" and "abc" look
                // the same to the caller. Surrounding spaces are allowed, so " 7 " gives 7.
                if (int.TryParse(val, out result))
                {
                    return result;
                }
            }
            return 0;
        }
    }
} 
