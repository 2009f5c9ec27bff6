#region Header

// File description: Contains the class to convert interactions to ISmsMessage. 
//                   Here is a part to be able to show 
//                   the sms interactions.

#endregion

#region Using Directives

using Torravan.Desktop.Infrastructure;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.Interaction;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Text;
using Torravan.Platform.Commons.Logging;
using System.Xml;
using Tomers.WPF.Localization;

#endregion

namespace Torravan.Desktop.Modules.Contacts.Decoder.Sms
{
   /// <summary>
   /// Class which converts interactions UCS to SmsMessages
   /// </summary>
    internal class SmsDecoder : ISmsDecoder
    {
       #region Const Key
        
       /// <summary>
       /// The Key constants name the dictionary entries that the decoding paths read. The
       /// interaction-content overload of Decode builds a dictionary with these same keys, so both
       /// Decode overloads share DecodePageMode and DecodeSessionMode. KeyMediaTypeId is read only
       /// by the dictionary overload, which uses it to choose the path.
       /// </summary>
       private const string KeyMediaTypeId = "MediaTypeId";
       
       private const string KeyText = "Text";

       private const string KeyOwnerId = "OwnerId";

       private const string KeyStartDate = "StartDate";

       private const string KeyAllAttributes = "AllAttributes";

       private const string KeyTypeId = "TypeId";

       private const string KeySubtypeId = "SubtypeId";

       private const string KeyStructuredText = "StructuredText";

       private const string KeyStructTextMimeType = "StructTextMimeType";

       private const string KeyThreadId = "ThreadId";

       /// <summary>
       /// "sms" and "mms" both route to page-mode decoding, and "smssession" routes to the XML
       /// transcript decoder. SmsPageMode is also the MediaType stamped on every page-mode message,
       /// so an mms interaction is reported as "sms".
       /// </summary>
       private const string SmsPageMode = "sms";

       private const string SmsSessionMode = "smssession";

       private const string MmsPageMode = "mms";

        #endregion

        #region Variables

        // the logger
        private ILogger log;

        // unity container
        private IUnityContainer container;

        //the sms service
        private ISMSService smsService;

        /// <summary>
        /// Agent Display Name Manager
        /// </summary>
        private readonly Utils.IAgentDisplayNameManager agentDisplayNameManager;

        /// <summary>
        /// Static, so it holds the value written by the most recently constructed decoder for every
        /// instance. Page mode compares it with the interaction owner id to tell the current agent
        /// from other agents.
        /// </summary>
        private static string agentDBID;

        /// <summary>
        /// Static like agentDBID, but used only in session mode. There it is compared with the
        /// personId attribute of agent parties in the transcript.
        /// </summary>
        private static string employeeID;

        #endregion

        #region Constructors - Destructors

        /// <summary>
        /// Create a new instance of SmsDecoder.
        /// </summary>
        /// <param name="container">The container used to resolve dependency.</param>
        /// <param name="log">Logger</param>
        /// <param name="agentDisplayNameManager">Manager in charge to find agent name</param>
        public SmsDecoder(IUnityContainer container, ILogger log, Utils.IAgentDisplayNameManager agentDisplayNameManager)
        {
            // the container
            this.container = container;

            //the logger
            this.log = log.CreateChildLogger("SmsDecoder");

            this.agentDisplayNameManager = agentDisplayNameManager;

            //get SmsService
            smsService = container.Resolve<Modules.Core.Model.Agents.IAgent>().EntrepriseService.Resolve<ISMSService>("smsService");

            // The agent's configuration person supplies both identities, its DBID as a string and
            // its employee id. They are cached here so that later decoding needs no container
            // lookups to recognise the current agent.
            Modules.Core.Model.Agents.IAgent agent = container.Resolve<Modules.Core.Model.Agents.IAgent>();
            agentDBID = agent.ConfPerson.DBID.ToString();
            employeeID = agent.ConfPerson.EmployeeID;
        }
        #endregion

