/*
 * XML reply to a highscore upload: a status saying whether the score reached the top list or why
 * the upload failed, plus a message and a rank.
 */
using System.Xml.Serialization;

namespace Models.Online
{
    public class HighscoreUploadResponse
    {
        public enum eStatus
        {
            OK_NOT_IN_TOP_LIST,
            OK_IN_TOP_LIST,
            INVALID_TOKEN,
            NOT_AUTHENTICATED,
            UNSPECIFIED_ERROR
        }

        [XmlAttribute]
        public eStatus status;
        [XmlAttribute]
        public string message;

        [XmlAttribute]
        public int rank;
    }
}
