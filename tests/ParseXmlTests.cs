/*
 * Tests for the ParseXml record store. The constructor opens a store over kuaidi.xml in the temp
 * folder, and Add saves records with fixed fields apart from number and content. Record reloads
 * the file for each check, so assertions see what was written to disk, not in-memory state.
 */
using System.IO;
using System.Xml;
using telnoDor;
using Xunit;

namespace Tests
{
    public class ParseXmlTests : TempFolder
    {
        private readonly string path;
        private readonly ParseXml store;

        public ParseXmlTests()
        {
            path = PathOf("kuaidi.xml");
            store = new ParseXml(path);
        }

        /// <summary>
        /// The fixed values here reappear in the JSON expected by ParseXmlToJsonListsEveryRecord.
        /// </summary>
        private void Add(string num, string content)
        {
            store.SaveXmlNode(num, "Shunfeng", "sf", "0", "2026-12-01", "0", "0", content);
        }

        /// <summary>
        /// Beyond the last record, ChildNodes[index] gives null, which RemoveNodeRemovesTheRecord
        /// relies on.
        /// </summary>
        private XmlElement Record(int index)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            return (XmlElement)doc.DocumentElement.ChildNodes[index];
        }

        [Fact]
        public void OpenCreatesAnEmptyStore()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            Assert.IsType<XmlDeclaration>(doc.FirstChild);
            Assert.Equal("KuaidiList", doc.DocumentElement.Name);
            Assert.False(doc.DocumentElement.HasChildNodes);
            // Keys are unquoted and values single-quoted, so this is a JavaScript object literal,
            // not strict JSON.
            Assert.Equal("{KUAIDILIST:[]}", store.ParseXmlToJson());
        }

        [Fact]
        public void AddAppendsARecordThatAReopenedStoreReads()
        {
            Add("A1", "first");
            Add("A2", "second");
            XmlElement record = Record(1);
            Assert.Equal("Kuaidi", record.Name);
            Assert.Equal("A2", record.GetAttribute("num"));
            Assert.Equal("sf", record.GetAttribute("com2"));
            // order is "1" for the second record too, so it does not count records.
            Assert.Equal("1", record.GetAttribute("order"));
            // Content is stored as a CDATA section.
            Assert.IsType<XmlCDataSection>(record.FirstChild);
            Assert.Equal("second", record.InnerText);
            // A second store on the same path reads the existing records instead of resetting the
            // file.
            Assert.Contains("num:'A2'", new ParseXml(path).ParseXmlToJson());
        }

        [Fact]
        public void SaveAttributesChangesAndAddsByNumber()
        {
            Add("A1", "first");
            store.SaveAttributes("A1", "isEnd", "1");
            // An attribute the record lacks is added.
            store.SaveAttributes("A1", "note", "new");
            XmlElement record = Record(0);
            Assert.Equal("1", record.GetAttribute("isEnd"));
            Assert.Equal("new", record.GetAttribute("note"));
        }

        [Fact]
        public void SaveInnerTextReplacesTheContent()
        {
            Add("A1", "first");
            store.SaveInnerText("A1", "delivered");
            XmlElement record = Record(0);
            // The old content is replaced, not appended to, leaving a single CDATA child.
            Assert.Equal(1, record.ChildNodes.Count);
            Assert.IsType<XmlCDataSection>(record.FirstChild);
            Assert.Equal("delivered", record.InnerText);
        }

        [Fact]
        public void RemoveNodeRemovesTheRecord()
        {
            Add("A1", "first");
            Add("A2", "second");
            store.RemoveNode("A1");
            Assert.Equal("A2", Record(0).GetAttribute("num"));
            // The remaining record moves to index 0, and index 1 no longer exists.
            Assert.Null(Record(1));
        }

        [Fact]
        public void ParseXmlToJsonListsEveryRecord()
        {
            Add("A1", "first");
            Add("A2", "second");
            Assert.Equal("{KUAIDILIST:["
                + "{com1:'Shunfeng',com2:'sf',num:'A1',mode:'0',lastinfo:'2026-12-01',order:'1',isEnd:'0',isError:'0',KuaidiData:'first'},"
                + "{com1:'Shunfeng',com2:'sf',num:'A2',mode:'0',lastinfo:'2026-12-01',order:'1',isEnd:'0',isError:'0',KuaidiData:'second'}]}",
                store.ParseXmlToJson());
        }

        [Fact]
        public void ParseXmlToJsonEscapesAttributesAndContent()
        {
            Add("A1", "到达 <&");
            store.SaveAttributes("A1", "lastinfo", "it's\n<b>");
            string json = store.ParseXmlToJson();
            // Attributes and content use different escaping: here the apostrophe becomes \', the
            // newline \n, and < and > become \x3c and \x3e.
            Assert.Contains("lastinfo:'it\\'s\\n\\x3cb\\x3e'", json);
            // Content is in escape() form: each non-ASCII character becomes %uXXXX, the space %20,
            // < %3C and & %26.
            Assert.Contains("KuaidiData:'%u5230%u8FBE%20%3C%26'", json);
        }

        [Fact]
        public void AnUnknownNumberLeavesTheFileAsItWas()
        {
            Add("A1", "first");
            string before = File.ReadAllText(path);
            // No exception is expected, and the file must stay byte-for-byte identical.
            store.SaveAttributes("B9", "isEnd", "1");
            store.SaveInnerText("B9", "other");
            store.RemoveNode("B9");
            Assert.Equal(before, File.ReadAllText(path));
        }
    }
}
