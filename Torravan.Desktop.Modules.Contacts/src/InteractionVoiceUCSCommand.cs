/*
 * Records on a contact in the contact server which agent last handled an interaction. The base
 * command resolves a child logger from the Unity container, and its Execute returns false. The
 * derived command overrides Execute: it takes the interaction from the parameters, resolves the
 * agent and the contact server protocol, picks a media type and an option section, and checks the
 * options. When enabled, it reads the general and per-media employee id and timestamp attributes
 * in one request. It then sends one update that inserts the missing attributes and updates the
 * present ones, leaving the previous values on the interaction.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Microsoft.Practices.Unity;
using System.Collections.Generic;

using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Core.Model.Interactions;

using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

namespace Torravan.Desktop.Modules.Contacts
{
  /// <summary>
  /// Base for the UCS callback commands: it holds the container, a child logger and the contact
  /// history, and by default does nothing and lets the chain continue.
  /// </summary>
  internal class InteractionVoiceUCSCommand : IElementOfCommand
  {
    /// <summary>
    /// Kept so subclasses can resolve services such as the agent and contact handling when Execute
    /// runs, not at construction.
    /// </summary>
    protected readonly IUnityContainer container;
    /// <summary>
    /// Not readonly because the constructor assigns it twice: first the resolved logger, then its
    /// child.
    /// </summary>
    protected ILogger log;
    protected readonly IContactHistoric contactHistory;

    /// <summary>
    /// The container must be able to resolve ILogger when a command is built, because the logger is
    /// fetched here rather than on first use.
    /// </summary>
    public InteractionVoiceUCSCommand(IUnityContainer container, IContactHistoric contactHistory)
    {
      this.container = container;
      this.log = container.Resolve<ILogger>();
      this.contactHistory = contactHistory;
      // The child logger replaces the resolved one so every entry is tagged with this command
      // name.
      this.log = log.CreateChildLogger("InteractionVoiceUCSCommand");
    }

    /// <summary>
    /// Has no default, so it stays null until whoever builds the chain sets it.
    /// </summary>
    public virtual string Name { get; set; }

    /// <summary>
    /// The parameters and progress updater are ignored here; subclasses override this to do real
    /// work.
    /// </summary>
    public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
    {
      return false;
    }
  }

  /// <summary>
  /// Records on the contact the agent who handled this interaction, both overall and per media
  /// type, if the options enable it.
  /// </summary>
  internal class SetLastCalledAgentUCSCommand : InteractionVoiceUCSCommand
  {
    /// <summary>
    /// These general names carry no media suffix, so every media type writes the same pair; they
    /// are written on each run alongside the per-media pair.
    /// </summary>
    private const string LAST_CALLED_AGENT_EMPLOYEE_ID = "LastCalledAgent_EmployeeID";
    private const string LAST_CALLED_AGENT_TIMESTAMP = "LastCalledAgent_TimeStamp";
    /// <summary>
    /// The per-media attribute names get the media type appended, for example LCA_EmplID_voice.
    /// </summary>
    private const string LCA_EMPL_ID = "LCA_EmplID";
    private const string LCA_TIMESTAMP = "LCA_TimeStamp";

    public SetLastCalledAgentUCSCommand(IUnityContainer container, IContactHistoric contactHistory)
      : base(container, contactHistory)
    {
    }

    /// <summary>
    /// Every exit returns false; the work is a side effect on the contact's attributes and on the
    /// interaction's LastCalledAgentInfo.
    /// </summary>
    public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
    {
      log.Info("SetLastCalledAgentUCSCommand");

      // The as-cast gives null when the stored value is not an IInteraction, and the else branch
      // below logs that case.
      var interaction = parameters.TryGetValue("CommandParameter") as IInteraction;

      // Without a Contact.Id in the user data there is no contact to update, so nothing is
      // written.
      if ((interaction != null) && (interaction.UserData != null) && interaction.UserData.ContainsKey("Contact.Id"))
      {
        var mediaType = "";
        var optionSectionName = "";

        // A Contact.Id value that is not a string becomes null here and, like an empty string,
        // skips all the work below without a log entry.
        var contactId = interaction.UserData["Contact.Id"] as string;

        if (!string.IsNullOrEmpty(contactId))
        {
          // The agent supplies the tenant DBID and employee ID that are written, so without it
          // there is nothing to record.
          var agent = container.Resolve<Core.Model.Agents.IAgent>();
          if (agent == null)
          {
            log.Debug("Agent is null. Do nothing");
            return false;
          }

          var contactHandling = container.Resolve<IContactHandling>();
          if (contactHandling == null)
          {
            log.Debug("ContactHandling is null. Do nothing");
            return false;
          }

          var ucsProtocol = contactHandling.GetProtocol();
          if (ucsProtocol == null)
          {
            log.Debug("UCSProtocol is null. Do nothing");
            return false;
          }

          // get MediaType
          if (interaction.IsOutboundASM || interaction.HasOutboundChainRecord)
          {
            mediaType = "voice";
            optionSectionName = "voice-campaign";
          }
          else if (interaction.Type == "InteractionVoice")
          {
            mediaType = "voice";
            optionSectionName = mediaType;
          }
          else if ((interaction.EntrepriseInteractionCurrent != null) && (interaction.EntrepriseInteractionCurrent.IdType.MediaType == Torravan.Enterprise.Model.Interaction.MediaContentType.Multimedia))
          {
            mediaType = interaction.EntrepriseInteractionCurrent.IdType.SubMediaType;
            optionSectionName = mediaType;
          }
          // This catches interactions that match none of the branches above, and multimedia
          // interactions whose SubMediaType is empty.
          if (string.IsNullOrEmpty(mediaType))
          {
            log.Debug("MediaType is null. Do nothing");
            return false;
          }

          // Check options.
          var val = false;

          // The per-media option wins; the general last-called-agent option is used only when the
          // per-media one is absent.
          var contactLastCalledAgentMediaEnable = ContactsOptions.GetContextualInstance(interaction).ContactLastCalledAgentMediaEnable(optionSectionName);
          if (!contactLastCalledAgentMediaEnable.HasValue)// if option is not found
          {
            val = ContactsOptions.GetContextualInstance(interaction).ContactLastCalledAgentEnable;
            log.DebugFormat("LCAMedia not set neither in strategy, nor in options. Use LastCalledAgent instead: {0}", val);
          }
          else
          {
            val = contactLastCalledAgentMediaEnable.Value;
            log.DebugFormat("LCAMedia found. Value is : {0}", val);
          }

          // Example: with no per-media option for voice-campaign and the general option true, val
          // is true and the four attributes are written. With the per-media option set to false,
          // nothing is written whatever the general option says.
          if (val == true)
          {
            // The attributes are keyed by mediaType, not by optionSectionName.
            SetLastCalledAgent(ucsProtocol, interaction, contactId, agent.Tenant.DBID, agent.ConfPerson.EmployeeID, mediaType);
          }
        }
      }
      else
      {
        if (interaction == null)
        {
          log.Debug("Interaction is null. Do nothing");
          return false;
        }

        // This also covers a null UserData; the method then falls through to the final return.
        log.Debug("Interaction.UserData does not contain contactId information. So, impossible to know for which contact the LCA information should be set");
      }

      // Always false, so failing to record the last called agent never stops the chain.
      return false;
    }

    /// <summary>
    /// Reads the four current attributes, then inserts the ones the contact lacks and updates the
    /// ones that exist by their attribute id, all in a single update request.
    /// </summary>
    private void SetLastCalledAgent(IProtocol ucsProtocol, IInteraction interaction, string contactId, int tenantDBID, string employeeID, string mediaType)
    {
      // Each attribute has an id and a value. An empty id means the contact lacks it and it will
      // be inserted. A value becomes null when the attribute exists but carries no value.
      var currentLastCalledAgentEmployeeId = "";
      var currentLastCalledAgentEmployeeIdAttrId = "";
      var currentLastCalledAgentMediaEmployeeId = "";
      var currentLastCalledAgentMediaEmployeeIdAttrId = "";
      var currentLastCalledAgentTimestamp = "";
      var currentLastCalledAgentMediaTimestamp = "";
      var currentLastCalledAgentTimestampAttrId = "";
      var currentLastCalledAgentMediaTimestampAttrId = "";

      // The suffix is the media type chosen in Execute, so voice yields LCA_TimeStamp_voice for
      // the timestamp.
      var lcaEmplId = string.Format("{0}_{1}", LCA_EMPL_ID, mediaType);
      var lcaTimestamp = string.Format("{0}_{1}", LCA_TIMESTAMP, mediaType);

      log.DebugFormat("SetLastCalledAgent - ContactId={0} - TenantDBID={1} - EmployeeId={2} - MediaType={3}", contactId, tenantDBID, employeeID, mediaType);

      // A fresh info object is set even when the read fails, so stale values from an earlier call
      // never remain.
      interaction.LastCalledAgentInfo = new LastCalledAgentInformation();

      var getAttributesRequest = new RequestGetAttributes();
      getAttributesRequest.ContactId = contactId;

      // All four names, general and per-media, are fetched in one round trip.
      var attributeListToGet = new StringList();
      attributeListToGet.Add(LAST_CALLED_AGENT_EMPLOYEE_ID);
      attributeListToGet.Add(lcaEmplId);
      attributeListToGet.Add(LAST_CALLED_AGENT_TIMESTAMP);
      attributeListToGet.Add(lcaTimestamp);
      getAttributesRequest.AttributeList = attributeListToGet;

      // Any reply that is not EventGetAttributes becomes null, which is treated the same as a
      // contact with none of the four attributes.
      var getAttributesResult = ucsProtocol.Request(getAttributesRequest) as EventGetAttributes;

      // With no attributes returned, every attribute id stays empty and all four values are
      // inserted.
      if ((getAttributesResult != null) && (getAttributesResult.Attributes != null) && getAttributesResult.Attributes.Count > 0)
      {
        // The four tests are separate ifs rather than else-ifs. If the reply carries the same name
        // twice, the later header overwrites the earlier values.
        foreach (AttributesHeader atr in getAttributesResult.Attributes)
        {
          if (atr.AttrName == LAST_CALLED_AGENT_EMPLOYEE_ID && atr.AttributesInfoList != null)
          {
            // The primary value is preferred; otherwise the first entry in the list is used.
            if (atr.AttributesInfoList.Primary != null)
            {
              // The id is captured even when the value is null, so an attribute that exists with
              // no value is updated rather than inserted, while the interaction gets an empty
              // string for it.
              currentLastCalledAgentEmployeeIdAttrId = atr.AttributesInfoList.Primary.AttrId;

              if (atr.AttributesInfoList.Primary.AttrValue != null)
                currentLastCalledAgentEmployeeId = atr.AttributesInfoList.Primary.AttrValue.StringValue;
              else
                currentLastCalledAgentEmployeeId = null;
            }
            else if (atr.AttributesInfoList.Count > 0)
            {
              currentLastCalledAgentEmployeeIdAttrId = atr.AttributesInfoList[0].AttrId;

              if (atr.AttributesInfoList[0].AttrValue != null)
                currentLastCalledAgentEmployeeId = atr.AttributesInfoList[0].AttrValue.StringValue;
              else
                currentLastCalledAgentEmployeeId = null;
            }
          }
          // The per-media employee id is read with the same primary-then-first selection as the
          // general one.
          if (atr.AttrName == lcaEmplId && atr.AttributesInfoList != null)
          {
            if (atr.AttributesInfoList.Primary != null)
            {
              currentLastCalledAgentMediaEmployeeIdAttrId = atr.AttributesInfoList.Primary.AttrId;

              if (atr.AttributesInfoList.Primary.AttrValue != null)
                currentLastCalledAgentMediaEmployeeId = atr.AttributesInfoList.Primary.AttrValue.StringValue;
              else
                currentLastCalledAgentMediaEmployeeId = null;
            }
            else if (atr.AttributesInfoList.Count > 0)
            {
              currentLastCalledAgentMediaEmployeeIdAttrId = atr.AttributesInfoList[0].AttrId;

              if (atr.AttributesInfoList[0].AttrValue != null)
                currentLastCalledAgentMediaEmployeeId = atr.AttributesInfoList[0].AttrValue.StringValue;
              else
                currentLastCalledAgentMediaEmployeeId = null;
            }
          }
          // The general timestamp is read as the raw stored string; it is not parsed or
          // reformatted.
          if (atr.AttrName == LAST_CALLED_AGENT_TIMESTAMP && atr.AttributesInfoList != null)
          {
            if (atr.AttributesInfoList.Primary != null)
            {
              currentLastCalledAgentTimestampAttrId = atr.AttributesInfoList.Primary.AttrId;

              if (atr.AttributesInfoList.Primary.AttrValue != null)
                currentLastCalledAgentTimestamp = atr.AttributesInfoList.Primary.AttrValue.StringValue;
              else
                currentLastCalledAgentTimestamp = null;
            }
            else if (atr.AttributesInfoList.Count > 0)
            {
              currentLastCalledAgentTimestampAttrId = atr.AttributesInfoList[0].AttrId;

              if (atr.AttributesInfoList[0].AttrValue != null)
                currentLastCalledAgentTimestamp = atr.AttributesInfoList[0].AttrValue.StringValue;
              else
                currentLastCalledAgentTimestamp = null;
            }
          }
          // The per-media timestamp follows the same selection, so the two timestamps can come
          // from different stored entries.
          if (atr.AttrName == lcaTimestamp && atr.AttributesInfoList != null)
          {
            if (atr.AttributesInfoList.Primary != null)
            {
              currentLastCalledAgentMediaTimestampAttrId = atr.AttributesInfoList.Primary.AttrId;

              if (atr.AttributesInfoList.Primary.AttrValue != null)
                currentLastCalledAgentMediaTimestamp = atr.AttributesInfoList.Primary.AttrValue.StringValue;
              else
                currentLastCalledAgentMediaTimestamp = null;
            }
            else if (atr.AttributesInfoList.Count > 0)
            {
              currentLastCalledAgentMediaTimestampAttrId = atr.AttributesInfoList[0].AttrId;

              if (atr.AttributesInfoList[0].AttrValue != null)
                currentLastCalledAgentMediaTimestamp = atr.AttributesInfoList[0].AttrValue.StringValue;
              else
                currentLastCalledAgentMediaTimestamp = null;
            }
          }
        }
      }

      // Each of the four headers lands in either the insert or the update list, and the delete
      // list is sent empty. For example, on a contact that already has the general pair but is now
      // handled in a new media, two attributes are updated and two are inserted.
      var updateAttributesRequest = new RequestUpdateAttributes();
      updateAttributesRequest.ContactId = contactId;
      updateAttributesRequest.TenantId = tenantDBID;

      updateAttributesRequest.InsertAttributes = new AttributesList();
      updateAttributesRequest.DeleteAttributes = new DeleteAttributesList();
      updateAttributesRequest.UpdateAttributes = new AttributesList();

      // Each header holds a single entry at index 0 with the new value; the same object goes into
      // whichever list the attribute id selects.
      var tmpLastCalledAgentAttributeHeader = new AttributesHeader();
      tmpLastCalledAgentAttributeHeader.AttrName = LAST_CALLED_AGENT_EMPLOYEE_ID;
      tmpLastCalledAgentAttributeHeader.AttributesInfoList = new AttributesInfoList();
      var tmpLastCalledAgentAttributeInfo = new AttributesInfo();
      tmpLastCalledAgentAttributeInfo.AttrValue = new StringBinary(employeeID);
      tmpLastCalledAgentAttributeInfo.Description = "";
      tmpLastCalledAgentAttributeInfo.AttrIndex = 0;
      tmpLastCalledAgentAttributeHeader.AttributesInfoList.Add(tmpLastCalledAgentAttributeInfo);
      // An empty attribute id means the contact has no such attribute yet, so it must be inserted
      // rather than updated.
      if (string.IsNullOrEmpty(currentLastCalledAgentEmployeeIdAttrId))
      {
        interaction.LastCalledAgentInfo.EmployeeId = "";
        updateAttributesRequest.InsertAttributes.Add(tmpLastCalledAgentAttributeHeader);
      }
      else
      {
        // Only the update path sets AttrId, so an insert carries no id and the existing entry is
        // targeted only when one was read.
        tmpLastCalledAgentAttributeInfo.AttrId = currentLastCalledAgentEmployeeIdAttrId;
        // The interaction keeps the previous agent, not the new one, so listeners can see who
        // handled the contact before.
        interaction.LastCalledAgentInfo.EmployeeId = currentLastCalledAgentEmployeeId == null ? "" : currentLastCalledAgentEmployeeId;// Keep the old value for response
        updateAttributesRequest.UpdateAttributes.Add(tmpLastCalledAgentAttributeHeader);
      }

      var tmpLastCalledAgentMediaAttributeHeader = new AttributesHeader();
      tmpLastCalledAgentMediaAttributeHeader.AttrName = lcaEmplId;
      tmpLastCalledAgentMediaAttributeHeader.AttributesInfoList = new AttributesInfoList();
      var tmpLastCalledAgentMediaAttributeInfo = new AttributesInfo();
      tmpLastCalledAgentMediaAttributeInfo.AttrValue = new StringBinary(employeeID);
      tmpLastCalledAgentMediaAttributeInfo.Description = "";
      tmpLastCalledAgentMediaAttributeInfo.AttrIndex = 0;
      tmpLastCalledAgentMediaAttributeHeader.AttributesInfoList.Add(tmpLastCalledAgentMediaAttributeInfo);
      // This decision is made independently of the general one, so the general pair may be updated
      // while the per-media pair is inserted.
      if (string.IsNullOrEmpty(currentLastCalledAgentMediaEmployeeIdAttrId))
      {
        interaction.LastCalledAgentInfo.MediaEmployeeId = "";
        updateAttributesRequest.InsertAttributes.Add(tmpLastCalledAgentMediaAttributeHeader);
      }
      else
      {
        interaction.LastCalledAgentInfo.MediaEmployeeId = currentLastCalledAgentMediaEmployeeId == null ? "" : currentLastCalledAgentMediaEmployeeId;// Keep the old value for response
        tmpLastCalledAgentMediaAttributeInfo.AttrId = currentLastCalledAgentMediaEmployeeIdAttrId;
        updateAttributesRequest.UpdateAttributes.Add(tmpLastCalledAgentMediaAttributeHeader);
      }

      var now = System.DateTime.Now;
      // Timestamps are stored in UTC; both timestamp attributes use the same instant, so they
      // match exactly.
      var dt = now.ToUniversalTime();

      var tmpLastCalledAgentTimestampHeader = new AttributesHeader();
      tmpLastCalledAgentTimestampHeader.AttrName = LAST_CALLED_AGENT_TIMESTAMP;
      tmpLastCalledAgentTimestampHeader.AttributesInfoList = new AttributesInfoList();
      var tmpLastCalledAgentTimestampInfo = new AttributesInfo();
      // ISO-8601 with milliseconds and a Z suffix, for example 2024-03-05T09:07:02.045Z,
      // zero-padded so the strings sort in time order.
      tmpLastCalledAgentTimestampInfo.AttrValue = new StringBinary(string.Format("{0}-{1}-{2}T{3}:{4}:{5}.{6}Z", dt.Year.ToString("0000"), dt.Month.ToString("00"), dt.Day.ToString("00"), dt.Hour.ToString("00"), dt.Minute.ToString("00"), dt.Second.ToString("00"), dt.Millisecond.ToString("000")));
      tmpLastCalledAgentTimestampInfo.Description = "";
      tmpLastCalledAgentTimestampInfo.AttrIndex = 0;
      tmpLastCalledAgentTimestampHeader.AttributesInfoList.Add(tmpLastCalledAgentTimestampInfo);
      // On update, the interaction receives the timestamp string exactly as read from the contact,
      // which may have been written in another format.
      if (string.IsNullOrEmpty(currentLastCalledAgentTimestampAttrId))
      {
        interaction.LastCalledAgentInfo.Timestamp = "";
        updateAttributesRequest.InsertAttributes.Add(tmpLastCalledAgentTimestampHeader);
      }
      else
      {
        interaction.LastCalledAgentInfo.Timestamp = currentLastCalledAgentTimestamp == null ? "" : currentLastCalledAgentTimestamp;// Keep the old value for response
        tmpLastCalledAgentTimestampInfo.AttrId = currentLastCalledAgentTimestampAttrId;
        updateAttributesRequest.UpdateAttributes.Add(tmpLastCalledAgentTimestampHeader);

      }

      var tmpLastCalledAgentMediaTimestampHeader = new AttributesHeader();
      tmpLastCalledAgentMediaTimestampHeader.AttrName = lcaTimestamp;
      tmpLastCalledAgentMediaTimestampHeader.AttributesInfoList = new AttributesInfoList();
      var tmpLastCalledAgentMediaTimestampInfo = new AttributesInfo();
      // This string is built from the same dt as the general timestamp, so on any run the two
      // written values are identical.
      tmpLastCalledAgentMediaTimestampInfo.AttrValue = new StringBinary(string.Format("{0}-{1}-{2}T{3}:{4}:{5}.{6}Z", dt.Year.ToString("0000"), dt.Month.ToString("00"), dt.Day.ToString("00"), dt.Hour.ToString("00"), dt.Minute.ToString("00"), dt.Second.ToString("00"), dt.Millisecond.ToString("000")));
      tmpLastCalledAgentMediaTimestampInfo.Description = "";
      tmpLastCalledAgentMediaTimestampInfo.AttrIndex = 0;
      tmpLastCalledAgentMediaTimestampHeader.AttributesInfoList.Add(tmpLastCalledAgentMediaTimestampInfo);
      if (string.IsNullOrEmpty(currentLastCalledAgentMediaTimestampAttrId))
      {
        interaction.LastCalledAgentInfo.MediaTimestamp = "";
        updateAttributesRequest.InsertAttributes.Add(tmpLastCalledAgentMediaTimestampHeader);
      }
      else
      {
        // An attribute that existed with a null value is reported as an empty string, the same as
        // one that did not exist.
        interaction.LastCalledAgentInfo.MediaTimestamp = currentLastCalledAgentMediaTimestamp == null ? "" : currentLastCalledAgentMediaTimestamp;// Keep the old value for response
        tmpLastCalledAgentMediaTimestampInfo.AttrId = currentLastCalledAgentMediaTimestampAttrId;
        updateAttributesRequest.UpdateAttributes.Add(tmpLastCalledAgentMediaTimestampHeader);

      }

      // The reply is not examined; a failed update is not reported.
      ucsProtocol.Request(updateAttributesRequest);
    }
  }
}
