/*
 * Runs each operation of the XML record store and of CommonLibrary once, writing every file into
 * the folder named by the first argument; an optional second argument is used as the URL query
 * string. The store calls depend on their order: SF001 and YT002 are saved before their
 * attributes, content or presence are changed, and the fake HttpContext must be installed before
 * any URL parameter is read.
 */
using System;
using System.IO;
using System.Web;
using CommonLibrary;
using telnoDor;

namespace Example
{
    /// <summary>
    /// Calls each operation of the two libraries once: mono Example.exe FOLDER [QUERY]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string folder = args[0];
            // On a new folder, constructing the store creates kuaidi.xml holding a declaration and
            // an empty KuaidiList root.
            ParseXml store = new ParseXml(Path.Combine(folder, "kuaidi.xml"));
            store.SaveXmlNode("SF001", "Shunfeng", "shunfeng", "0", "2026-12-01 10:00", "0", "0", "Picked up");
            store.SaveXmlNode("YT002", "Yuantong", "yuantong", "0", "2026-12-01 11:00", "0", "0", "Picked up");
            // These calls find the record by its num attribute; an unknown number leaves the file
            // unchanged, so they only act because both records were saved above.
            store.SaveAttributes("SF001", "isEnd", "1");
            store.SaveInnerText("SF001", "Delivered, 已签收");
            store.RemoveNode("YT002");
            // Only SF001 remains after the removal, so the list holds one record with isEnd '1'
            // and its content in escape() form.
            Console.WriteLine(store.ParseXmlToJson());

            Console.WriteLine("MD5Encrypt(kuaidi): " + Common.MD5Encrypt("kuaidi"));
            JSONArray list = new JSONArray();
            // Setting index 0 fills the empty array, so the line below prints {"list":["SF001"]}.
            list[0] = "SF001";
            JSONObject json = new JSONObject();
            json["list"] = list;
            Console.WriteLine(json);

            Common.WriteLog(CommonApi.LogType.TXT, Path.Combine(folder, "log.txt"), "example run");
            Common.WriteLog(CommonApi.LogType.XML, Path.Combine(folder, "log.xml"), "example run");
            // HTML entries are encoded, so "<run>" is written as &lt;run&gt;.
            Common.WriteLog(CommonApi.LogType.HTML, Path.Combine(folder, "log.html"), "example <run>");

            string ini = Path.Combine(folder, "config.ini");
            Common.CreateConfig(CommonApi.ConfigType.INI, "kuaidi", "num", "SF001", ini);
            Console.WriteLine("INI kuaidi/num: " + CommonApi.ReadString("kuaidi", "num", CommonApi.Readdef.defstr, ini));
            string xml = Path.Combine(folder, "config.xml");
            Common.CreateConfig(CommonApi.ConfigType.XML, "kuaidi", "num", "SF001", xml);
            // The third argument is what ReadXmlConfig returns when the section or key is absent.
            Console.WriteLine("XML kuaidi/num: " + CommonApi.ReadXmlConfig("kuaidi", "num", "", xml));

            string query = args.Length > 1 ? args[1] : "";
            // The URL lookups read HttpContext.Current, so a context over the query is installed
            // first; with an empty query they print "" and 0.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", query), new HttpResponse(Console.Out));
            Console.WriteLine("GetUrlParamValue(num): " + Common.GetUrlParamValue("num"));
            Console.WriteLine("GetUrlParamValue2(page): " + Common.GetUrlParamValue2("page"));
        }
    }
}
