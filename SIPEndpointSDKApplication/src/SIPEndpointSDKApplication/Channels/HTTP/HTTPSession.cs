/*
 * Pairs a client address with a GUID generated once at construction, whose string form serves as
 * the session cookie, so each session keeps one fixed, distinct identifier.
 */
using System;

namespace SIPEndpointSDKApplication.Channels.HTTP
{
    public class HTTPSession
    {
        private Guid _guid;
        private string _address;
        private int _port;

        public HTTPSession(string address)
        {
            _address = address;
            _guid = Guid.NewGuid();
        }


        public string Cookie
        {
            get
            {
                return _guid.ToString();
            }
        }

        
        public string Address
        {
            get
            {
                return _address;
            }
        }

    }
}
