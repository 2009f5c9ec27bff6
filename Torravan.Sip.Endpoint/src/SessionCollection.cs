/*
 * Stores sessions in a list that only this assembly can change. Sessions are looked up by string
 * Id or integer SessionIntId. Callers outside the assembly can count, test and enumerate the
 * sessions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Torravan.Sip.Endpoint
{
    public sealed class SessionCollection : IEnumerable<Session>
    {
        private List<Session> sessions;

        public SessionCollection()
        {
            sessions = new List<Session>(4);
        }

        public int Count
        {
            get { return sessions.Count; }
        }

        public bool Contains(Session session)
        {
            return sessions.Contains(session);
        }

        public IEnumerator<Session> GetEnumerator()
        {
            return sessions.GetEnumerator();
        }

        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void Add(Session session)
        {
            sessions.Add(session);
        }

        /// <summary>
        /// Session does not override Equals, so removal matches the same instance.
        /// </summary>
        internal void Remove(Session session)
        {
            sessions.Remove(session);
        }

        /// <summary>
        /// The comparison is ordinal and case-sensitive. It returns null when nothing matches, and
        /// SingleOrDefault throws if two sessions share the id.
        /// </summary>
        internal Session Get(string id)
        {
            Session session = sessions.SingleOrDefault((s) =>
                String.Compare(s.Id, id, StringComparison.Ordinal) == 0);
            return session;
        }

        /// <summary>
        /// SingleOrDefault throws if two sessions share the integer id.
        /// </summary>
        internal Session Get(int id)
        {
            Session session = sessions.SingleOrDefault((s) =>
                s.SessionIntId == id);
            return session;
        }
    }
}
