/*
 * XML reply to a level upload: the status tells a new level from an updated one or names the
 * failure, plus a message.
 */
using System.Xml.Serialization;

namespace Models.Online
{
    public class LevelUploadResponse
    {
        public enum eStatus
        {
            OK_LEVEL_UPLOADED,
            OK_LEVEL_UPDATED,
            NOT_AUTHENTICATED,
            UNSPECIFIED_ERROR
        }

        [XmlAttribute]
        public eStatus status;
        [XmlAttribute]
        public string message;
    }
}
