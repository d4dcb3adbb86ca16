using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Obdalio.DS {
  /// <summary>
  /// Each entry is an item element holding the key and the value; the value's runtime type is kept
  /// in the item's type attribute, so subclasses of V read back as themselves.
  /// </summary>
  public class XmlSerializableDictionary<K, V> : Dictionary<K, V>, IXmlSerializable {

    public XmlSchema GetSchema() { return null; }

    public void WriteXml(XmlWriter writer) {
      XmlSerializer keys = new XmlSerializer(typeof(K));
      foreach (KeyValuePair<K, V> kvp in this) {
        writer.WriteStartElement("item");
        writer.WriteAttributeString("type", kvp.Value.GetType().AssemblyQualifiedName);
        keys.Serialize(writer, kvp.Key);
        new XmlSerializer(kvp.Value.GetType()).Serialize(writer, kvp.Value);
        writer.WriteEndElement();
      }
    }

    public void ReadXml(XmlReader reader) {
      bool empty = reader.IsEmptyElement;
      reader.Read();
      if (empty)
        return;
      XmlSerializer keys = new XmlSerializer(typeof(K));
      while (reader.MoveToContent() == XmlNodeType.Element) {
        Type type = Type.GetType(reader.GetAttribute("type"));
        reader.ReadStartElement("item");
        K key = (K)keys.Deserialize(reader);
        Add(key, (V)new XmlSerializer(type).Deserialize(reader));
        reader.ReadEndElement();
      }
      reader.ReadEndElement();
    }
  }
}
