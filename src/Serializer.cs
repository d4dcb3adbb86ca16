using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// XML files: path.xml under the write path first, else the Resources text asset path.
/// </summary>
public static class Serializer {
	public static T LoadXml<T>(string path) {
		string file = Path.Combine(Platform.Instance.writePath, path + ".xml");
		string text = File.Exists(file) ? File.ReadAllText(file) : (Resources.Load(path) as TextAsset).text;
		return (T) new XmlSerializer(typeof(T)).Deserialize(new StringReader(text));
	}

	public static void SaveXml<T>(T obj, string path) {
		string file = Path.Combine(Platform.Instance.writePath, path + ".xml");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		using (StreamWriter writer = new StreamWriter(file))
			new XmlSerializer(typeof(T)).Serialize(writer, obj);
	}
}
