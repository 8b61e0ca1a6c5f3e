using System;
using System.Text.RegularExpressions;
using System.Xml;

namespace PaymentGateway {
	/// <summary>
	/// A parsed XML document and a current node, moved by paths such as "/Response/Status".
	/// A path step "[n]" is the n-th child element (from 1) of the node reached so far.
	/// </summary>
	internal sealed class XmlDocumentReader {
		private XmlDocument document;
		private XmlElement current;
		private bool buildDom = true;

		public XmlDocumentReader(object owner, object syncRoot) {
		}

		/// <summary>Whether the whole document is kept for later selections.</summary>
		public int p(bool value) {
			buildDom = value;
			return 0;
		}

		/// <summary>Parses <paramref name="xml"/>; the root element becomes current.</summary>
		public int g(string xml) {
			document = new XmlDocument();
			try {
				document.LoadXml(xml ?? "");
			}
			catch (XmlException ex) {
				document = null;
				current = null;
				throw new EngineException(ex, 101, "Invalid XML: " + ex.Message);
			}
			current = document.DocumentElement;
			return 0;
		}

		/// <summary>Forgets the document.</summary>
		public int g() {
			document = null;
			current = null;
			return 0;
		}

		internal XmlElement Find(string path) {
			if (document == null || path == null) return null;
			XmlNode node = document;
			foreach (string step in path.Split('/')) {
				if (step.Length == 0) continue;
				if (node == null) return null;
				Match indexed = Regex.Match(step, @"^(.*)\[(\d+)\]$");
				string name = indexed.Success ? indexed.Groups[1].Value : step;
				int wanted = indexed.Success ? int.Parse(indexed.Groups[2].Value) : 1;
				XmlNode found = null;
				int seen = 0;
				foreach (XmlNode child in node.ChildNodes) {
					if (child.NodeType != XmlNodeType.Element) continue;
					if (name.Length > 0 && child.LocalName != name) continue;
					if (++seen == wanted) {
						found = child;
						break;
					}
				}
				node = found;
			}
			// The path "/" is the document itself, whose root element is taken.
			if (node is XmlDocument) return ((XmlDocument)node).DocumentElement;
			return node as XmlElement;
		}

		/// <summary>Makes the node at <paramref name="path"/> current; an error when there is none.</summary>
		public int bN(string path) {
			XmlElement node = Find(path);
			if (node == null) throw new EngineException(102, "XPath not found: " + path);
			current = node;
			return 0;
		}

		/// <summary>Whether a node is at <paramref name="path"/>.</summary>
		public bool bI(string path) {
			return Find(path) != null;
		}

		/// <summary>The text of the current node.</summary>
		public string kw() {
			return current == null ? "" : current.InnerText;
		}

		/// <summary>The name of the current node.</summary>
		public string kN() {
			return current == null ? "" : current.LocalName;
		}

		/// <summary>The number of child elements of the current node.</summary>
		public int kk() {
			int count = 0;
			if (current != null) foreach (XmlNode child in current.ChildNodes) if (child.NodeType == XmlNodeType.Element) count++;
			return count;
		}

		/// <summary>The name of attribute <paramref name="index"/> of the current node; null past the last.</summary>
		public string W(int index) {
			return current != null && index < current.Attributes.Count ? current.Attributes[index].Name : null;
		}

		/// <summary>The value of attribute <paramref name="index"/> of the current node.</summary>
		public string Q(int index) {
			return current != null && index < current.Attributes.Count ? current.Attributes[index].Value : "";
		}
	}

	/// <summary>
	/// Reads values out of a parsed document by path; a missing node reads as "".
	/// </summary>
	internal static class ResponseXmlReader {
		public static string B(XmlDocumentReader document, string path) {
			XmlElement node = document.Find(path);
			return node == null ? "" : node.InnerText;
		}

		/// <summary>The value at <paramref name="basePath"/> followed by <paramref name="relativePath"/>.</summary>
		public static string i(XmlDocumentReader document, string basePath, string relativePath) {
			return B(document, (basePath ?? "").TrimEnd('/') + relativePath);
		}

		/// <summary>The value at <paramref name="path"/> whose "%i" stands for item <paramref name="index"/> (from 0).</summary>
		public static string v(XmlDocumentReader document, string path, int index) {
			return B(document, path.Replace("%i", (index + 1).ToString()));
		}
	}

	/// <summary>
	/// Reads values out of a parsed document by path into the engines' buffers.
	/// </summary>
	internal sealed class XmlFieldReader {
		public XmlFieldReader() {
		}

		public string B(XmlDocumentReader document, string path) {
			return ResponseXmlReader.B(document, path);
		}

		public string i(XmlDocumentReader document, string basePath, string relativePath) {
			return ResponseXmlReader.i(document, basePath, relativePath);
		}

		public string v(XmlDocumentReader document, string path, int index) {
			return ResponseXmlReader.v(document, path, index);
		}

		/// <summary>Sets <paramref name="target"/> to the value at <paramref name="path"/>.</summary>
		public int l(XmlDocumentReader document, string path, TextBuffer target) {
			return target.g(B(document, path));
		}

		/// <summary>The XML of the node at <paramref name="path"/>, itself included; "" when there is none.</summary>
		public string l(XmlDocumentReader document, string path) {
			XmlElement node = document.Find(path);
			return node == null ? "" : node.OuterXml;
		}

		/// <summary>The value at <paramref name="path"/> as a flag: "true" (any case) or "1".</summary>
		/// <summary>The whole number at <paramref name="path"/>; 0 when the element is missing or holds none.</summary>
		public int k(XmlDocumentReader document, string path) {
			int value;
			return int.TryParse(B(document, path).Trim(), out value) ? value : 0;
		}

		public bool t(XmlDocumentReader document, string path) {
			string value = B(document, path).Trim();
			return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
		}
	}
}
