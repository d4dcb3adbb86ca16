/*
 * Reads one story chapter and its list of level entries from XML. The file is picked through the
 * story index, and the requested major number is stamped onto the chapter and onto every level
 * entry.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

namespace Models
{
    public class Chapter
    {
        [XmlAttribute]
        public int major;
        [XmlAttribute]
        public string name;

        [XmlArray("Levels"), XmlArrayItem("Level")]
        public List<Level> levels = new List<Level>();

        public static Chapter Load(int major)
        {
            Debug.Log("==>" + major);
            // Out-of-range numbers are clamped to a valid index, e.g. major 5 with three chapters
            // reads index 2, while the chapter and its levels still get major 5.
            int index = Mathf.Clamp(major, 0 , Story.Instance.chapters.Count-1);
            Chapter chapter = Serializer.LoadXml<Chapter>("xml/story/" + Story.Instance.chapters[index].path);
            chapter.major = major;
            foreach (Level level in chapter.levels)
            {
                level.major = major;
            }

            return chapter;
        }

        public class Level
        {
            public int major;

            [XmlAttribute]
            public int minor;
            [XmlAttribute]
            public string name;
            [XmlAttribute]
            public string path;
        }
    }
}
