/*
 * XML reply to an authentication request: a status attribute plus a session ID string.
 */
using System.Xml.Serialization;

namespace Models.Online
{
    public class AuthenticationResponse
    {
        public enum eStatus
        {
            OK,
            AUTHENTICATION_FAILED
        }

        [XmlAttribute]
        public eStatus status;
        [XmlAttribute]
        public string session_id;
    }
}
