/*
 * Reads endpoint settings from an XML configuration tree whose elements all sit in the endpoint
 * schema namespace. Connectivity elements carry optional user, server, protocol and ctrl
 * attributes, which Load copies into an EndpointConnectivityConfiguration wrapped in an
 * EndpointConfiguration. Count and the indexed Load work as a pair: Count gives how many
 * Connectivity elements exist anywhere below the root, and indexes from zero up to that count
 * minus one select one of them in document order. GetContainer hands back raw XML for a named
 * Container so callers can read sections this class does not model.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace Torravan.Sip.Endpoint.Configuration
{
    public class EndpointConfiguration
    {
        /// <summary>
        /// Descendants searches every depth, so Connectivity elements nested inside any Container
        /// are counted, not just direct children of the root.
        /// </summary>
        public static int Count(XElement conf)
        {
            int count = 0;
            var connectivityConfs = from container in conf.Descendants("{http://schemas.torravan.com/2009/sipendpoint}Connectivity")
                                    select container;
            count = connectivityConfs.Count();
            return count;
        }

        /// <summary>
        /// Reads the Connectivity child of the first Container named Basic. If that first Basic
        /// container has no Connectivity child, the query yields null and the method returns null,
        /// even when a later Basic container has one.
        /// </summary>
        public static EndpointConfiguration Load(XElement conf)
        {
            EndpointConfiguration epConf = null;

            var connectivityConfs = from container in conf.Descendants("{http://schemas.torravan.com/2009/sipendpoint}Container")
                                    where container.Attribute("name").Value == "Basic"
                                    select container.Element("{http://schemas.torravan.com/2009/sipendpoint}Connectivity");

            XElement connectivityConf = connectivityConfs.FirstOrDefault();
            if (connectivityConf != null)
            {
                string user = null;
                if (connectivityConf.Attribute("user") != null)
                    user = connectivityConf.Attribute("user").Value;

                string server = null;
                if (connectivityConf.Attribute("server") != null)
                    server = connectivityConf.Attribute("server").Value;

                string protocol = null;
                if (connectivityConf.Attribute("protocol") != null)
                    protocol = connectivityConf.Attribute("protocol").Value;

                string ctrl = null;
                if (connectivityConf.Attribute("ctrl") != null)
                    ctrl = connectivityConf.Attribute("ctrl").Value;

                // A settings object is produced only when at least one attribute is present and
                // non-empty; an element whose four attributes are all missing or empty gives null,
                // so callers must null-check the result.
                if (!String.IsNullOrEmpty(user)
                    || !String.IsNullOrEmpty(server)
                    || !String.IsNullOrEmpty(protocol)
                    || !String.IsNullOrEmpty(ctrl))
                {
                    epConf = new EndpointConfiguration()
                    {
                        Connectivity = new EndpointConnectivityConfiguration()
                        {
                            User = user,
                            Server = server,
                            Protocol = protocol,
                            Ctrl = ctrl
                        }
                    };
                }
            }
            return epConf;
        }

        /// <summary>
        /// Picks the Connectivity element at a zero-based position in document order across the
        /// whole tree. With three such elements, Count returns 3 and connectivityId 2 reads the
        /// third, while 3 or any negative id makes ElementAtOrDefault return null, so the method
        /// returns null.
        /// </summary>
        public static EndpointConfiguration Load(XElement conf, int connectivityId)
        {
            EndpointConfiguration epConf = null;

            var connectivityConfs = from container in conf.Descendants("{http://schemas.torravan.com/2009/sipendpoint}Connectivity")
                                    select container;

            XElement connectivityConf = connectivityConfs.ElementAtOrDefault(connectivityId);
            if (connectivityConf != null)
            {
                string user = null;
                if (connectivityConf.Attribute("user") != null)
                    user = connectivityConf.Attribute("user").Value;

                string server = null;
                if (connectivityConf.Attribute("server") != null)
                    server = connectivityConf.Attribute("server").Value;

                string protocol = null;
                if (connectivityConf.Attribute("protocol") != null)
                    protocol = connectivityConf.Attribute("protocol").Value;

                string ctrl = null;
                if (connectivityConf.Attribute("ctrl") != null)
                    ctrl = connectivityConf.Attribute("ctrl").Value;

                if (!String.IsNullOrEmpty(user)
                    || !String.IsNullOrEmpty(server)
                    || !String.IsNullOrEmpty(protocol)
                    || !String.IsNullOrEmpty(ctrl))
                {
                    epConf = new EndpointConfiguration()
                    {
                        Connectivity = new EndpointConnectivityConfiguration()
                        {
                            User = user,
                            Server = server,
                            Protocol = protocol,
                            Ctrl = ctrl
                        }
                    };
                }
            }
            return epConf;
        }

        /// <summary>
        /// Returns the first child element of the first Container whose name matches, not the
        /// Container itself; the result is null when no Container matches or the matching one has
        /// no child elements.
        /// </summary>
        public static XElement GetContainer(XElement conf, string container)
        {
            XElement containerConf = null;
            var containers = from c in conf.Descendants("{http://schemas.torravan.com/2009/sipendpoint}Container")
                             where c.Attribute("name").Value == container
                             select c;
            XElement targetContainer = containers.FirstOrDefault();
            if (targetContainer != null)
            {
                containerConf = targetContainer.Elements().FirstOrDefault();
            }
            return containerConf;
        }

        /// <summary>
        /// Load always sets this; any of its four values stays null when the matching attribute was
        /// missing.
        /// </summary>
        public EndpointConnectivityConfiguration Connectivity { get; set; }
    }

    public class EndpointConnectivityConfiguration
    {
        public string User { get; set; }
        public string Server { get; set; }
        public string Protocol { get; set; }
        public string Ctrl { get; set; }
    }
}
