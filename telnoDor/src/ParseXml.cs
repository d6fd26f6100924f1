/*
 * Keeps a list of parcel-tracking records in an XML file, one element per record under the root
 * element, and returns them as a JavaScript object-literal string. The constructor creates the
 * file with a declaration and an empty root if it is absent, loads it and keeps the path. Every
 * save method then edits the in-memory document and writes the whole file back. Lookups, edits and
 * removal find a record by its num attribute. They treat the document's second child node as the
 * root, which holds when the declaration comes first.
 */
using System.Text;//引入StringBuilder名称空间
using System.Xml;
using Microsoft.JScript; //使用escape进行中文编码

namespace telnoDor
{
	/// <summary>
	/// 解析xml文件
	/// </summary>
	public class ParseXml
	{
		private XmlDocument xmlDocStruct;//xml dom
		private string strXmlPath;//xml路径
		public ParseXml(string strPath)
		{
			if(xmlDocStruct==null) 
			{
				//创建xml dom
				xmlDocStruct = new System.Xml.XmlDocument();
				// A null resolver keeps Load from fetching external DTDs or entities.
				xmlDocStruct.XmlResolver = null;
			}
			if(!System.IO.File.Exists(strPath)) //文件不存在则建立
			{
				// Writing a declaration and an empty root first lets Load succeed and puts the
				// root at ChildNodes[1].
				CreateXmlFile(strPath);
			}
			xmlDocStruct.Load(strPath);
			strXmlPath=strPath;
		}
		/// <summary>
		/// 将XmlDom中内容转为Json格式
		/// </summary>
		public string ParseXmlToJson()
		{
			StringBuilder strJson=new StringBuilder();
			// If there is no root after the declaration, an empty string is returned rather than
			// an empty list.
			if(xmlDocStruct!=null && xmlDocStruct.ChildNodes.Count>1)
			{
				strJson.Append("{KUAIDILIST:[");
				int nodeLength=0;
				int nodeCount=xmlDocStruct.ChildNodes[1].ChildNodes.Count;
				foreach(System.Xml.XmlNode node in xmlDocStruct.ChildNodes[1].ChildNodes)
				{
					
					nodeLength++;
					ParseAttributes(node,strJson);
					// Only the last record closes without a trailing comma, so two records give
					// {KUAIDILIST:[{...},{...}]}.
					if(nodeLength==nodeCount)
					{
						// Record text goes through JScript escape (percent-style encoding), unlike
						// attribute values, which go through EscapeJsString.
						strJson.Append("KuaidiData:'"+Microsoft.JScript.GlobalObject.escape(node.InnerText)+"'}");
					}
					else
					{
						strJson.Append("KuaidiData:'"+Microsoft.JScript.GlobalObject.escape(node.InnerText)+"'},");
					}
				}
				strJson.Append("]}");
			}
			return strJson.ToString();
		}
		/// <summary>
		/// 将一个XmlNode节点的特性转换为Json格式
		/// </summary>
		private void ParseAttributes(XmlNode node,StringBuilder sb)
		{
			// The object is left open with a trailing comma after each attribute, so the caller
			// must append the KuaidiData member and the closing brace.
			sb.Append("{");
			foreach(XmlAttribute att in node.Attributes)
			{
				sb.Append(att.Name+":'"+EscapeJsString(att.Value)+"',");
			}
		}
		/// <summary>
		/// 将字符串转义为JavaScript单引号字符串字面量的内容
		/// </summary>
		private static string EscapeJsString(string s)
		{
			if(s==null) return "";
			StringBuilder sb=new StringBuilder(s.Length);
			foreach(char c in s)
			{
				switch(c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '\'': sb.Append("\\'"); break;
					case '"': sb.Append("\\\""); break;
					case '\r': sb.Append("\\r"); break;
					case '\n': sb.Append("\\n"); break;
					// Angle brackets and ampersands become hex escapes, so none of them appears
					// literally in the output.
					case '<': sb.Append("\\x3c"); break;
					case '>': sb.Append("\\x3e"); break;
					case '&': sb.Append("\\x26"); break;
					case '\u2028': sb.Append("\\u2028"); break;
					case '\u2029': sb.Append("\\u2029"); break;
					default:
						if(c<' ')
						{
							sb.Append("\\u"+((int)c).ToString("x4"));
						}
						else
						{
							sb.Append(c);
						}
						break;
				}
			}
			return sb.ToString();
		}
		/// <summary>
		/// 通过快递单号查找XmlNode节点
		/// </summary>
		private XmlNode FindXmlNodeByNum(string num)
		{
			XmlNode found=null;
			if(xmlDocStruct!=null && xmlDocStruct.ChildNodes.Count>1)
			{
				foreach(XmlNode node in xmlDocStruct.ChildNodes[1].ChildNodes)
				{
					// Each record element needs a num attribute, or this indexer yields null and
					// reading Value throws. If two records share a num, the first one wins.
					if(node.Attributes["num"].Value==num)
					{
						found= node;
						break;
					}
				}
			}
			return found;
		}
		/// <summary>
		/// 根据num判断一个XmlNode节点是否存在
		/// </summary>
		private bool IsXmlNodeByNum(string num)
		{
			bool found=false;
			if(xmlDocStruct!=null && xmlDocStruct.ChildNodes.Count>1)
			{
				foreach(XmlNode node in xmlDocStruct.ChildNodes[1].ChildNodes)
				{
					if(node.Attributes["num"].Value==num)
					{
						found= true;
						break;
					}
				}
			}
			return found;
		}
		/// <summary>
		/// 保存XmlNode的属性
		/// </summary>
		public void SaveAttributes(XmlNode node,string attName,string attValue)
		{
			// The indexer needs the attribute to exist already, while the num overload uses
			// SetAttribute, which also adds a missing attribute.
			node.Attributes[attName].Value=attValue;
			xmlDocStruct.Save(strXmlPath);
		}
		/// <summary>
		/// 根据快递单号保存XmlNode的属性
		/// </summary>
		public void SaveAttributes(string num,string attName,string attValue)
		{
			XmlNode node=FindXmlNodeByNum(num);
			if(node!=null)
			{
				XmlElement e=(XmlElement)node;
				e.SetAttribute(attName,attValue); //用SetAttribute来修改指定的属性的值
				xmlDocStruct.Save(strXmlPath);
			}
		}

