/*
 * xUnit tests for CommonLibrary: the TXT, XML and HTML log writers, INI and XML configuration
 * round trips, the MD5 digest, URL parameters read from HttpContext.Current, and JSONObject
 * serialization. File paths come from PathOf on the inherited TempFolder, and each file test
 * writes through Common and reads back, either with CommonApi or with the framework's own file and
 * XML readers.
 */
using System.IO;
using System.Web;
using System.Xml;
using CommonLibrary;
using Xunit;

namespace Tests
{
    public class CommonTests : TempFolder
    {
        [Fact]
        public void TxtLogAppendsALinePerEntry()
        {
            string log = PathOf("log.txt");
            Common.WriteLog(CommonApi.LogType.TXT, log, "first");
            // Both writers append to the same file, one line per entry; only the text after the
            // last space is checked, so any prefix before it is free.
            CommonApi.WriteLog(log, "second");
            string[] lines = File.ReadAllLines(log);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(" first", lines[0]);
            Assert.EndsWith(" second", lines[1]);
        }

        [Fact]
        public void XmlLogStaysWellFormed()
        {
            string log = PathOf("log.xml");
            Common.WriteLog(CommonApi.LogType.XML, log, "first");
            // Loading with XmlDocument shows that the file stays one well-formed document after an
            // append, with each entry as a child of the root and markup kept as text.
            Common.WriteLog(CommonApi.LogType.XML, log, "<second>");
            XmlDocument doc = new XmlDocument();
            doc.Load(log);
            Assert.Equal(2, doc.DocumentElement.ChildNodes.Count);
            Assert.Equal("first", doc.DocumentElement.ChildNodes[0].InnerText);
            Assert.Equal("<second>", doc.DocumentElement.ChildNodes[1].InnerText);
        }

        [Fact]
        public void HtmlLogEncodesTheContent()
        {
            string log = PathOf("log.html");
            Common.WriteLog(CommonApi.LogType.HTML, log, "first");
            Common.WriteLog(CommonApi.LogType.HTML, log, "<b>a & b</b>");
            string[] lines = File.ReadAllLines(log);
            Assert.Equal(2, lines.Length);
            // Each of < > and & is encoded, to &lt; &gt; and &amp;.
            Assert.Contains("&lt;b&gt;a &amp; b&lt;/b&gt;", lines[1]);
        }

        [Fact]
        public void IniConfigIsWrittenAndReadBack()
        {
            string ini = PathOf("config.ini");
            Common.CreateConfig(CommonApi.ConfigType.INI, "db", "name", "kuaidi", ini);
            Common.CreateConfig(CommonApi.ConfigType.INI, "db", "port", "3306", ini);
            Common.CreateConfig(CommonApi.ConfigType.INI, "web", "name", "site", ini);
            // Writing db/name again replaces the value in place; port joins the existing [db]
            // section and [web] is started after it, as the file check below shows.
            Common.CreateConfig(CommonApi.ConfigType.INI, "db", "name", "orders", ini);
            Assert.Equal("orders", CommonApi.ReadString("db", "name", CommonApi.Readdef.defstr, ini));
            Assert.Equal(3306, CommonApi.ReadInt("db", "port", CommonApi.Readdef.defstr, ini));
            Assert.Equal("site", CommonApi.ReadString("web", "name", CommonApi.Readdef.defstr, ini));
            // For a missing key, ReadInt with Readdef.defint returns 1.
            Assert.Equal(1, CommonApi.ReadInt("db", "missing", CommonApi.Readdef.defint, ini));
            Assert.Equal(new[] { "[db]", "name=orders", "port=3306", "[web]", "name=site" }, File.ReadAllLines(ini));
        }

        [Fact]
        public void XmlConfigIsWrittenAndReadBack()
        {
            string xml = PathOf("config.xml");
            // Before the file exists, the supplied default "none" is returned.
            Assert.Equal("none", CommonApi.ReadXmlConfig("db", "name", "none", xml));
            Common.CreateConfig(CommonApi.ConfigType.XML, "db", "name", "kuaidi", xml);
            // A section name with an apostrophe and a key with angle brackets are written and read
            // back unchanged.
            Common.CreateConfig(CommonApi.ConfigType.XML, "web's", "<name>", "site", xml);
            Common.CreateConfig(CommonApi.ConfigType.XML, "db", "name", "orders", xml);
            Assert.Equal("orders", CommonApi.ReadXmlConfig("db", "name", "none", xml));
            Assert.Equal("site", CommonApi.ReadXmlConfig("web's", "<name>", "none", xml));
            // The db section exists but port was never written, so the default comes back.
            Assert.Equal("none", CommonApi.ReadXmlConfig("db", "port", "none", xml));
        }

        [Fact]
        public void Md5EncryptGivesTheBase64Digest()
        {
            // The expected value is the 16-byte MD5 digest of "abc" in Base64, not hex.
            Assert.Equal("kAFQmDzST7DWlj99KOF/cg==", Common.MD5Encrypt("abc"));
        }

        [Fact]
        public void UrlParamsAreReadFromTheCurrentRequest()
        {
            // In "num=+A1+&page=3" each '+' decodes to a space, so the expected "A1" shows that
            // the value is trimmed; absent names give "" and 0.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/track", "num=+A1+&page=3"), new HttpResponse(new StringWriter()));
            Assert.Equal("A1", Common.GetUrlParamValue("num"));
            Assert.Equal(3, Common.GetUrlParamValue2("page"));
            Assert.Equal("", Common.GetUrlParamValue("missing"));
            Assert.Equal(0, Common.GetUrlParamValue2("missing"));
        }

        [Fact]
        public void JsonObjectNestsObjectsAndArrays()
        {
            JSONArray list = new JSONArray();
            list[0] = "A1";
            list[1] = new JSONObject();
            list[2] = "a\"b";
            // Numbers are serialized as quoted strings: 2.5 becomes "2.5" and page 3 becomes "3".
            list[3] = 2.5;
            JSONObject json = new JSONObject();
            json["count"] = "1";
            json["list"] = list;
            json["gone"] = "x";
            // Assigning null removes the key, so "gone" does not appear in the output.
            json["gone"] = null;
            json["note"] = "say \"hi\"\\\n";
            json["page"] = 3;
            Assert.Equal("{\"count\":\"1\",\"list\":[\"A1\",{},\"a\\\"b\",\"2.5\"],\"note\":\"say \\\"hi\\\"\\\\\\u000a\",\"page\":\"3\"}", json.ToString());
        }
    }
}
