/*
 * Holds one SIP cluster node's host, port and application name, builds its tcp URI, and checks
 * whether a connected endpoint is this node.
 */
using System;
using System.Net;

namespace Torravan.Desktop.Modules.Voice.DisasterRecovery
{
  internal class SIPClusterNode : ISIPClusterNode
  {
    private String host;
    private String port;

    private string app;

    public string SIPServer { get { return app; } }

    public SIPClusterNode(String host, string port, string app)
    {
      this.host = host;
      this.port = port;
      this.app = app;
    }

    public String URI
    {
      get
      {
        return String.Format("tcp://{0}:{1}", host, port);
      }
    }

    /// <summary>
    /// An exact host and port match wins first; otherwise any address that the host resolves to may
    /// match the connected host, with the port still compared as a string.
    /// </summary>
    public bool IsConfirmed(String connectedHost, String connectedPort)
    {
      if (connectedHost == host && connectedPort == port)
        return true;
      // This makes a DNS lookup on every call; if the name cannot be resolved it returns false.
      IPAddress[] addrs;
      try { addrs = Dns.GetHostAddresses(host); }
      catch (System.Net.Sockets.SocketException) { return false; }
      foreach (IPAddress addr in addrs)
      {
        if ((addr.ToString() == connectedHost) && (connectedPort == port))
          return true;
      }
      return false;
    }
  }
}
