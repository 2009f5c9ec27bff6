/*
 * Maps RoutingServer message ids to new event and request objects and to names, with the same
 * event-first precedence as the CustomServer factory. A static TwoDirMap also links ids to tag
 * names in both directions for GetMessageId and GetTagName. The internal subclass adds requests 1,
 * 2 and 7 and event 6. Request ids 1 and 2 collide with events 1 and 2, so only the name-aware
 * CreateMessage can build those requests.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Routing.Protocols.RoutingServer.Events;
using Torravan.Platform.Routing.Protocols.RoutingServer.Requests;

namespace Torravan.Platform.Routing.Protocols.RoutingServer
{
    public class RoutingServerProtocolFactory :
        IMessageFactory, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Static and filled once by the static constructor, so all instances and the static
        /// lookups share it.
        /// </summary>
        static TwoDirMap tags = new TwoDirMap();
        internal static readonly ProtocolDescription protocolDescription = new ProtocolDescription("Routing", "RoutingServer");

        static RoutingServerProtocolFactory()
        {
            // Add overwrites both directions. Many ids map to "", so the reverse entry for ""
            // keeps only the last of them, 1001. Re-adding ids 1 and 2 with the same value changes
            // nothing.
            tags.Add(1, "");
            tags.Add(2, "");
            tags.Add(3, "");
            tags.Add(4, "");
            tags.Add(5, "");
            tags.Add(7, "");
            tags.Add(1000, "");
            // Only ids 10000 through 10004 get non-empty tags; they match the request ids from
            // RequestExecuteStrategy to RequestQueryExecution.
            tags.Add(10000, "RunStrategy");
            tags.Add(10001, "GetTarget");
            tags.Add(10002, "GetStatistics");
            tags.Add(10003, "Abort");
            tags.Add(10004, "Query");
            tags.Add(1, "");
            tags.Add(2, "");
            tags.Add(6, "");
            tags.Add(199, "");
            tags.Add(200, "");
            tags.Add(201, "");
            tags.Add(1001, "");
        }

        #region IProtocolDescriptionSupport Members

        public ProtocolDescription ProtocolDescription
        {
            get { return protocolDescription; }
        }

        #endregion

        #region IMessageFactory Members

        public string ProtocolVersion
        {
            get { return "8.0.000"; }
        }

        private object protocolData;

        public object ProtocolData
        {
            get { return protocolData; }
            set { protocolData = value; }
        }

        /// <summary>
        /// Returns null for an unknown id, so CreateMessage can try the other table.
        /// </summary>
        protected virtual IMessage CreateRequest(int id)
        {
            switch (id)
            {
                case 3:
                    return RequestLoadStrategy.Create();
                case 4:
                    return RequestReleaseStrategy.Create();
                case 5:
                    return RequestNotify.Create();
                case 1000:
                    return RequestDebug.Create();
                case 10000:
                    return RequestExecuteStrategy.Create();
                case 10001:
                    return RequestFindTarget.Create();
                case 10002:
                    return RequestGetStatistic.Create();
                case 10003:
                    return RequestCancelExecution.Create();
                case 10004:
                    return RequestQueryExecution.Create();
                default:
                    return null;
            }
        }

        protected virtual IMessage CreateEvent(int id)
        {
            switch (id)
            {
                case 1:
                    return EventError.Create();
                case 2:
                    return EventInfo.Create();
                case 199:
                    return EventExecutionInProgress.Create();
                case 200:
                    return EventExecutionAck.Create();
                case 201:
                    return EventExecutionError.Create();
                case 1001:
                    return EventDebug.Create();
                default:
                    return null;
            }
        }

        protected virtual string GetEventMessageName(int id)
        {
            switch (id)
            {
                case 1:
                    return "EventError";
                case 2:
                    return "EventInfo";
                case 199:
                    return "EventExecutionInProgress";
                case 200:
                    return "EventExecutionAck";
                case 201:
                    return "EventExecutionError";
                case 1001:
                    return "EventDebug";
                default:
                    return "";
            }
        }

        protected virtual string GetRequestMessageName(int id)
        {
            switch (id)
            {
                case 3:
                    return "RequestLoadStrategy";
                case 4:
                    return "RequestReleaseStrategy";
                case 5:
                    return "RequestNotify";
                case 1000:
                    return "RequestDebug";
                case 10000:
                    return "RequestExecuteStrategy";
                case 10001:
                    return "RequestFindTarget";
                case 10002:
                    return "RequestGetStatistic";
                case 10003:
                    return "RequestCancelExecution";
                case 10004:
                    return "RequestQueryExecution";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Event names win. In the internal subclass id 1 therefore gives "EventError" and never
        /// "RequestRegisterClient".
        /// </summary>
        public string GetMessageName(int id)
        {
            string evtName = GetEventMessageName(id);
            if (evtName != string.Empty)
                return evtName;
            string msgName = GetRequestMessageName(id);
            if (msgName == null || msgName == string.Empty)
                throw new ArgumentException("Protocol doesn't support message #" + id.ToString());
            else
                return msgName;
        }

        /// <summary>
        /// Ids 1 and 2 always build events here, even in the internal subclass; an id in neither
        /// table, such as 8, throws ArgumentException.
        /// </summary>
        public IMessage CreateMessage(int id)
        {
            IMessage evt = CreateEvent(id);
            if (evt != null)
                return evt;
            IMessage req = CreateRequest(id);
            if (req != null)
                return req;
            throw new ArgumentException("Protocol doesn't support message #" + id.ToString());
        }

        /// <summary>
        /// On the internal factory, CreateMessage(1, "RequestRegisterClient") builds the request
        /// because the name lacks the "Event" prefix. If the chosen table has no entry, the
        /// event-first lookup runs and throws for unknown ids.
        /// </summary>
        public IMessage CreateMessage(int id, string name)
        {
            if (name == null || name == string.Empty)
                return CreateMessage(id);
            IMessage msg = null;
            if (name.StartsWith("Event"))
            {
                msg = CreateEvent(id);
            }
            else
            {
                msg = CreateRequest(id);
            }
            if (msg == null)
            {
                msg = CreateMessage(id);
            }
            if (msg == null)
                throw new ArgumentException("Protocol doesn't support message #" + id.ToString());
            return msg;
        }


        /// <summary>
        /// "RunStrategy" gives 10000 and "" gives 1001. An unknown tag makes the map return null,
        /// and unboxing that null to int throws NullReferenceException.
        /// </summary>
        public static int GetMessageId(string tagName)
        {
            return (int)tags.GetKey(tagName);
        }

        /// <summary>
        /// Id 10003 gives "Abort", id 1 gives "", and an id not in the map, such as 8, gives null.
        /// </summary>
        public static string GetTagName(int id)
        {
            return (string)tags.GetValue(id);
        }

        #endregion
    }

    /// <summary>
    /// Adds request ids 1, 2 and 7 and event id 6, and passes all other ids to the base tables.
    /// </summary>
    internal class RoutingServerInternalProtocolFactory : RoutingServerProtocolFactory
    {
        protected override IMessage CreateRequest(int id)
        {
            switch (id)
            {
                case 1:
                    return RequestRegisterClient.Create();
                case 2:
                    return RequestUnregisterClient.Create();
                case 7:
                    return RequestExecute.Create();
                default:
                    return base.CreateRequest(id);
            }
        }

        protected override IMessage CreateEvent(int id)
        {
            switch (id)
            {
                case 6:
                    return EventOpenOK.Create();
                default:
                    return base.CreateEvent(id);
            }
        }

        protected override string GetEventMessageName(int id)
        {
            switch (id)
            {
                case 6:
                    return "EventOpenOK";
                default:
                    return base.GetEventMessageName(id);
            }
        }

        protected override string GetRequestMessageName(int id)
        {
            switch (id)
            {
                case 1:
                    return "RequestRegisterClient";
                case 2:
                    return "RequestUnregisterClient";
                case 7:
                    return "RequestExecute";
                default:
                    return base.GetRequestMessageName(id);
            }
        }
    }
}
