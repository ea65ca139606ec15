/*
 * Turns an XML document into a JObject by serializing it to JSON text with Json.NET, then
 * reparsing that text.
 */
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LibXMLToJSON {
	public class XMLToJSON {
		public static JObject ToJSON(XmlDocument xmlDoc) {
			return JObject.Parse(JsonConvert.SerializeXmlNode(xmlDoc));
		}
	}
}
