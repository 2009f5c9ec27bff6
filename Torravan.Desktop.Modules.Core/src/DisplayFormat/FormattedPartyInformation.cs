/*
 * Base for party format objects that follow one interaction. Assigning RelatedInteraction switches
 * ConfigManager to that interaction's contextual config, subscribes to its events, and copies its
 * attached data into UserData under keys prefixed "AttachedData.". Later interaction events with a
 * key-value change, state change or refresh reason sync that copy again.
 */
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Enterprise.Model.ComponentModel;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
	abstract class FormattedPartyInformation : FormattedObject, IFormattedPartyInformation
	{
		private IInteraction relatedInteraction;

		/// <summary>
		/// Nothing is linked at construction, so UserData holds no attached data until
		/// RelatedInteraction is set.
		/// </summary>
		public FormattedPartyInformation(IConfigManager configManager) : base(configManager)
		{
		}

		public override void Release()
		{
			if (relatedInteraction != null)
			{
				// Goes through the setter so the event handler is removed. Assigning null leaves
				// UserData and ConfigManager as they are.
				RelatedInteraction = null;
			}
			base.Release();
		}


		/// <summary>
		/// Write-only. Setting the same instance again does nothing, so it neither re-subscribes
		/// nor refreshes.
		/// </summary>
		public IInteraction RelatedInteraction
		{
			set
			{
				if (value != relatedInteraction)
				{
					if (relatedInteraction != null)
					{
						relatedInteraction.InteractionEvent -= relatedInteraction_InteractionEvent;
					}
					relatedInteraction = value;
					if (relatedInteraction != null)
					{
						relatedInteraction.InteractionEvent += relatedInteraction_InteractionEvent;
						// Switched before the refresh, so the refresh already runs under the
						// interaction's contextual configuration.
						ConfigManager = relatedInteraction.ContextualConfigManager;
						OnRefreshAttachedData();
					}
				}
			}
		}

		void relatedInteraction_InteractionEvent(object sender, InteractionEventArgs e)
		{
		    var interaction = e.ESDKInteraction;
		    // Events without an ESDK interaction are ignored. A refresh follows only when the
		    // reason includes at least one of KVChanged, StateChanged or Refresh.
		    if (interaction != null)
			if ((interaction.Header.CurrentContext.Reason & (BrokerActionReasonFlag.KVChanged| BrokerActionReasonFlag.StateChanged| BrokerActionReasonFlag.Refresh)) != 0)
			{
				    OnRefreshAttachedData();
			    
			}
		}

		/// <summary>
		/// Syncs the "AttachedData." entries in UserData with the interaction's key-value
		/// collection. Existing entries are updated, or removed when their value comes back null,
		/// and keys not yet present are added. For example, with UserData holding AttachedData.A =
		/// "1" and the collection holding A = "3" and C = "4", A becomes "3", C is left in
		/// keysToAdd and then stored as AttachedData.C = "4".
		/// </summary>
		public void OnRefreshAttachedData()
		{
			if (relatedInteraction != null)
			{
			    try
			    {
			        var kvc = relatedInteraction.GetAllAttachedData();
			        // A null collection leaves UserData untouched.
			        if (kvc == null)
			            return;

			        // Starts with every key and is trimmed by the first loop, so only new keys
			        // remain for the second loop.
			        ArrayList keysToAdd = new ArrayList(kvc.AllKeys);
                    const string attachedDataPrefix = "AttachedData.";
			        string itemKey = "";

                    string[] userDataKeys = UserData.Keys.ToArray(); // Need copy to prevent change during the iteration
			        foreach (string key in userDataKeys)
			        {
                        if (key.StartsWith(attachedDataPrefix))
                        {
                            string actualKey = key.Substring(attachedDataPrefix.Length);
                            string value = kvc.GetAsString(actualKey);
                            if (value == null)
                            {
                                UserData.Remove(key);
                                continue;
                            }
                            // Writes only when the value differs, which avoids needless updates
                            // for unchanged entries.
                            if (value != UserData[key])
                            {
                                UserData[key] = value;
                            }
                            keysToAdd.Remove(actualKey);
                        }
			        }

			        // Keys whose value is null are not added.
			        foreach (string toAdd in keysToAdd)
			        {
                        string value = kvc.GetAsString(toAdd);
				        if (value != null)
				        {
                            itemKey = attachedDataPrefix + toAdd;
                            UserData[itemKey] = value;
				        }
			        }
			    }
			    catch (Exception ex)
			    {
			        // Any failure during the sync is caught here, so it does not propagate to the
			        // interaction event that triggered it.
			        Console.WriteLine("FormattedPartyInformation OnRefreshAttachedData Exception",ex);
			    }
			}
		}
	}
}
