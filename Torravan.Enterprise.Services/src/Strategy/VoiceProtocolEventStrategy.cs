/*
 * Handles each event that arrives on a TServer client channel. It checks that the channel offers a
 * protocol for the event's media type and pairs the event with the stored request it answers. It
 * then asks the channel's protocol rule for a switch-policy action and publishes, holds, or
 * extends that request through the channel. GetVirtualMessage is the only place where the action
 * and the follow-up message can change, and it runs only when a stored request matches. Evaluate
 * returns true for other channels, null events and rejected media types, and false once an event
 * reaches the request stage.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.SwitchAbstraction;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Core.Commons;
using MediaType = Torravan.Enterprise.Model.Protocol.MediaType;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Services.Strategy
{
  public class VoiceProtocolEventStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
  {
    #region Fields
    /// <summary>
    /// Names the event property whose integer value is mapped to a media type for the protocol
    /// lookup.
    /// </summary>
    private const string kMediaType = "MediaType";

    #region IStrategyFields
    private string m_Name;
    private string m_Description;
    private bool m_ExitOnError = true;
    private bool m_Enabled = true;
    /// <summary>
    /// Starts false and nothing in this class writes it, so EventAllowed stays false on every
    /// instance and copy.
    /// </summary>
    private bool m_EventAllowed = false;
    private bool m_spawn = false;
    private StrategyType m_type = StrategyType.Unknown;
    #endregion
    #endregion

    #region Constructor

    /// <summary>
    /// Only the name is set; every other field keeps its initializer.
    /// </summary>
    public VoiceProtocolEventStrategy(string strategyName)
    {
      m_Name = strategyName;
    }

    /// <summary>
    /// DeepCopy uses this constructor to reproduce the configurable fields.
    /// </summary>
    private VoiceProtocolEventStrategy(string name, string description, bool exitOnError, bool eventAllowed, StrategyType type, bool enabled, bool spawn)
    {
      m_Name = name;
      m_Description = description;
      m_ExitOnError = exitOnError;
      m_EventAllowed = eventAllowed;
      m_type = type;
      m_Enabled = enabled;
      m_spawn = spawn;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Compare request with switch policy
    /// If a matching filter is found, returns a virtual instruction according to the switch policy.
    /// </summary>
    /// <param name="SimpleSwitchService"></param>
    /// <param name="request"></param>
    /// <param name="evt"></param>
    private object GetVirtualMessage(IProtocolRule SimpleSwitchService, IRequest request, IMessage evt, out IMessage next, ref ActionMode action)
    {
      // next defaults to the event itself, and action keeps the caller's value unless the switch
      // profile replaces them. Without a rule service, the stored request's Guidance is returned
      // unchanged. request must be non-null because its Guidance is read on both paths.
      next = evt;
      if (SimpleSwitchService != null)
      {
        // next contains the wrapping event
        // action is the policy to use
        object guidance = SimpleSwitchService.GetSwitchProfile().FindVirtualInstruction(request.Guidance, evt, out next, ref action);

        return guidance;
      }
      else
        return request.Guidance;
    }

    #endregion

    #region IStrategy Member

    /// <summary>
    /// Returns true without touching the request store when the channel is not an IClientChannel,
    /// its protocol name is not TSERVER in any letter case, or msg is not an IMessage.
    /// </summary>
    public bool Evaluate<D, T>(D msg, T channel)
    {
      bool blockEvent = true;

      IClientChannel clientChannel = channel as IClientChannel;
      IMessage request = msg as IMessage;

      // The protocol is cast directly to IProtocolDescriptionSupport, so a channel protocol
      // without that interface throws InvalidCastException here.
      if (clientChannel != null && ((IProtocolDescriptionSupport)clientChannel.Protocol).ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
      {
        IEnvelope<IRequest> pendingEnvelope = null;

        // Look at the switch policy
        ActionMode action = ActionMode.Match;
        // action starts as Match and only GetVirtualMessage changes it, and that runs only when a
        // stored request is found. With no stored request, the switch below therefore always takes
        // the Match branch, so the other branches always have a non-null query.
        IMessage virtualMsg = null;
        IProtocolRule ruleService = (clientChannel.GetProtocolRule as IProtocolRule);

        // Second step create a graph model from received event
        IPublishable<IEnvelope<IRequest>> publisher = null;

        // Get request
        if (request != null)
        {
          // No idea about the protocol used to send message.
          MediaType mediaType = MediaHelper.GetMediaType((Torravan.Platform.Voice.Protocols.TServer.MediaType)Helper.GetPropertyAsIntValue(kMediaType, request));
          // found becomes true when any channel protocol supports the event's media type. It also
          // becomes true when enumeration throws InvalidOperationException, which is logged and
          // treated as a match so the event continues.
          bool found = false;

          // A null enumerator leaves found false, so only the media-type check below decides.
          IEnumerator<IEnterpriseProtocol> enumerator = clientChannel.EnterpriseProtocols.List();

          if (enumerator != null)
          {
            try
            {
              while (enumerator.MoveNext())
              {
                IEnterpriseProtocol protocol = enumerator.Current;

                if (protocol.MediaSupport.Equals(mediaType))
                {
                  found = true;
                  break;
                }
              }
            }
            catch (InvalidOperationException ex)
            {
              // We catch this exception because it can happen when trying to process an unknown message
              // Ex : after an outbound reset the message EventContextInfo (158) is returned to the client.
              // This message is not handled by Message Server and not defined in the TCmessages.xml file.
              found = true;
              if (ELogger.esdkLog != null)
                ELogger.esdkLog.Error(string.Format(CultureInfo.InvariantCulture, "[Rcv::RequestManager] Channel [Name] {0} Protocol lookup error occured msg [Name] {1} [Reason] {2}", clientChannel.Name, request.Name, ex.Message));
            }
          }

          // Unknown media passes even with no matching protocol. Only a known media type with no
          // supporting protocol is rejected, returning true before any request bookkeeping.
          if (!found && mediaType != MediaType.Unknown)
          {
            if (ELogger.esdkLog != null)
              ELogger.esdkLog.Debug(string.Format(
                  CultureInfo.InvariantCulture,
                  "[Rcv::RequestManager] Event '{0}' filtered out [Reason] No matching protocol ({1}) found in channel {2}",
                  request.Name,
                  ((IProtocolDescriptionSupport)clientChannel.Protocol).ProtocolDescription.ToString(),
                  clientChannel.Name));

            return true;
          }

          IRequestManager requestManager = clientChannel.Requests;
          // With no request manager nothing is published or deleted, yet blockEvent still becomes
          // false below.
          if (requestManager != null)
          {
            object guidance = null;

            IRequest query = requestManager.GetRequestByMsg(request);
            // ldn falls back to "?", so it is never null in either branch below.
            string ldn = Helper.GetPropertyAsString("ThisDN", request) != null ? Helper.GetPropertyAsString("ThisDN", request) : "?";

            if (query != null)
            {
              // sdn prefers the stored request's ThisDN, then its CommunicationDN, then "?". A
              // mismatch with the event's DN is only logged and does not stop processing.
              string sdn = "?";
              if (Helper.GetPropertyAsString("ThisDN", query.Msg) != null)
                sdn = Helper.GetPropertyAsString("ThisDN", query.Msg);
              else if (Helper.GetPropertyAsString("CommunicationDN", query.Msg) != null)
                sdn = Helper.GetPropertyAsString("CommunicationDN", query.Msg);

              if (ELogger.esdkLog != null)
                ELogger.esdkLog.Info(
                string.Format(
                    CultureInfo.InvariantCulture,
                    "Voice strategy '{0}' [Dn] {1} Processing msg [Name] {2} [EndPoint] {3}",
                  Name,
                  sdn,
                  request.Name,
                  request.Endpoint != null ? request.Endpoint.ToString() : "?"
                ));

              if (!sdn.Equals(ldn))
              {
                // TServer bug ??
                // Request sent on DN A receives a response on DN B
                if (ELogger.esdkLog != null)
                  ELogger.esdkLog.Warn("Request Id " + query.RequestId.ToString(CultureInfo.CurrentCulture) + " received on a distinct DN (" + ldn + ") than the one use for the request (" + sdn + "). TServer bug ?");
              }

              // virtualMsg and action come back from the switch profile; virtualMsg is used only
              // by ExtendRequest and the log line.
              guidance = GetVirtualMessage(ruleService, query, request, out virtualMsg, ref action);

              if (guidance != null)
              {
                if (ELogger.esdkLog != null)
                  ELogger.esdkLog.Debug(
                  string.Format
                    (CultureInfo.InvariantCulture
                    ,
                    "Voice strategy '{0}' [Dn] {1} Found Guidance Policy\n\t[Request] {2} [ReqId] {3}\n\t[Event] {4}\n\t[Next Request] {5}\n\t[Action] {6}"
                    ,
                    Name,
                    sdn,
              query.Msg != null ? query.Msg.Name : "?",
                    query.RequestId,
                    request != null ? request.Name : "?",
                    virtualMsg != null ? virtualMsg.Name : "?",
                    action.ToString()
                    ));
              }

              // The payload is the stored request. The context holds both the event and the
              // original request message, and the header carries the request's correlator data.
              pendingEnvelope = new Envelope<IRequest>(query
                  , new Header(new PayLoadContext(request, query.Msg, ContextStateType.Unknown, ReasonTypes.Unknown)
                , clientChannel.Name, clientChannel.FQName
                , query.CorrelatorData));
            }
            else
            {
              if (ELogger.esdkLog != null)
              {
                string sdn = "?";
                if (ldn != null)
                  sdn = ldn;
                else if (Helper.GetPropertyAsString("CommunicationDN", request) != null)
                  sdn = Helper.GetPropertyAsString("CommunicationDN", request);

                ELogger.esdkLog.Info(
                string.Format(
                    CultureInfo.InvariantCulture,
                  "Voice strategy '{0}' [Dn] {1} Processing msg [Name] {2} [EndPoint] {3} Asynchronous message. No switch policy applies",
                  Name,
                  sdn,
                  request.Name,
                  request.Endpoint != null ? request.Endpoint.ToString() : "?"
                ));
              }

              // An event with no stored request is wrapped in a new Request built from the event
              // itself and its endpoint URI, if any, with two null string arguments and no
              // correlator data.
              pendingEnvelope = new Envelope<IRequest>(new Request(request, request.Endpoint != null ? request.Endpoint.Uri : null, (string)null, (string)null)
                , new Header(new PayLoadContext(request, ContextStateType.Unknown, ReasonTypes.Unknown),
                clientChannel.Name,
                clientChannel.FQName));
            }

            switch (action)
            {
              // Publishes the event, then sends a follow-up request built from virtualMsg and the
              // guidance. It reuses the stored RequestId, source and correlator data and does not
              // delete the stored request.
              case ActionMode.ExtendRequest:

                publisher = clientChannel as IPublishable<IEnvelope<IRequest>>;
                if (publisher != null)
                  publisher.Publish(pendingEnvelope);

                clientChannel.Send(new Request(virtualMsg, guidance, query.RequestId, request.Endpoint.Uri, query.SourceUid, query.SourceName, query.CorrelatorData));
                break;

              // Nothing is published and the stored request stays in place, so a later event can
              // still match it.
              case ActionMode.WaitNewEvent:
                if (ELogger.esdkLog != null)
                  ELogger.esdkLog.Debug(
                string.Format(CultureInfo.InvariantCulture, "Waiting new info for pending [RequestId] {0}",
                  query != null ? query.RequestId.ToString(CultureInfo.InvariantCulture) : "?"
                ));

                break;

              // Both actions delete the stored request, when one was found, before publishing the
              // event.
              case ActionMode.Compare:
              case ActionMode.Match:

                if (query != null)
                  requestManager.DeleteRequestById(query.RequestId);

                publisher = clientChannel as IPublishable<IEnvelope<IRequest>>;
                if (publisher != null)
                  publisher.Publish(pendingEnvelope);

                break;

              // Deletes the stored request and every ancestor reached through ParentRequestId,
              // then publishes. Example: request 12 has parent 7, and 7 has parent 0. Request 7 is
              // fetched, 12 is deleted, then 7 is deleted and the loop stops. A null from
              // GetRequestById also ends the loop.
              case ActionMode.WaitPreviousEvents:

                IRequest subquery = query;
                IRequest parentrequest = null;
                if (subquery != null)
                {
                  do
                  {
                    // we need to find the first request to get the XRequestId.
                    if (subquery.ParentRequestId > 0)
                    {
                      // The parent is looked up before the child is deleted, so the chain can
                      // still be followed.
                      parentrequest = requestManager.GetRequestById(subquery.ParentRequestId);
                      requestManager.DeleteRequestById(subquery.RequestId);
                    }
                    else
                    {
                      // Toplevel request will not receive more information so remove it.
                      parentrequest = null;
                      requestManager.DeleteRequestById(subquery.RequestId);
                    }

                    // Continue looking for ancestor. 
                    subquery = parentrequest;

                  } while (subquery != null);
                }

                publisher = clientChannel as IPublishable<IEnvelope<IRequest>>;
                if (publisher != null)
                  publisher.Publish(pendingEnvelope);

                break;
            }

            // Logged after the action runs, so the count already reflects any deletions above.
            if (ELogger.esdkLog != null)
              ELogger.esdkLog.Debug(string.Format(CultureInfo.InvariantCulture, "Voice strategy '{0}' {1} pending request{2}",
                Name, requestManager.Count(),
                requestManager.Count() > 0 ? "s" : string.Empty));
          }

          // Reached by every event that passed the media check, whatever the action and even
          // without a request manager.
          blockEvent = false;
        }
      }

      return blockEvent;
    }

    #region IStrategy Members

    /// <summary>
    /// Evaluate writes no fields, so the shallow and deep copies hold the same field values.
    /// </summary>
    public IStrategy ShallowCopy()
    {
      return MemberwiseClone() as IStrategy;
    }

    public IStrategy DeepCopy()
    {
      return new VoiceProtocolEventStrategy(this.Name, this.Description, this.ExitOnError, this.EventAllowed, this.TargetStrategy, this.Enabled, this.Spawn);
    }

    public string Name
    {
      get { return m_Name; }
    }

    public string Description
    {
      get { return m_Description; }
      set { m_Description = value; }
    }

    public bool ExitOnError
    {
      get { return m_ExitOnError; }
    }

    public bool Enabled
    {
      get { return m_Enabled; }
      set { m_Enabled = value; }
    }

    public bool EventAllowed
    {
      get { return m_EventAllowed; }
    }

    public StrategyType TargetStrategy
    {
      get { return m_type; }
    }

    public bool Spawn
    {
      get { return m_spawn; }
      set { m_spawn = value; }
    }

    #region NotUsedYet

    public StrategyStateType State
    {
      get { return StrategyStateType.Unknown; }
    }

    public ReasonTypes Reasons
    {
      get { return ReasonTypes.Unknown; }
    }

    #endregion

    #endregion
    #endregion
  }
}
