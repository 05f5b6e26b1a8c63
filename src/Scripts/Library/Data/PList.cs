using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace PelbeLor.Library.Data {
	/// <summary>
	/// Apple plist XML의 최상위 dict.
	/// dict → PList, array → List&lt;object&gt;, integer → int, real → float, string → string, true/false → bool.
	/// 키는 파일 순서대로 열거된다 (추가만 하는 Dictionary는 추가 순서를 지킨다).
	/// 잘못된 XML이면 XmlException.
	/// </summary>
	public class PList : Dictionary<string, object> {
		public PList (XmlReader reader) : this (XDocument.Load (reader).Root.Element ("dict")) {}

		PList (XElement dict) {
			string key = null;

			foreach (XElement element in dict.Elements ()) {
				if (element.Name == "key") {
					key = element.Value;
				} else {
					Add (key, parse (element));
				}
			}
		}

		static object parse (XElement element) {
			switch (element.Name.LocalName) {
				case "dict":	return new PList (element);
				case "array":	return element.Elements ().Select (parse).ToList ();
				case "integer":	return int.Parse (element.Value, CultureInfo.InvariantCulture);
				case "real":	return float.Parse (element.Value, CultureInfo.InvariantCulture);
				case "string":	return element.Value;
				case "true":	return true;
				case "false":	return false;
			}

			throw new XmlException ("plist: unsupported value <" + element.Name + ">");
		}
	}
}
