/*
 * Builds private-service requests that register all known DNs or change a user-data filter, and
 * tests whether a received message is a private-info event with a given id. Both factory methods
 * create a RequestPrivateService, set its private message id, copy ThisDN when one is given, and
 * place their optional arguments in an extensions collection under fixed keys. The id constants
 * pair request ids with the event ids that IsEventPrivateInfo matches.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Special;

namespace Torravan.Platform.Voice.Protocols.TServer
{
    public class TServerPrivateServices
    {
        public class TServerPrivateServiceMessages
        {
            public const int RequestRegisterAllKnownDNs = 8197;
            public const int EventClusterDNStatus = 8197;
            public const int EventEndOfSnapshot = 8210;
            public const int RequestChangeUserDataFilter = 8200;
        }

        public const string ExtensionsKeyUdataFilter = "UdataFilter";
        public const string ExtensionsKeyEventMask = "EventMask";

        /// <summary>
        /// The filter and the mask are both optional. The mask is stored in its byte form, so the
        /// extensions hold a byte array rather than the EventMask object.
        /// </summary>
        public static RequestPrivateService CreateRequestRegisterAllKnownDNs(string thisDN, KeyValueCollection udataFilter, EventMask eventMask)
        {
            var req = RequestPrivateService.Create();
            req.PrivateMsgID = TServerPrivateServiceMessages.RequestRegisterAllKnownDNs;
            if (thisDN != null)
            {
                req.ThisDN = thisDN;
            }

            var data = new KeyValueCollection();
            if (udataFilter != null)
            {
                data.Add(ExtensionsKeyUdataFilter, udataFilter);
            }

            if(eventMask != null)
            {
                data.Add(ExtensionsKeyEventMask, eventMask.GetBytes());
            }

            // Extensions is assigned even when both arguments are null, which gives an empty
            // collection rather than none.
            req.Extensions = data;

            return req;
        }

        public static RequestPrivateService CreateRequestChangeUserDataFilter(string thisDN, KeyValueCollection udataFilter)
        {
            var req = RequestPrivateService.Create();
            req.PrivateMsgID = TServerPrivateServiceMessages.RequestChangeUserDataFilter;
            if (thisDN != null)
            {
                req.ThisDN = thisDN;
            }

            var data = new KeyValueCollection();
            if (udataFilter != null)
            {
                data.Add(ExtensionsKeyUdataFilter, udataFilter);
            }

            req.Extensions = data;

            return req;
        }

        public static bool IsEventPrivateInfo(IMessage message, int privateMessageId)
        {
            if (message == null || message.Id != 150)
            {
                return false;
            }

            // Reached only when Id is 150. For example, a message with PrivateMsgID 8210 checked
            // against EventEndOfSnapshot returns true.
            int id = ((EventPrivateInfo)message).PrivateMsgID;

            return id == privateMessageId;
        }
    }
}
