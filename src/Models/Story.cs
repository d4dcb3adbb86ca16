/*
 * Lazily loaded story index: the first read of Instance parses xml/story/story, and later reads
 * reuse that object. Each nested Chapter entry gives the path that Models.Chapter.Load opens.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

namespace Models
{
    public class Story
    {
        [XmlArray("Chapters"), XmlArrayItem("Chapter")]
        public List<Chapter> chapters = new List<Chapter>();

        private static Story instance;

        public static Story Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Serializer.LoadXml<Story>("xml/story/story");
                }
                return instance;
            }
        }

        public class Chapter
        {
            [XmlAttribute]
            public int major;
            [XmlAttribute]
            public string name;
            [XmlAttribute]
            public string path;
        }
    }
}