        #region Methods ISmsDecoder Membersz

        /// <summary>
        /// Copies only the attributes each path reads into a key-based dictionary and then
        /// delegates. Page and mms modes get text, owner, all attributes, type, subtype, start date
        /// and thread. Session mode gets only the structured text, its mime type and the thread.
        /// The media type is not copied because this switch has already chosen the path.
        /// </summary>
        public IList<ISmsMessage> Decode(IWInteraction.IIWInteractionContent interactionContent)
        {
            switch (interactionContent.InteractionAttributes.MediaTypeId)
            {
                case SmsPageMode:
                case MmsPageMode:
                    {
                        return DecodePageMode(new Dictionary<string,object>()
                        {{KeyText, interactionContent.InteractionContent.Text}, 
                        {KeyOwnerId, interactionContent.InteractionAttributes.OwnerId},
                        {KeyAllAttributes, interactionContent.InteractionAttributes.AllAttributes}, 
                        {KeyTypeId, interactionContent.InteractionAttributes.TypeId},
                        {KeySubtypeId, interactionContent.InteractionAttributes.SubtypeId},
                        {KeyStartDate, interactionContent.InteractionAttributes.StartDate},
                        {KeyThreadId,interactionContent.InteractionAttributes.ThreadId}});
                    }
                case SmsSessionMode:
                    {
                        return DecodeSessionMode(new Dictionary<string,object>()
                        {{KeyStructuredText, interactionContent.InteractionContent.StructuredText}, 
                        {KeyStructTextMimeType, interactionContent.InteractionContent.StructTextMimeType},
                        {KeyThreadId,interactionContent.InteractionAttributes.ThreadId}});
                    }
            }
            // An unrecognised media type yields null rather than an empty list. Callers must
            // therefore handle both null and an empty result.
            return null;
        }

        #endregion

        #region Methods ISmsDecoder - Members

        /// <summary>
        /// Returns null in three cases: the dictionary is null, it lacks MediaTypeId, or that value
        /// is not a non-empty string. The as cast turns a non-string into null, so a MediaTypeId
        /// stored as an int also ends here.
        /// </summary>
        public IList<ISmsMessage> Decode(IDictionary<string, object> dataInteraction)
        {
            if (dataInteraction == null)
            {
                return null;
            }

            if (!dataInteraction.ContainsKey(KeyMediaTypeId))
            {
                return null;
            }

            string mediaTypeId = dataInteraction[KeyMediaTypeId] as string;

            if (string.IsNullOrEmpty(mediaTypeId))
            {
                return null;
            }

            // The match is case-sensitive, so "SMS" does not match "sms" and falls through to the
            // final null.
            switch (mediaTypeId)
            {
                case SmsPageMode:
                case MmsPageMode:
                    {
                        return DecodePageMode(dataInteraction);
                    }
                case SmsSessionMode:
                    {
                        return DecodeSessionMode(dataInteraction);
                    }

            }
            return null;
        }

        #endregion

        #region Methods - Private

        /// <summary>
        /// Convert agent owner id to sms message party type.
        /// </summary>
        /// <param name="ownerId">
        /// Owner id of interaction.
        /// </param>
        /// <returns>Sms message party type</returns>
        private SmsMessagePartyType ConvertSmsPartyType(string ownerId)
        {
            // Compares with ordinal string equality. For example, with agentDBID "101", owner
            // "101" gives Agent, owner "205" gives OtherAgent, and a null or empty owner gives
            // Unknown.
            if (!string.IsNullOrEmpty(ownerId))
            {
                if (agentDBID == ownerId)
                {
                    return SmsMessagePartyType.Agent;
                }
                return SmsMessagePartyType.OtherAgent;
            }
            return SmsMessagePartyType.Unknown; 
        }