		/// <summary>
		/// 保存XmlNode的InnerText
		/// </summary>
		public void SaveInnerText(XmlNode node,string strContent)
		{
			// Assigning InnerText stores escaped plain text, whereas the num overload stores the
			// content as a CDATA section.
			node.InnerText=strContent;
			xmlDocStruct.Save(strXmlPath);
		}
		/// <summary>
		/// 根据快递单号保存XmlNode的InnerText
		/// </summary>
		public void SaveInnerText(string num,string strContent)
		{
			XmlNode node=FindXmlNodeByNum(num);
			if(node!=null)
			{
				// Clearing first removes the existing children, so the record holds only the new
				// CDATA section.
				node.InnerText="";
				node.AppendChild(xmlDocStruct.CreateCDataSection(strContent));
				xmlDocStruct.Save(strXmlPath);
			}
		}
		/// <summary>
		/// 保存XmlNode节点
		/// </summary>
		public void SaveXmlNode(string num,string comName,string com,string mode,string lastData,string isEnd,string isError,string content)
		{
			XmlElement newKuaidi=xmlDocStruct.CreateElement("Kuaidi");
			newKuaidi.SetAttribute("com1",comName);
			newKuaidi.SetAttribute("com2",com);
			newKuaidi.SetAttribute("num",num);
			newKuaidi.SetAttribute("mode",mode);
			newKuaidi.SetAttribute("lastinfo",lastData);
			// New records always start with order "1". No check is made for an existing num, so a
			// duplicate is appended and lookups keep finding the earlier record.
			newKuaidi.SetAttribute("order","1");
			newKuaidi.SetAttribute("isEnd",isEnd);
			newKuaidi.SetAttribute("isError",isError);

			newKuaidi.AppendChild(xmlDocStruct.CreateCDataSection(content));
			if(xmlDocStruct!=null && xmlDocStruct.ChildNodes.Count>1)
			{
				xmlDocStruct.ChildNodes[1].AppendChild(newKuaidi);
			}
			// The file is saved even when there was no root to append to.
			xmlDocStruct.Save(strXmlPath);
		}
		private void CreateXmlFile(string strPath) 
		{
			System.Xml.XmlDocument aDoc = new System.Xml.XmlDocument();
			//XML声明
			System.Xml.XmlDeclaration xmldecl; 
			xmldecl = aDoc.CreateXmlDeclaration("1.0","utf-8",null); 

			//在文档中插入XML声明
			aDoc.AppendChild(xmldecl);
			//创建根元素,即第一个元素
			System.Xml.XmlElement root=aDoc.CreateElement("","KuaidiList",""); 
			aDoc.AppendChild(root);
			aDoc.Save(strPath);
		}
		/// <summary>
		/// 根据num快递编号删除一个节点
		/// </summary>
		public void RemoveNode(string num)
		{
			XmlNode node=FindXmlNodeByNum(num);
			if(node!=null)
			{			
				// A found node is always a direct child of the root, so removing it from
				// ChildNodes[1] succeeds.
				xmlDocStruct.ChildNodes[1].RemoveChild(node);
				xmlDocStruct.Save(strXmlPath);
			}
		}

	}
}
