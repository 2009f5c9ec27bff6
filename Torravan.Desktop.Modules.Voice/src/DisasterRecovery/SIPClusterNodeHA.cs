/*
 * Builds up to two cluster nodes, keyed Primary and Backup, from a key-value list and tells which
 * of them a host and port belong to. Initialize reads host-0, port-0 and app-0 for the primary and
 * the matching -1 keys for the backup. A node is added only when both its host and port are
 * present, and its application may stay null. Calling Initialize again first empties the
 * dictionary, and a null list leaves it empty. Every role query goes through isConfirmed, which
 * asks each node's IsConfirmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.Voice.DisasterRecovery
{    
    internal class SIPClusterNodeHA : ISIPClusterNodeHA
    {        
        public enum role { Unknown, Primary, Backup };
        public Dictionary<string, ISIPClusterNode> HANodes { get; private set; }

        public void Reset()
        {
            HANodes.Clear();
        }

        public SIPClusterNodeHA()
        {
            HANodes = new Dictionary<string, ISIPClusterNode>();
        }

        public void Initialize(KeyValueCollection kvlist)
        {            
            string phost = null;
            string bhost = null;
            string pport = null;
            string bport = null;
            string papp = null;
            string bapp = null;
            if (HANodes.Count > 0)
            {
                Reset();
            }
            if (kvlist == null)
            {
                return;
            }
            // Keys other than the six known names are ignored, and each value is taken through
            // ToString.
            foreach (string k in kvlist.Keys)
            {
                switch (k)
                {
                    case "host-0":
                        phost = kvlist[k].ToString();
                        break;
                    case "host-1":
                        bhost = kvlist[k].ToString();
                        break;
                    case "port-0":
                        pport = kvlist[k].ToString();
                        break;
                    case "port-1":
                        bport = kvlist[k].ToString();
                        break;
                    case "app-0":
                        papp= kvlist[k].ToString();
                        break;
                    case "app-1":
                        bapp = kvlist[k].ToString();                        
                        break;
                }
            }
            if(phost != null && pport != null)
            {
                HANodes.Add("Primary",
                    new SIPClusterNode(phost, pport, papp) );
            }
            if(bhost != null && bport != null)
            {                 
                HANodes.Add("Backup",new SIPClusterNode(bhost, bport, bapp) );
            }
        }

        /// <summary>
        /// Primary is checked before Backup, so a host and port confirmed by both nodes count as
        /// Primary. A null argument or an empty dictionary gives Unknown.
        /// </summary>
        private role isConfirmed(string host,string port)
        {
            if (host == null || port == null || HANodes.Count ==0)
            {
                return role.Unknown;
            }
            if (HANodes.Keys.Contains("Primary") && HANodes["Primary"].IsConfirmed(host, port))
            {
                return role.Primary;
            }
            else if (HANodes.Keys.Contains("Backup") && HANodes["Backup"].IsConfirmed(host, port))
            {
                return role.Backup;
            }
            else
            {
                return role.Unknown;
            }
        }

        public bool IsPrimary(string host, string port)
        {            
            return isConfirmed(host, port) == role.Primary;
        }
        public bool IsBackup(string host, string port)
        {
            return isConfirmed(host, port) == role.Backup;
        }
        public bool IsInsideHA(string host, string port)
        {
            role res = isConfirmed(host, port);
            return res.Equals(role.Backup) || res.Equals(role.Primary);            
        }
        /// <summary>
        /// Returns null both when no primary is configured and when its application name is null or
        /// empty.
        /// </summary>
        public string GetPrimaryApplication()
        {            
            if (HANodes.Count > 0 && HANodes.Keys.Contains("Primary"))
            {                
                if (!String.IsNullOrEmpty(HANodes["Primary"].SIPServer ))
                {
                    return HANodes["Primary"].SIPServer;
                }
                
            }
            return null;
        }
        /// <summary>
        /// Returns null when no backup node was configured; otherwise returns that node's URI as
        /// stored.
        /// </summary>
        public string GetBackupURI()
        {
            if (HANodes.Keys.Contains("Backup"))
            {
                return HANodes["Backup"].URI;
            }
            return null;
        }

        

    }
}
