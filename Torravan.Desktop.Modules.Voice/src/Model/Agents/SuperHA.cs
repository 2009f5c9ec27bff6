/*
 * Keeps an ordered list of the T-Server applications attached to one switch and rotates among them
 * when a server must be replaced. Initialize takes the switch of a given DN and scans the
 * connected applications for T-Servers whose CONN_INFO/CFGSwitch section names that switch. It
 * stores them under keys 0, 1, 2 in discovery order and remembers the switch's configured T-Server
 * as the preferred position. TServer returns the entry at that position and SuperSwitchover
 * advances it cyclically, so Initialize must run before either gives a result.
 */
using System.Linq;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Voice.Model.Agents
{
  using Torravan.Platform.Configuration.Protocols.Types;

  /// <summary>
  /// SIP Super HA: Single-Switch  - MultiSIPServer, Alternate-Mode
  /// </summary>
  internal class SuperHA : ISuperHA
  {
    private readonly IConfigurationService configurationService;
    /// <summary>
    /// Keys are consecutive indexes from 0, so TServerList[n] is a lookup by position; the TServer
    /// setter keeps this by appending at key Count.
    /// </summary>
    private SortedList<int, CfgApplication> TServerList;
    private CfgSwitch cfgSwitch;
    private ILogger log;
    /// <summary>
    /// Index of the server in use. It stays 0 when the switch has no configured T-Server or that
    /// server is not among those found, so the first one found is used.
    /// </summary>
    private int preferredPosition;

    public CfgApplication[] SIPServerList { get { return TServerList.Values.ToArray(); }}

    public SuperHA(IConfigurationService configurationService, ILogger log)
    {
      this.log = log;
      this.configurationService = configurationService;
      TServerList = new SortedList<int, CfgApplication>();
      preferredPosition = 0;
    }

    /// <summary>
    /// Initializes SIP Server List.
    /// </summary>
    /// <param name="dn">Any DN connected to the SIP Server</param>
    public void Initialize(CfgDN dn)
    {
      //Obtains switch
      cfgSwitch = dn.Switch;
      // Next key to assign; it advances only when a matching server is added.
      int i = 0;
      var preferredTServer = cfgSwitch.TServer;

      log.DebugFormat("SingleSwitch-MultiSIPServer DN@Switch: {0}@{1}", dn.Number, cfgSwitch.Name);
      foreach (var app in configurationService.ReadableConnectedApplications)
      {
        if (app.Type == CfgAppType.CFGTServer)
        {
          //Obtains CONN_INFO connected switch's section
          //CONN_INFO->CFGSwitch->
          var conn_info = (KeyValueCollection)app.FlexibleProperties["CONN_INFO"];
          if (conn_info != null)
          {
            var cKeys = (KeyValueCollection)conn_info["CFGSwitch"];
            if (cKeys == null) continue;

            // Each key of the CFGSwitch section is parsed as a switch DBID and looked up;
            // int.Parse throws on a non-numeric key.
            foreach (string item in cKeys.AllKeys)
            {
              //Retrieve connected switch object
              var query = new CfgSwitchQuery { Dbid = int.Parse(item) };
              var confSwitch = configurationService.RetrieveObject<CfgSwitch>(query);
              //Compare DN.Switch and retrieved switch
              if (confSwitch!= null)
              {
                if (confSwitch == cfgSwitch)
                {
                  log.DebugFormat("Found TServer {0}", app.Name);
                  TServerList.Add(i, app);
                  if (preferredTServer != null && app == preferredTServer)
                  {
                    preferredPosition = i;
                  }
                  i++;
                }
              }
              else
              {
                log.ErrorFormat("For TServer {0} no switch found, TServer Tenant {1}", app.Name, app.Tenants.ToString());
              }

              
            }
          }
        }
      }

      if (TServerList.Count > 0)
      {
        if (preferredTServer != null)
        {
          log.DebugFormat("[SuperHA]TServer {0} will be used as preferred", TServerList[preferredPosition].Name);
        }
        else
        {
          log.DebugFormat("[SuperHA]First found TServer ({0}) will be used as preferred", TServerList[preferredPosition].Name);
        }
      }
      else
      {
        log.ErrorFormat("[SuperHA]No Tservers linked to the switch {0} found", cfgSwitch.Name );
      }
    }

    /// <summary>
    /// Switchover SIP Server. 
    /// Returns SIP Server to be used instead to the old one
    /// </summary>
    /// <returns>SIP Server application</returns>
    public CfgApplication SuperSwitchover()
    {
      if (TServerList == null || TServerList.Count == 0)
      {
        return null;
      }

      // With a single server it is returned without moving the position.
      if (TServerList.Count == 1)
      {
        return TServerList[0];
      }

      log.DebugFormat("[SuperHA] Alternate: Old TServer: {0}", TServerList[preferredPosition].Name);
        
        
      
      // Wraps to the start after the last entry: with three servers, position 2 moves to 0 and
      // position 0 moves to 1.
      if (preferredPosition >= TServerList.Count - 1)
      {
        preferredPosition = 0;
      }
      else
      {
        preferredPosition++;
      }

      log.DebugFormat("[SuperHA] Alternate: New TServer: {0}", TServerList[preferredPosition].Name);
      return TServerList[preferredPosition];
    }

    public CfgApplication TServer
    {
      get
      {
        if (TServerList.Count > 0)
        {
          return TServerList[preferredPosition];
        }

        return null;
      }
      set { TServerList.Add(TServerList.Count, value); }
    }
  }
}