        /// <summary>
        /// Builds at most one message, so the returned list has zero or one entry. When typeId is
        /// empty or is neither "Inbound" nor "Outbound", the message is still added. It then
        /// carries only MediaType, ThreadId and the date if one was supplied.
        /// </summary>
        private IList<ISmsMessage> DecodePageMode(IDictionary<string, object> dataInteraction)
        {
            IList<ISmsMessage> smsMessages = new List<ISmsMessage>();

            ISmsMessage smsMessage = container.Resolve<ISmsMessage>();
            smsMessage.MediaType = SmsPageMode;
            ISMSInfo smsInfo = null;
            string ownerId = null;
            string subTypeId = null;
            string typeId = null;
            string text = null;
            string threadId = null;
            byte[] contentImage = null;
            KeyValueCollection allAttributes = null;

            // Each attribute is optional; a missing key leaves the local null, and a value of the
            // wrong type also becomes null through the as cast.
            if (dataInteraction.ContainsKey(KeyThreadId))
            {
                threadId = dataInteraction[KeyThreadId] as string;
            }

            //Try get text attribute of interaction
            if (dataInteraction.ContainsKey(KeyText))
            {
                text = dataInteraction[KeyText] as string;
            }

            //Try get owner id of interaction
            if (dataInteraction.ContainsKey(KeyOwnerId))
            {
                // The owner arrives as a NullableInt from the interaction-content overload, or
                // possibly as a string from a raw dictionary. A NullableInt marked null leaves
                // ownerId null, which later selects the Unknown party or the technical-user
                // branch.
                if (dataInteraction[KeyOwnerId] is NullableInt)
                {
                    var tmpOwnerId = dataInteraction[KeyOwnerId] as NullableInt;
                    if (!tmpOwnerId.IsNull)
                    {
                        ownerId = tmpOwnerId.ToString();
                    }
                }
                else
                {
                    ownerId = dataInteraction[KeyOwnerId] as string;
                }
            }

            //Try get start date of interaction
            if (dataInteraction.ContainsKey(KeyStartDate))
            {
                // A NullableDateTime with a value is converted to local time, and one marked null
                // falls back to now. Any other value is treated as a string and parsed. If the key
                // is absent, Date keeps whatever the container-resolved message started with.
                try
                {
                    var dateObject = dataInteraction[KeyStartDate];
                    if (dateObject is NullableDateTime)
                    {
                        var tmpDate = dataInteraction[KeyStartDate] as NullableDateTime;
                        if (!tmpDate.IsNull)
                        {
                            smsMessage.Date = tmpDate.Value.ToLocalTime();
                        }
                        else
                        {
                            smsMessage.Date = DateTime.Now;
                        }
                    }
                    else
                    {
                        // A non-string value such as an int makes the as cast yield null, and
                        // DateTime.Parse then throws. That exception is caught below, logged, and
                        // the date set to now.
                        var date = DateTime.Parse(dataInteraction[KeyStartDate] as string);
                        smsMessage.Date = date.ToLocalTime();
                    }

                }
                catch (Exception e)
                {
                    log.Error("StartDate Exception", e);
                    smsMessage.Date = DateTime.Now;
                }
            }

            //Try get SubTypeId attribute of interaction
            if (dataInteraction.ContainsKey(KeySubtypeId))
            {
                subTypeId = dataInteraction[KeySubtypeId] as string;
            }

            //Try get TypeId attribute of interaction
            if (dataInteraction.ContainsKey(KeyTypeId))
            {
                typeId = dataInteraction[KeyTypeId] as string;
            }

            //Try get all attributes of interaction
            if (dataInteraction.ContainsKey(KeyAllAttributes))
            {
                // The SMS info is built from the full attribute collection. The raw MMS bytes are
                // read from the "_mmsContent" entry and are null when that entry is not a byte
                // array.
                allAttributes = dataInteraction[KeyAllAttributes] as KeyValueCollection;
                smsInfo = smsService.MakeSmsInfo(allAttributes);
                contentImage = allAttributes["_mmsContent"] as byte[];
            }

            // Type and subtype together decide the outcome. New inbound or outbound messages need
            // the SMS info. Any other subtype needs non-empty text and becomes a System notice.
            // When the required data is missing, the message is dropped.
            if (!string.IsNullOrEmpty(typeId))
            {
                switch (typeId)
                {
                    case "Inbound":
                        {
                            // The InboundNew subtype is a message written by the client. Without
                            // SMS info it cannot be shown and is discarded.
                            if ("InboundNew" == subTypeId)
                            {
                                if (smsInfo != null)
                                {
                                    IMmsHelper mmsHelper = container.Resolve<IMmsHelper>();
                                    // Text extracted from the MMS content takes precedence, and
                                    // the SMS transcript is used only when that text is null or
                                    // empty. The images are always taken from the same content
                                    // bytes.
                                    string mmsText = mmsHelper.GetMmsText(contentImage);
                                    smsMessage.Type = SmsMessageType.Message;
                                    if (!string.IsNullOrEmpty(mmsText))
                                    {
                                        smsMessage.Content = mmsText;
                                    }
                                    else
                                    {
                                        smsMessage.Content = smsInfo.Transcript;
                                    }
                                    smsMessage.ImagesContent = mmsHelper.GetMmsImages(contentImage);
                                    smsMessage.PartyType = SmsMessagePartyType.Client;
                                    // For inbound messages the client is identified by the From
                                    // value of the SMS info, used for both the id and the
                                    // nickname.
                                    smsMessage.PartyId = smsInfo.From;
                                    smsMessage.NickName = smsInfo.From;
                                }
                                else
                                {
                                    smsMessage = null;
                                }
                            }
                            else
                            {
                                // Inbound interactions of any other subtype carry their text as a
                                // system line. An empty text means there is nothing to show, so
                                // the message is dropped.
                                if (!string.IsNullOrEmpty(text))
                                {
                                    smsMessage.Content = text;
                                    smsMessage.Type = SmsMessageType.System;
                                    smsMessage.PartyType = SmsMessagePartyType.System;
                                }
                                else
                                {
                                    smsMessage = null;
                                }
                            }
                        }
                        break;

                    case "Outbound":
                        {
                            // Only new and reply outbound subtypes are treated as agent-written
                            // messages, and both need the SMS info for the transcript.
                            if ("OutboundNew" == subTypeId || "OutboundReply" == subTypeId)
                            {
                                if (smsInfo != null)
                                {
                                    //the Sms message From the technical user
                                    if (string.IsNullOrEmpty(ownerId))
                                    {
                                        smsMessage.Content = smsInfo.Transcript;
                                        smsMessage.Type = SmsMessageType.Message;
                                        smsMessage.PartyType = SmsMessagePartyType.Unknown;
                                        smsMessage.NickName = smsInfo.From;
                                    }
                                    else
                                    {
                                        // With an owner, ConvertSmsPartyType marks whether the
                                        // current agent sent it. The nickname is looked up by DBID
                                        // and falls back to From when the lookup gives nothing.
                                        smsMessage.Content = smsInfo.Transcript;
                                        smsMessage.Type = SmsMessageType.Message;
                                        smsMessage.PartyType = ConvertSmsPartyType(ownerId);
                                        smsMessage.PartyId = ownerId;
                                        smsMessage.NickName = GetAgentNickName(SmsPageMode, ownerId, smsInfo.From);
                                    }
                                }
                                else
                                {
                                    smsMessage = null;
                                }
                            }
                            else
                            {
                                // Other outbound subtypes are handled like the inbound ones:
                                // non-empty text becomes a System line, and anything else drops
                                // the message.
                                if (!string.IsNullOrEmpty(text))
                                {
                                    smsMessage.Content = text;
                                    smsMessage.Type = SmsMessageType.System;
                                    smsMessage.PartyType = SmsMessagePartyType.System;
                                }
                                else
                                {
                                    smsMessage = null;
                                }
                            }
                        }
                        break;
                }
            }
            //Affectation only if smsMessage isn't null
            if (smsMessage != null)
            {
                // ThreadId is assigned only to a message that survived the branches above, so a
                // dropped interaction leaves the list empty.
                smsMessage.ThreadId = threadId;
                smsMessages.Add(smsMessage);
            }

            return smsMessages;
        }

