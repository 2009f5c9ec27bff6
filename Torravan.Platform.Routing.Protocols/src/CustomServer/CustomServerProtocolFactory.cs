/*
 * Maps the CustomServer protocol's numeric message ids to new message objects and to message
 * names, using separate event and request tables. Ids 2 and 3 are in both tables, so lookups by id
 * alone check events first: CreateMessage(2) returns an EventInfo, never a
 * RequestUnregisterClient. The overload that also takes a name uses an "Event" prefix to choose
 * the table. The internal subclass adds request id 1 and hands every other id to these base
 * tables.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Routing.Protocols.CustomServer.Events;
using Torravan.Platform.Routing.Protocols.CustomServer.Requests;

namespace Torravan.Platform.Routing.Protocols.CustomServer
{
    public class CustomServerProtocolFactory : IMessageFactory, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Static and shared, so every factory instance reports the same description;
        /// RequestRegisterClient also uses it as its default description.
        /// </summary>
        internal static readonly ProtocolDescription protocolDescription = new ProtocolDescription("Routing", "CustomServer");
        #region IProtocolDescriptionSupport Members

        public ProtocolDescription ProtocolDescription
        {
            get { return protocolDescription; }
        }

        #endregion

        #region IMessageFactory Members

        public string ProtocolVersion
        {
            get { return "8.0.200"; }
        }

        /// <summary>
        /// Stores whatever a caller assigns; nothing in this class reads it.
        /// </summary>
        private object protocolData;

        public object ProtocolData
        {
            get { return protocolData; }
            set { protocolData = value; }
        }

        /// <summary>
        /// Returns null rather than throwing for an unknown id, so CreateMessage can try the other
        /// table; subclasses extend the table by handling their own ids and passing the rest to
        /// base.
        /// </summary>
        protected virtual IMessage CreateRequest(int id)
        {
            switch (id)
            {
                case 2:
                    return RequestUnregisterClient.Create();
                case 3:
                    return RequestExecuteProcedure.Create();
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
                case 3:
                    return EventDeleted.Create();
                case 5:
                    return EventOpenOk.Create();
                default:
                    return null;
            }
        }

        /// <summary>
        /// The empty string, not null, marks an unknown id, and GetMessageName tests for exactly
        /// that.
        /// </summary>
        protected virtual string GetEventMessageName(int id)
        {
            switch (id)
            {
                case 1:
                    return "EventError";
                case 2:
                    return "EventInfo";
                case 3:
                    return "EventDeleted";
                case 5:
                    return "EventOpenOk";
                default:
                    return "";
            }
        }

        protected virtual string GetRequestMessageName(int id)
        {
            switch (id)
            {
                case 2:
                    return "RequestUnregisterClient";
                case 3:
                    return "RequestExecuteProcedure";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Event names win, so id 3 yields "EventDeleted". An id in neither table, such as 4,
        /// throws ArgumentException.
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
        /// The name settles ids that appear in both tables: CreateMessage(2,
        /// "RequestUnregisterClient") builds the request because the name lacks the "Event" prefix.
        /// If the chosen table has no entry, the call falls back to the event-first lookup, which
        /// throws ArgumentException when neither table knows the id.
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

        #endregion
    }

    /// <summary>
    /// Only request id 1 is added here; the event overrides simply forward to base.
    /// </summary>
    internal class CustomServerInternalProtocolFactory : CustomServerProtocolFactory
    {
        protected override IMessage CreateRequest(int id)
        {
            switch (id)
            {
                case 1:
                    return RequestRegisterClient.Create();
                default:
                    return base.CreateRequest(id);
            }
        }

        protected override IMessage CreateEvent(int id)
        {
            return base.CreateEvent(id);
        }

        protected override string GetEventMessageName(int id)
        {
            return base.GetEventMessageName(id);
        }

        protected override string GetRequestMessageName(int id)
        {
            switch (id)
            {
                case 1:
                    return "RequestRegisterClient";
                default:
                    return base.GetRequestMessageName(id);
            }
        }
    }
}
