/*
 * Keeps an in-memory repository of outbound chain records, indexed by chain ID, record handle,
 * interaction ID and campaign name, and updated under m_ChainLock. An interaction whose user data
 * carries GSW_CHAIN_ID, either at the top level or inside SharedInformation, updates the matching
 * chain in place or builds a new one from the calling list's field settings. Either way, the
 * handles of the chain's records are then mapped back to that chain. CleanRecord goes the other
 * way: it finds a chain from one record handle, and RemoveChain drops that chain from every index.
 * The file also holds the call-processing port and media-list settings, and registers channel
 * handlers through a HandlerManager resolved under the name "channels".
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Globalization;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Exceptions;
using Torravan.Enterprise.Framework;
using Torravan.Enterprise.Model;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Services.Commons;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;

namespace Torravan.Enterprise.Services
{
  public partial class OutboundService : CustomSubscriber<IEnvelope<IChainRecord>>, IOutboundService
  {

    /// <summary>
    /// Returns the chain stored under chainID, or null. It reads under m_ChainLock, so it never
    /// interleaves with SetChainRecordInChainRepository or RemoveChain changing the same
    /// dictionary.
    /// </summary>
    public IChainRecord GetChainRecordByChainID(int chainID)
    {
      lock (m_ChainLock)
      {
        if (m_Log != null)
          m_Log.Debug(
            string.Format(CultureInfo.InvariantCulture, "[OutboundService] GetChainRecordByChainID({0})", chainID.ToString(CultureInfo.InvariantCulture)));
        // ContainsKey and the indexer run inside the same lock, so the key cannot disappear
        // between the test and the read.
        if (m_ChainRecordByChaindID.ContainsKey(chainID))
        {
          return m_ChainRecordByChaindID[chainID];
        }
        return null;
      }
    }

    /// <summary>
    /// Returns the chain that owns this record handle, or null. Like the chain-ID lookup, this
    /// one is done under m_ChainLock.
    /// </summary>
    public IChainRecord GetChainRecordByRecordID(int recordID)
    {
      lock (m_ChainLock)
      {
      if (m_Log != null)
        m_Log.Debug(
          string.Format(CultureInfo.InvariantCulture, "[OutboundService] GetChainRecordByRecordID({0})", recordID.ToString(CultureInfo.InvariantCulture)));
      if (m_ChainRecordByRecordID.ContainsKey(recordID))
      {
        return m_ChainRecordByRecordID[recordID];
      }
      return null;
      }
    }

    /// <summary>
    /// Inserts or replaces only the chain-ID entry; the record-handle, interaction and campaign
    /// indexes are left untouched. A chain stored only through this method is therefore not found
    /// by GetChainRecordByRecordID or by campaign name.
    /// </summary>
    public void SetChainRecordInChainRepository(IChainRecord data)
    {
      lock (m_ChainLock)
      {
        if (data != null)
        {
          if (m_Log != null)
          {
            // The IsDebugEnabled test keeps the description string from being built when debug
            // logging is off.
            if (m_Log.IsDebugEnabled)
            {
              string strChain;
              strChain = "ChainID=" + data.ChainID.ToString(CultureInfo.InvariantCulture);
              strChain += ", CampaignName=" + (data.CampaignName != null ? data.CampaignName : "<emtpy>");
              strChain += ", CallingListName=" + (data.CallingListName != null ? data.CallingListName : "<unknown>");
              strChain += ", InteractionID=" + (data.InteractionID != null ? data.InteractionID : "<unknown>");
              m_Log.Debug(
                string.Format(CultureInfo.InvariantCulture, "[OutboundService] SetChainRecordInChainRepository({0})", strChain));
            }
          }
          // Update Chain
          if (m_ChainRecordByChaindID.ContainsKey(data.ChainID))
          {
            // When the ID is already present, the last chain written replaces the earlier object.
            m_ChainRecordByChaindID[data.ChainID] = data;
          }
          else
          {
            m_ChainRecordByChaindID.Add(data.ChainID, data);
          }
        }
        else
        {
          // A null argument is logged as an error and nothing is stored.
          if (m_Log != null)
          {
            m_Log.Error(
              string.Format(CultureInfo.InvariantCulture, "Error while processing SetChainRecordInChainRepository of chained record: data is null"));
          }
        }
      }
    }

    /// <summary>
    /// Does nothing for a null record or for a handle that maps to no chain. Otherwise it removes
    /// the whole chain, so the handles of the other records in that chain are unindexed as well.
    /// </summary>
    public void CleanRecord(IRecord dataRecord)
    {
      if (dataRecord != null)
      {
        var chain = GetChainRecordByRecordID(dataRecord.RecordHandle);
        if (chain != null)
        {
          if (m_Log != null)
          {
            if (m_Log.IsDebugEnabled)
            {
              m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "Try to clean Chain of record {0} from the record {1}", chain.ChainID, dataRecord.RecordHandle));
            }
          }
          RemoveChain(chain);
        }
      }
    }

    /// <summary>
    /// Reads the interaction's user data under kUserData and converts it to the enterprise
    /// collection type. It looks for GSW_CHAIN_ID at the top level first and only then inside
    /// SharedInformation, and it always asks for the result to be stored.
    /// </summary>
    private IChainRecord ProcessInteractionWithChainRecord(IInteraction interaction)
    {
      KeyValueCollection eventContent = null;
      // The "as" cast yields null when the user data is not the platform KeyValueCollection type,
      // and that case ends in the "No Attached Data" log.
      var psdkKVC = interaction.Data[kUserData].GetAsPSDKCollection() as Torravan.Platform.Commons.Collections.KeyValueCollection;
      if (psdkKVC != null)
      {
        eventContent = KeyValueCollectionHelper.ConvertToEnterpriseKeyValueCollection(psdkKVC);
      }
      if (eventContent != null)
      {
        // Search if a Chain Record is attached
        if (eventContent["GSW_CHAIN_ID"] != null)
        {
          return ProcessAttachedDataWithChain(interaction, eventContent, true);
        }
        else
        {
          if (eventContent["SharedInformation"] != null)
          {
            // The explicit cast throws InvalidCastException if SharedInformation holds something
            // other than an enterprise KeyValueCollection.
            KeyValueCollection sharedInformation = (KeyValueCollection)eventContent["SharedInformation"];
            return ProcessAttachedDataWithChain(interaction, sharedInformation, true);
          }
          else
          {
            if (m_Log != null)
              m_Log.Info(
                string.Format(CultureInfo.InvariantCulture, "No ChainRecord for interaction [ID] {0}", interaction.Id));
          }
        }
      }
      else
      {
        if (m_Log != null)
          m_Log.Info(
            string.Format(CultureInfo.InvariantCulture, "No Attached Data for interaction [ID] {0}", interaction.Id));
      }
      return null;
    }

    /// <summary>
    /// If attachedData carries a chain ID that is already known, the existing chain is updated with
    /// the new data, interaction and channel, and its current records are re-indexed. Otherwise a
    /// new ChainRecord is built from the calling list's field settings and filled from the data. It
    /// returns null when there is no data or no GSW_CHAIN_ID.
    /// </summary>
    private IChainRecord ProcessAttachedDataWithChain(IInteraction interaction, KeyValueCollection attachedData, bool storeRecord)
    {
      if (attachedData != null)
      {
        // Search if a Chain Record is attached
        if (attachedData["GSW_CHAIN_ID"] != null)
        {
          // check if a chain is already created for the interaction
          var chainID = (int)attachedData["GSW_CHAIN_ID"];
          // This check, and the field updates below it, run under m_ChainLock, so another thread
          // cannot remove the chain in between.
          lock (m_ChainLock)
          {
          // Existing chain: it is updated in place rather than replaced, so every index that
          // already points to this object sees the changes.
          if (m_ChainRecordByChaindID.ContainsKey(chainID))
          {
            // The casts to the concrete ChainRecord throw InvalidCastException if the repository
            // holds any other IChainRecord implementation.
            var chainRecord = m_ChainRecordByChaindID[chainID];
            ((ChainRecord)chainRecord).UpdateManagement(attachedData);
            ((ChainRecord)chainRecord).InteractionID = interaction.Id;
            ((ChainRecord)chainRecord).ActiveChannel = interaction.ActiveChannel;

            // The lock is entered a second time on the same object by the same thread; C# Monitor
            // locks are reentrant, so this does not block.
            lock (m_ChainLock)
            {
              var records = ((ChainRecord)chainRecord).Records;
              if (records != null)
              {
                // Each handle is pointed at this chain, overwriting any earlier mapping. For
                // example, if handle 42 mapped to chain 7 and now arrives in chain 9, lookups for
                // 42 return chain 9.
                foreach (var record in records)
                {
                  var recordLocal = record;
                  if (m_ChainRecordByRecordID.ContainsKey(recordLocal.RecordHandle))
                  {
                    m_ChainRecordByRecordID[recordLocal.RecordHandle] = chainRecord;
                  }
                  else
                  {
                    m_ChainRecordByRecordID.Add(recordLocal.RecordHandle, chainRecord);
                  }
                }
              }
              else
              {
                if (m_Log != null)
                  m_Log.Info(
                    string.Format(CultureInfo.InvariantCulture, "No Records for ChainRecord [ID] {0} of interaction [ID] {1}", chainRecord.ChainID, interaction.Id));
              }
            }

            if (m_Log != null)
              m_Log.Debug(
                string.Format(CultureInfo.InvariantCulture, "Found a ChainRecord for interaction [ID] {0}: Update the Existing ChainRecord is {1}", interaction.Id, chainRecord));
            return chainRecord;
          }
          else
          {
            // New chain: its field definitions come from the settings kept for its calling list.
            var chainRecord = new ChainRecord();
            if (attachedData["GSW_CALLING_LIST"] != null)
            {
              var callingList = (string)attachedData["GSW_CALLING_LIST"];
              // A calling list missing from either settings dictionary yields null here, and that
              // null is passed on to init.
              var customFields = m_CustomFieldsByCallingList.ContainsKey(callingList) ? m_CustomFieldsByCallingList[callingList] : null;
              var systemFields = m_SystemFieldsByCallingList.ContainsKey(callingList) ? m_SystemFieldsByCallingList[callingList] : null;
              if (customFields == null)
              {
                if (m_Log != null)
                  m_Log.Debug(
                    string.Format(CultureInfo.InvariantCulture, "CustomFields are not defined for CallingList [Name] {0} of interaction [ID] {1}: Check OutboundService settings if needed.", callingList, interaction.Id));
              }
              // init runs only when GSW_CALLING_LIST is present; without it an error is logged,
              // and the chain is still filled and stored without field definitions.
              chainRecord.init(customFields, systemFields);
            }
            else
            {
              if (m_Log != null)
                m_Log.Error(
                  string.Format(CultureInfo.InvariantCulture, "Error while processing CallingList of interaction [ID] {0}: No Calling List in AttachedData", interaction.Id));
            }
            chainRecord.InteractionID = interaction.Id;
            // Uses the owner's first device, or null when the owner has none.
            chainRecord.Device = interaction.Owner.Device.GetLength(0) > 0 ? interaction.Owner.Device[0] : null;
            chainRecord.ActiveChannel = interaction.ActiveChannel;

            // The data is converted back to the platform collection type for ProcessRecordData.
            // The ChainID used as the dictionary key below is read after this call.
            chainRecord.ProcessRecordData(KeyValueCollectionHelper.ConvertToPSDKKeyValueCollection(attachedData));

            // With storeRecord false, the chain is returned but no dictionary refers to it.
            if (storeRecord)
            {
              lock (m_ChainLock)
              {
                // Create an entry in dictionaries
                m_ChainRecordByInteractionID.Add(interaction.Id, chainRecord);
                // Interaction and chain entries are added with Add, while record handles below use
                // overwrite-or-add. The campaign index is not filled on this path.
                m_ChainRecordByChaindID.Add(chainRecord.ChainID, chainRecord);

                var records = chainRecord.Records;
                if (records != null)
                {
                  foreach (var record in records)
                  {
                    var recordLocal = record;
                    if (m_ChainRecordByRecordID.ContainsKey(recordLocal.RecordHandle))
                    {
                      m_ChainRecordByRecordID[recordLocal.RecordHandle] = chainRecord;
                    }
                    else
                    {
                      m_ChainRecordByRecordID.Add(recordLocal.RecordHandle, chainRecord);
                    }
                  }
                }
                else
                {
                  if (m_Log != null)
                    m_Log.Info(
                      string.Format(CultureInfo.InvariantCulture, "No Records for ChainRecord [ID] {0} of interaction [ID] {1}", chainRecord.ChainID, interaction.Id));
                }
              }
            }

            if (m_Log != null)
              m_Log.Debug(
                string.Format(CultureInfo.InvariantCulture, "Created a ChainRecord for interaction [ID] {0}: New ChainRecord is {1}", interaction.Id, chainRecord));
            return chainRecord;
          }
          }
        }
        else
        {
          if (m_Log != null)
            m_Log.Info(
              string.Format(CultureInfo.InvariantCulture, "No ChainRecord for interaction [ID] {0}", interaction.Id));
        }
      }
      else
      {
        if (m_Log != null)
          m_Log.Info(
            string.Format(CultureInfo.InvariantCulture, "No Attached Data for interaction [ID] {0}", interaction.Id));
      }
      return null;
    }

    /// <summary>
    /// Returns a new array of the chains filed under the campaign, or null (not an empty array)
    /// when the campaign name is unknown.
    /// </summary>
    public IChainRecord[] GetChainRecordsByCampaignName(string campaignName)
    {
      if (m_Log != null)
        m_Log.Debug(
          string.Format(CultureInfo.InvariantCulture, "[OutboundService] GetChainRecordsByCampaignName({0})", campaignName));
      if (m_ChainRecordByCampaignName.ContainsKey(campaignName))
      {
        var records = m_ChainRecordByCampaignName[campaignName];
        var retval = records.Values;
        return retval.ToArray();
      }
      return null;
    }

    /// <summary>
    /// Removes the chain from all four indexes, with each removal guarded by ContainsKey, so
    /// entries that are already gone are skipped and a repeated call only logs again. A null chain
    /// is logged at info level and otherwise ignored.
    /// </summary>
    public void RemoveChain(IChainRecord chain)
    {
      lock (m_ChainLock)
      {
        if (chain != null)
        {
          if (m_Log != null)
          {
            if (m_Log.IsDebugEnabled)
            {
              string strChain;
              strChain = "ChainID=" + chain.ChainID.ToString(CultureInfo.InvariantCulture);
              strChain += ", CampaignName=" + (chain.CampaignName != null ? chain.CampaignName : "<emtpy>");
              strChain += ", CallingListName=" + (chain.CallingListName != null ? chain.CallingListName : "<unknown>");
              strChain += ", InteractionID=" + (chain.InteractionID != null ? chain.InteractionID : "<unknown>");
              m_Log.Debug(
                string.Format(CultureInfo.InvariantCulture, "[OutboundService] RemoveChain({0})", strChain));
            }
          }
          // Remove item from InteractionRecord Dictionary
          if (chain.InteractionID != null)
          {
            if (m_ChainRecordByInteractionID.ContainsKey(chain.InteractionID))
            {
              m_ChainRecordByInteractionID.Remove(chain.InteractionID);
            }
          }
          // Remove item from Record Dictionary
          if (chain.Records != null && chain.Records.Count > 0)
          {
            // Only handles listed in the chain's current Records are removed; a handle that the
            // chain no longer lists stays mapped to it.
            foreach (var record in chain.Records)
            {
              if (m_ChainRecordByRecordID.ContainsKey(record.RecordHandle))
              {
                m_ChainRecordByRecordID.Remove(record.RecordHandle);
              }
            }
          }
          // Remove item from Campaign Dictionary
          if (chain.CampaignName != null)
          {
            if (m_ChainRecordByCampaignName.ContainsKey(chain.CampaignName))
            {
              // The campaign's inner dictionary is keyed by chain ID; the campaign key itself
              // stays even once its last chain has been removed.
              var records = m_ChainRecordByCampaignName[chain.CampaignName];
              if (records.ContainsKey(chain.ChainID))
              {
                records.Remove(chain.ChainID);
              }
            }
          }
          // Remove item from Chain Dictionary
          if (m_ChainRecordByChaindID.ContainsKey(chain.ChainID))
          {
            m_ChainRecordByChaindID.Remove(chain.ChainID);
          }
        }
        else
        {
          if (m_Log != null)
            m_Log.Info(
              string.Format(CultureInfo.InvariantCulture, "RemoveChain: Chain parameter is null"));
        }
      }
    }

    /// <summary>
    /// Stores the caller's collection reference as given; GetASMCallProcessingPort returns that
    /// same reference.
    /// </summary>
    public void SetASMCallProcessingPort(ICollection<string> asmCPPs)
    {
      m_ASMCPPs = asmCPPs;
    }

    public ICollection<string> GetASMCallProcessingPort()
    {
      return m_ASMCPPs;
    }

    /// <summary>
    /// Returns the element at index, or null when the array is null or the index is past the end. A
    /// negative index is not caught and throws IndexOutOfRangeException.
    /// </summary>
    private object GetIndex(Object[] list, int index)
    {
      if (list != null)
        return (list.GetLength(0) > index) ? list[index] : null;

      return null;
    }

    /// <summary>
    /// Returns the same collection reference that was last passed to SetOutboundMediaList.
    /// </summary>
    public ICollection<string> GetOutboundMediaList()
    {
      return m_OutboundMedialist;
    }
    
    public void SetOutboundMediaList(ICollection<string> mediaList)
    {
      m_OutboundMedialist = mediaList;
    }

    #region IChannelMonitor
        
    /// <summary>
    /// Resolves the HandlerManager registered as "channels" on every call and keeps it in
    /// m_channels. If none resolves, only an error is logged and the handler is not registered.
    /// </summary>
    void AddHandler<T>(IClientChannel channel, Action<T> handler)
    {
      m_channels = Resolve(typeof(HandlerManager), "channels") as HandlerManager;
      if (m_channels != null)
      {
        m_channels.AddHandler(channel, handler);
      }
      else
      {
        if (m_Log != null)
          m_Log.Error(
            string.Format(CultureInfo.InvariantCulture,
              "Service '{0}' No channels context found. Cannot register handler {1} with channel [Name] {2} (FQN={3})",
              m_Name, handler.ToString(), channel.Name, channel.FQName));
      }
    }

    /// <summary>
    /// After removing the handler, it drops the channel once the manager reports it can be removed.
    /// It also unregisters the handler from the preview-interaction subscriber once the manager
    /// reports that subscriber can be removed.
    /// </summary>
    void RemoveHandler(IClientChannel channel, Action<IEnvelope<IChainRecord>> handler)
    {
      m_channels = Resolve(typeof(HandlerManager), "channels") as HandlerManager;
      if (m_channels != null)
      {
        m_channels.RemoveHandler(channel, handler);
        if (m_channels.CanRemoveChannel(channel))
        {
          RemoveChannel(channel);
        }
        if (m_channels.CanRemoveClientSubscriber(handler))
        {
          ((IServiceSubscriber<IEnvelope<IChainRecord>>)m_eventIOutboundPreviewInteractionSubscriber).Unregister(handler);
        }
      }
      else
      {
        if (m_Log != null)
          m_Log.Error(
            string.Format(CultureInfo.InvariantCulture,
              "Service '{0}' No channels context found. Cannot unregister handler {1} from channel [Name] {2} (FQN={3})",
              m_Name, handler.ToString(), channel.Name, channel.FQName));
      }
    }

    /// <summary>
    /// Returns the first channel whose protocol name, upper-cased, is INTERACTIONSERVER or TSERVER,
    /// in the enumeration order of Channels.Values. When both are present, whichever comes first
    /// wins, and null is returned when there is neither. The cast throws if a protocol does not
    /// implement IProtocolDescriptionSupport.
    /// </summary>
    private IClientChannel SearchChannel(IInteraction interaction)
    {
      IClientChannel channel = null;
      if (interaction != null)
      {
        if (interaction.Channels != null && interaction.Channels.Values != null)
        {
          foreach (var channelvalue in interaction.Channels.Values)
          {
            if (((IProtocolDescriptionSupport)channelvalue.Protocol).ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
            {
              channel = channelvalue;
              break;
            }
            if (((IProtocolDescriptionSupport)channelvalue.Protocol).ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
            {
              channel = channelvalue;
              break;
            }
          }
        }
      }
      return channel;
    }
    #endregion
  }

}