        /// <summary>
        /// Parses the session transcript only when the structured text is non-empty and its mime
        /// type is exactly "text/xml"; otherwise it returns an empty list. It works in two passes:
        /// it first collects the parties from newParty elements, then turns each child of every
        /// chatTranscript element into messages. An exception anywhere in parsing or walking is
        /// logged, and the messages built before it are still returned.
        /// </summary>
        private IList<ISmsMessage> DecodeSessionMode(IDictionary<string, object> dataInteraction)
        {
            IList<ISmsMessage> smsMessages = new List<ISmsMessage>();
            Dictionary<string, SessionParty> sessionParties = new Dictionary<string, SessionParty>();
            string structuredText = null;
            string structTextMimeType = null;
            string threadId = null;

            //Try get structure text attribute of interaction
            if (dataInteraction.ContainsKey(KeyStructuredText))
            {
                structuredText = dataInteraction[KeyStructuredText] as string;
            }

            //Try get structure text mime type attribute of interaction
            if (dataInteraction.ContainsKey(KeyStructTextMimeType))
            {
                structTextMimeType = dataInteraction[KeyStructTextMimeType] as string;
            }

            if (dataInteraction.ContainsKey(KeyThreadId))
            {
                threadId = dataInteraction[KeyThreadId] as string;
            }

            if (!string.IsNullOrEmpty(structuredText) && structTextMimeType == "text/xml")
            {
                XmlDocument smsSessionTranscriptDoc = new XmlDocument();
                // With no resolver, external resources referenced by the XML are not fetched while
                // the document loads.
                smsSessionTranscriptDoc.XmlResolver = null;
                smsSessionTranscriptDoc.SelectSingleNode("/");

                try
                {
                    smsSessionTranscriptDoc.LoadXml(structuredText);

                    // Only the first chatTranscript element supplies the start time, although
                    // every chatTranscript element is walked later. A missing or unparsable
                    // startAt leaves the start as now. Every message time is this start plus its
                    // shift.
                    DateTime startDate = DateTime.Now;
                    XmlNode chatTranscriptNode = smsSessionTranscriptDoc.SelectSingleNode("//chatTranscript");
                    if (chatTranscriptNode != null)
                    {
                        XmlAttribute xmlAttributeStartDate = chatTranscriptNode.Attributes["startAt"];

                        if (xmlAttributeStartDate != null)
                        {
                            try
                            {
                                startDate = DateTime.Parse(xmlAttributeStartDate.Value);
                                startDate = startDate.ToLocalTime();
                            }
                            catch (Exception e)
                            {
                                log.Error("StartDate Exception", e);
                                startDate = DateTime.Now;
                            }
                        }
                    }

                    XmlNodeList list_of_conversation = smsSessionTranscriptDoc.SelectNodes("//chatTranscript");
                    XmlNodeList list_of_newParty = smsSessionTranscriptDoc.SelectNodes("//newParty");

                    foreach (XmlNode newParty in list_of_newParty)
                    {
                        // The first newParty element for a userId wins, and later ones with the
                        // same id are ignored.
                        if (!sessionParties.ContainsKey(newParty.Attributes["userId"].Value))
                        {
                            SessionParty sessionParty = new SessionParty();

                            sessionParty.UserId = newParty.Attributes["userId"].Value;

                            // A party without userInfo keeps a null nickname and the default party
                            // type, but is still registered under its userId.
                            XmlNode userInfo = newParty.SelectSingleNode("userInfo");

                            if (userInfo != null)
                            {
                                string userType = userInfo.Attributes["userType"].Value;
                                string userNick = userInfo.Attributes["userNick"].Value;

                                sessionParty.NickName = userNick;

                                // The user type is compared case-insensitively through ToLower, so
                                // "Agent" and "AGENT" both count as agents.
                                if (userType.ToLower().Equals("agent"))
                                {
                                    var personId = userInfo.Attributes["personId"].Value;
                                    //Match the employeeID and not the personID because the 'personi' attribute is already used by MS 
                                    if (employeeID != personId)
                                    {
                                        sessionParty.Type = SmsMessagePartyType.OtherAgent;
                                    }
                                    else
                                    {
                                        sessionParty.Type = SmsMessagePartyType.Agent;
                                    }

                                    sessionParty.PersonId = personId;
                                    sessionParty.NickName = GetAgentNickName(SmsSessionMode,personId,userNick);

                                }
                                else if (userType.ToLower().Equals("client"))
                                {
                                    sessionParty.Type = SmsMessagePartyType.Client;
                                }
                                else
                                {
                                    sessionParty.Type = SmsMessagePartyType.Unknown;
                                }
                            }

                            sessionParties[sessionParty.UserId] = sessionParty;

                        }

                    }

                    // Holds the latest client message seen so far, across all transcript nodes. A
                    // later partyLeft event by the client shows that message's time.
                    ISmsMessage clientMessage = null;
                    foreach (XmlNode conversation in list_of_conversation)
                    {

                        XmlNodeList list_of_param = conversation.ChildNodes;

                        foreach (XmlNode param in list_of_param)
                        {
                            // Each child element is one event. Its userId links it to a party
                            // registered in the first pass, and its timeShift is an offset in
                            // seconds from the start.
                            ISmsMessage smsMessage = null;
                            string messageUserId = param.Attributes["userId"].Value;
                            string messageTimeShift = param.Attributes["timeShift"].Value;
                            // For example, a timeShift of "90" places the message 1 min 30 s after
                            // the start. A value that is not an integer is treated as 0, the start
                            // itself.
                            int timeShift = 0;

                            //If not match the message is thme one on the first position(0)
                            if (!int.TryParse(messageTimeShift, out timeShift))
                            {
                                timeShift = 0;
                            }



                            switch (param.Name)
                            {
                                case "message":
                                    {
                                        string value = "";

                                        // The text is the value of the first child of msgText. A
                                        // missing msgText leaves the content empty.
                                        XmlNode subParam = param.SelectSingleNode("msgText");

                                        if (subParam != null)
                                        {
                                            value = subParam.FirstChild.Value;
                                        }

                                        // Guards against a first child whose Value is null, so
                                        // Content is always a string, possibly empty.
                                        if (value == null)
                                        {
                                            value = "";
                                        }

                                        smsMessage = container.Resolve<ISmsMessage>();
                                        smsMessage.Content = value;
                                        smsMessage.Type = SmsMessageType.Message;

                                        // Party details come from the first pass. The userId must
                                        // have been registered by a newParty element for this
                                        // lookup to succeed.
                                        SetSessionParty(smsMessage, sessionParties[messageUserId]);

                                        // Only client messages are remembered, so the leave notice
                                        // reports when the client last wrote.
                                        if (sessionParties[messageUserId].Type == SmsMessagePartyType.Client)
                                        {
                                            clientMessage = smsMessage;
                                        }

                                    }
                                    break;
                                case "partyLeft":
                                    {
                                        // Only a departing client produces a message: its type is
                                        // ClientLeft and its text is localized. Agents leaving
                                        // produce nothing.
                                        if (sessionParties[messageUserId].Type == SmsMessagePartyType.Client)
                                        {
                                            smsMessage = container.Resolve<ISmsMessage>();

                                            smsMessage.Type = SmsMessageType.ClientLeft;
                                            // The localized template is filled with the long time
                                            // string of the last client message's date.
                                            smsMessage.Content = Extensions.TranslateFormat(
                                                    LanguageDictionary.Current, "Contacts.ContactDetailView.SmsMessageSytemExpiration", KeyText, "{0}", clientMessage.Date.ToLongTimeString());
                                        }
                                    }
                                    break;
                                case "notice":
                                    {
                                        // Only the two idle-control notice types become System
                                        // messages, with the notice text as content. If one notice
                                        // element holds several matching texts, each overwrites
                                        // the previous, so only the last is kept.
                                        XmlNodeList list_of_notices = param.SelectNodes("noticeText");

                                        foreach (XmlNode notice in list_of_notices)
                                        {
                                            var noticeType = notice.Attributes["noticeType"].Value;
                                            if (noticeType == "IDLE_CONTROL_ALERT" || noticeType == "IDLE_CONTROL_CLOSE")
                                            {
                                                smsMessage = container.Resolve<ISmsMessage>();

                                                smsMessage.Type = SmsMessageType.System;
                                                smsMessage.Content = notice.InnerText;
                                            }
                                        }
                                    }
                                    break;
                                default:
                                    //other
                                    break;

                            }

                            if (smsMessage != null)
                            {
                                smsMessage.ThreadId = threadId;
                                smsMessage.MediaType = SmsSessionMode;
                                // For example, a start at 10:00:00 and a timeShift of 45 give
                                // 10:00:45, in the local time computed above.
                                smsMessage.Date = startDate.Add(new TimeSpan(0, 0, timeShift));
                                smsMessages.Add(smsMessage);
                            }

                        }
                    }

                }
                catch (Exception e)
                {
                    log.Error("DecodeSessionMode , Exception", e);
                }
            }

            return smsMessages;
        }

