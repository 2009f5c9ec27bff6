// A plain stand-in for the chat server (base port + 6), which cannot be had here: it keeps the
// chat sessions its users open and join, and carries each party's messages to the others. A join
// that names a session it doesn't hold (one never opened, or one already over) is refused with an
// error, as a chat server refuses it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.WebMedia.Protocols;
using Torravan.Platform.WebMedia.Protocols.BasicChat;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Events;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Requests;

namespace ServerStandIn
{
    /// <summary>
    /// Chat server (base port + 6), XML transport with the library's chat dialect: registers each
    /// user (nickname, type); a join that names no session opens a new one, one that names a
    /// session enters it (refused when none is held); each party's message (and joining, leaving) reaches every
    /// party's transcript: the sender's in the answer to its request, the others' in an event of
    /// their own; a party's release ends the session for all.
    /// </summary>
    sealed class ChatStandIn : StandIn
    {
        /// <summary>A session: its parties, its transcript (kind, user id, event id, text) and its start.</summary>
        private sealed class Session
        {
            public readonly List<DuplexChannel> Parties = new List<DuplexChannel>();
            public readonly List<string[]> Transcript = new List<string[]>();
            public string StartAt;
        }

        private readonly ConditionalWeakTable<DuplexChannel, XmlMessageTransportImpl> transports = new ConditionalWeakTable<DuplexChannel, XmlMessageTransportImpl>();
        private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        private int users, opened;

        public ChatStandIn(int basePort) : base(basePort + 6, new BasicChatProtocolFactory()) { }

        protected override DuplexChannel CreateClientChannel(NewConnectionArgs args)
        {
            var transport = new XmlMessageTransportImpl((IProtocolDialect)Activator.CreateInstance(
                typeof(BasicChatProtocol).Assembly.GetType("Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatDialect"), true));
            args.Connection.MessageTransport = transport;
            DuplexChannel client = base.CreateClientChannel(args);
            transports.Add(client, transport);
            return client;
        }

        private static string Now() { return DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ"); }

        /// <summary>
        /// Writes the session's event with the transcript entries through the client's XML
        /// transport, as a chat server writes it (the library encodes no transcript entries: its
        /// list codec only decodes); the reference of the client's request, when it answers one.
        /// </summary>
        private void Write(DuplexChannel client, string sessionId, Session session, SessionStatus status, int? reference, IEnumerable<string[]> entries)
        {
            XmlMessageTransportImpl t;
            if (!transports.TryGetValue(client, out t)) return;
            lock (t)
            {
                object st = t.OnNewMessage(null, EventSessionInfo.MessageId);
                if (reference != null) t.OnAttribute(st, "refId", reference.ToString());
                t.OnAttribute(st, "sessionStatus", status == SessionStatus.Over ? "OVER" : "ALIVE");
                t.OnComplexAttribute(st, "chatTranscript", null);
                t.OnAttribute(st, "sessionId", sessionId);
                t.OnAttribute(st, "startAt", session.StartAt);
                foreach (string[] e in entries)
                {
                    t.OnComplexAttribute(st, e[0], null);
                    t.OnAttribute(st, "userId", e[1]);
                    t.OnAttribute(st, "eventId", e[2]);
                    t.OnAttribute(st, "timeShift", "0");
                    if (e[0] == "message")
                    {
                        t.OnComplexAttribute(st, "msgText", null);
                        t.OnAttribute(st, "text", e[3]);
                        t.OnComplexEnd(st, "msgText");
                    }
                    else if (e[0] == "newParty")
                    {
                        t.OnComplexAttribute(st, "userInfo", null);
                        t.OnAttribute(st, "userNick", e[3]);
                        t.OnAttribute(st, "userType", e[4]);
                        t.OnComplexEnd(st, "userInfo");
                    }
                    t.OnComplexEnd(st, e[0]);
                }
                t.OnComplexEnd(st, "chatTranscript");
                t.OnMessageEnd(st);
            }
        }

        protected override IEnumerable<IMessage> Answer(IMessage request, DuplexChannel client)
        {
            var context = GetClientContext(client);
            var register = request as RequestRegister;
            if (register != null)
            {
                string userId = (Interlocked.Increment(ref users)).ToString("X4") + DateTime.UtcNow.Ticks.ToString("X");
                context["UserId"] = userId;
                context["Nickname"] = register.UserNickname ?? userId;
                context["UserType"] = register.UserType.ToString().ToUpper();
                yield return EventRegistered.Create(Now(), userId);
                yield break;
            }
            string user = (string)context["UserId"];
            var join = request as RequestJoin;
            string id = (string)request["SessionId"];
            Session session;
            var added = new List<string[]>();
            bool over = request is RequestReleaseParty;
            lock (sessions)
            {
                if (join != null && string.IsNullOrEmpty(id))
                {
                    id = "S" + Interlocked.Increment(ref opened).ToString("X4") + DateTime.UtcNow.Ticks.ToString("X");
                    sessions[id] = new Session { StartAt = Now() };
                }
                sessions.TryGetValue(id ?? "", out session);
                if (session != null && join != null && !session.Parties.Contains(client))
                {
                    session.Parties.Add(client);
                    added.Add(new[] { "newParty", user, "", (string)context["Nickname"], (string)context["UserType"] });
                }
                var text = request["MessageText"] as MessageText;
                if (session != null && session.Parties.Contains(client) && text != null && !string.IsNullOrEmpty(text.Text) && !over)
                    added.Add(new[] { "message", user, "", text.Text });
                if (session != null && over) added.Add(new[] { "partyLeft", user, "" });
                if (session != null)
                    foreach (string[] entry in added)
                    {
                        entry[2] = (session.Transcript.Count + 1).ToString();
                        session.Transcript.Add(entry);
                    }
                if (over) sessions.Remove(id);
            }
            if (session == null || !session.Parties.Contains(client))
            {
                yield return EventError.Create(Now(), "2", Description.Create("Not a party of session " + id));
                yield break;
            }
            SessionStatus status = over ? SessionStatus.Over : SessionStatus.Alive;
            // The joining party gets the whole transcript; the others and the sender what was added.
            Write(client, id, session, status, (int)request["ReferenceId"], join != null ? session.Transcript : added);
            foreach (DuplexChannel party in session.Parties.Where(p => p != client).ToArray())
                Write(party, id, session, status, null, added);
        }
    }
}
