/*
 * Serializable record of one slice: mesh prefab path, optional obstacle prefab path, theme and
 * mirroring, read from the ResourcePathHolder components.
 */
using System.Xml.Serialization;

namespace Models
{
    public class Slice
    {
        public Slice(SliceBehaviour o)
        {
            mesh = o.GetComponent<ResourcePathHolder>().resource_path;

            // Without an obstacle, obstacle_path stays null, and SnippetBehaviour then skips
            // loading one.
            if (o.obstacle != null)
            {
                obstacle_path = o.obstacle.GetComponent<ResourcePathHolder>().resource_path;
            }

            theme = o.theme;
            mirrored = o.mirrored;
        }

        public Slice() { }

        [XmlAttribute]
        public string theme;

        [XmlAttribute]
        public bool mirrored;

        [XmlAttribute]
        public string mesh;

        [XmlAttribute]
        public string obstacle_path;
    }
}