        /// <summary>
        /// Agents of either kind get their person id as PartyId along with their nickname. Clients
        /// and unknown parties get only the nickname. The party type is copied in every case.
        /// </summary>
        private void SetSessionParty(ISmsMessage message, SessionParty sessionParty)
        {
            switch (sessionParty.Type)
            {
                case SmsMessagePartyType.OtherAgent:
                case SmsMessagePartyType.Agent:
                    {
                        message.PartyId = sessionParty.PersonId;
                        message.NickName = sessionParty.NickName;
                    }
                    break;
                case SmsMessagePartyType.Client:
                case SmsMessagePartyType.Unknown:
                    {
                        message.NickName = sessionParty.NickName;
                    }
                    break;
            }

            message.PartyType = sessionParty.Type;
        }


        /// <summary>
        /// Page and mms modes look the name up by DBID, and session mode by employee id. Any other
        /// mode skips the lookup.
        /// </summary>
        private string GetAgentNickName(string smsMode, string id, string displayname)
        {
            string tmp = null;
            string ret = displayname;
            switch (smsMode)
            {
                case SmsPageMode:
                case MmsPageMode:
                    {
                        tmp = agentDisplayNameManager.GetAgentDisplayNameFromDbid(id);
                    }
                    break;
                case SmsSessionMode:
                    {
                        tmp = agentDisplayNameManager.GetAgentDisplayNameFromEmployeedId(id);
                    }
                    break;
            }

            // An empty or null lookup keeps the supplied display name. For example, if the lookup
            // returns "", the SMS From value or the transcript userNick is used.
            if (!string.IsNullOrEmpty(tmp))
            {
                ret = tmp;
            }

            return ret;
        }

        #endregion

        #region Nested type: SessionParty

        /// <summary>
        /// Per-user record built from newParty elements during the first pass of session decoding.
        /// PersonId is set only for agents, and NickName may be replaced by the agent's display
        /// name.
        /// </summary>
        private class SessionParty
        {
            public string UserId { get; set; }
            public string NickName { get; set; }
            public SmsMessagePartyType Type { get; set; }
            public string PersonId { get; set; }
        }

        #endregion
    }
}
