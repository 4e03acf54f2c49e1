/*
 * Converts between XML text and integer-keyed dictionaries of objects by way of XmlNodeResult
 * trees. Loaders parse the text and treat each element child of the root as one record. Each
 * record is turned into an XmlNodeResult by the recursive LoadRecord and passed to the object's
 * Read. Saving rebuilds each object's Write result into elements under one root and writes
 * indented text through an IResourceLoader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace DataBaseLib
{
	public static class XmlHelper
	{
		#region KeyWords

		private const string IdAttribute = "id";
		private const string NameAttribute = "name";
		private const string ValueAttribute = "value";

		#endregion

		/// <summary>
		/// Dictionary keys are not written; each element's id comes only from its Write result.
		/// </summary>
		public static void SaveToXml<T>(this Dictionary<int, T> dict, string tag, string elemTag,
			IResourceLoader resourceLoader, string filePath) where T : DataBaseTable, IXmlReaderWriter
		{
			var doc = new XmlDocument();
			var rootNode = doc.CreateElement(tag);
			doc.AppendChild(rootNode);

			foreach (var keyValue in dict)
			{
				var elem = keyValue.Value;
				var xmlNodeResult = elem.Write();
				CreateElem(doc, rootNode, xmlNodeResult, elemTag);
			}

			var settings = new XmlWriterSettings();
			settings.Indent = true;

			using (var stringWriter = new StringWriter())
			{
				using (var xmlTextWriter = XmlWriter.Create(stringWriter, settings))
				{
					doc.WriteTo(xmlTextWriter);
					xmlTextWriter.Flush();
					// The text is read after Flush so that buffered output has reached the
					// StringWriter.
					var str = stringWriter.GetStringBuilder().ToString();
					resourceLoader.WriteAllText(filePath, str);
				}
			}
		}

		/// <summary>
		/// Id is written only when nonzero, and name and value only when non-null; each ValueDict
		/// entry becomes a child element named by its key, so entries loaded from plain attributes
		/// are saved as child elements.
		/// </summary>
		private static void CreateElem(XmlDocument doc, XmlNode rootNode,
			XmlNodeResult xmlNodeResult, string tag)
		{
			var elem = doc.CreateElement(tag);
			rootNode.AppendChild(elem);
			if (xmlNodeResult.Id != 0)
				elem.SetAttribute(IdAttribute, xmlNodeResult.Id.ToString());
			if (xmlNodeResult.Name != null)
				elem.SetAttribute(NameAttribute, xmlNodeResult.Name);
			if (xmlNodeResult.ValueString != null)
				elem.SetAttribute(ValueAttribute, xmlNodeResult.ValueString);

			if (xmlNodeResult.ValueDict != null)
			{
				foreach (var keyValue in xmlNodeResult.ValueDict)
				{
					CreateElem(doc, elem, keyValue.Value, keyValue.Key);
				}
			}
		}

		public static void LoadFromXml<T>(this Dictionary<int, T> dict, IResourceLoader resourceLoader, string filePath) where T : DataBaseTable, IReader
		{
			LoadFromXml(dict, resourceLoader.ReadAllText(filePath));
		}

		/// <summary>
		/// Only updates existing entries: each record's id must already be a key, or it throws
		/// naming the id and type; the matching table then reads the record in place.
		/// </summary>
		public static void LoadFromXml<T>(this Dictionary<int, T> dict, string content) where T : DataBaseTable, IReader
		{
			var doc = new XmlDocument();
			// A null resolver stops external resources named in the document from being fetched.
			doc.XmlResolver = null;
			doc.LoadXml(content);

			foreach (var node in doc)
			{
				var rootNode = node as XmlElement;
				if (rootNode == null) continue;
				foreach (var childNode in rootNode)
				{
					var xmlElement = childNode as XmlElement;
					if (xmlElement == null) continue;
					var xmlNodeResult = LoadRecord(xmlElement);
					var id = xmlNodeResult.Id;
					if (!dict.ContainsKey(id))
						throw new Exception(string.Format("There is no table with id {0}. Type {1}", id, typeof (T).Name));

					var dataBaseTable = dict[id];
					dataBaseTable.Read(xmlNodeResult);
				}
			}
		}

		/// <summary>
		/// Adds a new T for each record; a repeated id throws from Dictionary.Add, and a Read
		/// failure is rethrown with the id prefixed.
		/// </summary>
		public static void LoadFromXmlAdd<T>(this Dictionary<int, T> dict, string content) where T : DataBaseTable, IReader, new()
		{
			var doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(content);

			foreach (var node in doc)
			{
				var rootNode = node as XmlElement;
				if (rootNode == null) continue;
				foreach (var childNode in rootNode)
				{
					var xmlElement = childNode as XmlElement;
					if (xmlElement == null) continue;
					var xmlNodeResult = LoadRecord(xmlElement);
					var id = xmlNodeResult.Id;
					var dataBaseTable = new T();
					try
					{
						dataBaseTable.Read(xmlNodeResult);
					} catch (Exception ex)
					{
						throw new Exception("Id = " + id + ". " + ex);
					}
					dict.Add(id, dataBaseTable);
				}
			}
		}

		/// <summary>
		/// Returns the first record read as T; later records are ignored, and a document with no
		/// record throws.
		/// </summary>
		public static T LoadFromXmlSingle<T>(string content) where T : IReader, new()
		{
			var doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(content);

			foreach (var node in doc)
			{
				var rootNode = node as XmlElement;
				if (rootNode == null) continue;
				foreach (var childNode in rootNode)
				{
					var xmlElement = childNode as XmlElement;
					if (xmlElement == null) continue;
					var xmlNodeResult = LoadRecord(xmlElement);
					var dataBaseTable = new T();
					dataBaseTable.Read(xmlNodeResult);
					return dataBaseTable;
				}
			}
			throw new Exception();
		}

		/// <summary>
		/// Same loop as LoadFromXmlAdd, but it fills a new dictionary and does not wrap Read
		/// errors.
		/// </summary>
		public static Dictionary<int, T> LoadFromXml<T>(string content) where T : IReader, new()
		{
			var res = new Dictionary<int, T>();

			var doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(content);

			foreach (var node in doc)
			{
				var rootNode = node as XmlElement;
				if (rootNode == null) continue;
				foreach (var childNode in rootNode)
				{
					var xmlElement = childNode as XmlElement;
					if (xmlElement == null) continue;
					var xmlNodeResult = LoadRecord(xmlElement);
					var id = xmlNodeResult.Id;
					var dataBaseTable = new T();
					dataBaseTable.Read(xmlNodeResult);
					res.Add(id, dataBaseTable);
				}
			}
			return res;
		}

		/// <summary>
		/// The value, id and name attributes set the matching properties; int.Parse throws on a
		/// non-numeric id.
		/// </summary>
		private static XmlNodeResult LoadRecord(XmlElement xmlElement)
		{
			if (xmlElement == null)
				throw new Exception("xmlElement == null");

			var res = new XmlNodeResult();

			if (xmlElement.HasAttribute(ValueAttribute))
				res.SetValue(xmlElement.GetAttribute(ValueAttribute));
			if (xmlElement.HasAttribute(IdAttribute))
				res.SetId(int.Parse(xmlElement.GetAttribute(IdAttribute)));
			if (xmlElement.HasAttribute(NameAttribute))
				res.SetName(xmlElement.GetAttribute(NameAttribute));

			// Every other attribute becomes an entry keyed by its name and holding its text.
			foreach (var node in xmlElement.Attributes)
			{
				var xmlAttribute = node as XmlAttribute;
				if (xmlAttribute == null) continue;
				if (xmlAttribute.Name == ValueAttribute) continue;
				if (xmlAttribute.Name == IdAttribute) continue;
				if(xmlAttribute.Name == NameAttribute) continue;
				var elem = new XmlNodeResult(xmlAttribute.Value);
				res.Add(xmlAttribute.Name, elem);
			}

			// загружает подэлементы
			foreach (var node in xmlElement)
			{
				var xmlChildElement = node as XmlElement;
				if (xmlChildElement == null) continue;
				// Child elements are loaded recursively and added under their tag, after the
				// attribute entries.
				var tag = xmlChildElement.Name;
				var elem = LoadRecord(xmlChildElement);
				res.Add(tag, elem);
			}

			return res;
		}
	}
}
