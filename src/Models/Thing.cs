/*
 * Serializable placed object: a prefab resource path plus a position stored as whole centimeters.
 */
using UnityEngine;
using System.Xml.Serialization;

namespace Models
{
    public class Thing
    {
        public Thing() { }

        /* coordinates in centimeters(!!) */
        [XmlAttribute]
        public int x;
        [XmlAttribute]
        public int y;
        [XmlAttribute]
        public int z;

        [XmlAttribute]
        public string resource_path;

        public Thing(GameObject o)
        {
            resource_path = o.GetComponent<ResourcePathHolder>().resource_path;
            // Scales units by 100 and truncates toward zero, e.g. local x 1.237 becomes 123 and
            // -0.009 becomes 0.
            x = (int)(o.transform.localPosition.x * 100.0f);
            y = (int)(o.transform.localPosition.y * 100.0f);
            z = (int)(o.transform.localPosition.z * 100.0f);
        }
    }
}
