/*
 * Serializable level description: slices, items and decorations, with theme and city as XML
 * attributes. It is built either by load from XML under xml/levels/ or from a scene LevelBehaviour
 * by the second constructor, and save writes it back to the same path scheme.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

namespace Models
{
    public class Level
    {
        /// <summary>
        /// Not written to XML; load fills it from the requested file name instead.
        /// </summary>
        [XmlIgnore]
        public string name;
        [XmlAttribute]
        public string theme;

        [XmlAttribute]
        public eCity city;

        [XmlArray("Slices"), XmlArrayItem("Slice")]
        public List<Slice> slices = new List<Slice>();

        [XmlArray("Decorations"), XmlArrayItem("Decoration")]
        public List<Thing> decorations = new List<Thing>();

        [XmlArray("Items"), XmlArrayItem("Item")]
        public List<Thing> items = new List<Thing>();

        public Level() { }

        public Level(LevelBehaviour o)
        {
            name = o.level_name;
            city = o.city;
            foreach (SliceBehaviour slice in o.slices)
            {
                slices.Add(new Slice(slice));
            }
            foreach (ItemBehaviour item in o.items)
            {
                items.Add(new Thing(item.gameObject));
            }
            foreach(DecorationBehaviour decoration in o.decorations)
            {
                decorations.Add(new Thing(decoration.gameObject));
            }
        }

        public static Level load(string name)
        {
            Level o = Serializer.LoadXml<Level>("xml/levels/" + name);
            o.name = name;
            return o;
        }

        public void save(string name)
        {
            Serializer.SaveXml<Level>(this, "xml/levels/" + name);
        }

        public enum eCity
        {
            NEW_YORK,
            LONDON,
            PARIS,
            MOSCOW,
            /// <summary>
            /// Placed last, so its value, 4, equals the number of cities listed before it.
            /// </summary>
            COUNT
        }
    }
}
