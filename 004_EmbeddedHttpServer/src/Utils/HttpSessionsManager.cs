/*
 * Keeps live sessions indexed by session ID and, when present, by EpId, and offers lookup,
 * predicate search and bulk actions over them. Registering stores a session under both keys and
 * can attach it to a response as a SESSION_ID cookie and to the request. When more than five
 * minutes have passed since the last sweep, a registration first destroys sessions idle longer
 * than their own limit. Destroying removes both index entries and disposes the session removed by
 * ID.
 */
using EmbeddedHttpServer.Core;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace EmbeddedHttpServer.Utils
{
    public class HttpSessionsManager
    {
        public delegate bool SessionsSelector(HttpSession session);

        private readonly ConcurrentDictionary<string, HttpSession> _Sessions = new ConcurrentDictionary<string, HttpSession>();
        private readonly ConcurrentDictionary<string, HttpSession> _SessionsByEpId = new ConcurrentDictionary<string, HttpSession>();

        private DateTime _LastCleaned = DateTime.UtcNow;

        public HttpSession FetchById(string sessionId)
        {
            // Null, empty or whitespace-only IDs return null without a dictionary lookup.
            if (sessionId == null || sessionId.Trim() == "")
                return null;

            HttpSession session;
            _Sessions.TryGetValue(sessionId, out session);
            return session;
        }

        public HttpSession FetchByEpId(string epId)
        {
            if (epId == null || epId.Trim() == "")
                return null;

            HttpSession session;
            _SessionsByEpId.TryGetValue(epId, out session);
            return session;
        }

        /// <summary>
        /// Iterates the ID index only, so a session also indexed by EpId is tested once.
        /// </summary>
        public HttpSession[] Search(SessionsSelector predicate)
        {
            var result = new List<HttpSession>();
            foreach (var val in _Sessions.Values)
            {
                if (predicate(val))
                    result.Add(val);
            }

            return result.ToArray();
        }

        public void OnSessionApply(Action<HttpSession> foundedSession)
        {
            foreach (var val in _Sessions.Values)
            {
                foundedSession(val);
            }
        }

        public void OnSessionApply(SessionsSelector predicate, Action<HttpSession> foundedSession)
        {
            foreach (var val in _Sessions.Values)
            {
                if (predicate(val))
                    foundedSession(val);
            }
        }

        public void CleanSessions()
        {
            Queue<HttpSession> toDestroy = null;
            // Expired sessions are gathered first and destroyed afterwards; the queue is created
            // only when at least one is found.
            foreach (var sessionKvp in _Sessions)
            {
                if (sessionKvp.Value.IdleTime > sessionKvp.Value.MaxIdleTime)
                {
                    if (toDestroy == null)
                        toDestroy = new Queue<HttpSession>();

                    toDestroy.Enqueue(sessionKvp.Value);
                }
            }

            if (toDestroy != null)
            {
                while (toDestroy.Count > 0)
                {
                    DestroySession(toDestroy.Dequeue());
                }
            }

            _LastCleaned = DateTime.UtcNow;
        }

        public void RegisterSession(HttpSession session, HttpResponse response = null)
        {
            // on effectue un nettoyage global des sessions 
            // toutes les 5 minutes
            if ((DateTime.UtcNow - _LastCleaned).TotalMinutes > 5)
            {
                this.CleanSessions();
            }

            // A session whose ID is already present replaces the earlier entry without disposing
            // it.
            _Sessions[session.ID] = session;
            if (session.EpId != null)
            {
                _SessionsByEpId[session.EpId] = session;
            }

            if (response != null)
            {
                response.SetCookie("SESSION_ID", session.ID, true, 0, "/");
                response.Request._Session = session;
            }
        }

        public void DestroySession(HttpSession session)
        {
            if (session == null)
                return;

            HttpSession remSession;
            // Removing through ICollection of key-value pairs deletes the EpId entry only if it
            // still maps to this same session, so a newer session under that EpId is kept.
            if (session.EpId != null)
            {
                ((ICollection<KeyValuePair<string, HttpSession>>)_SessionsByEpId).Remove(new KeyValuePair<string, HttpSession>(session.EpId, session));
            }

            // The instance actually removed by ID is the one disposed; it can differ from the
            // argument if another session was registered with the same ID.
            _Sessions.TryRemove(session.ID, out remSession);

            if (remSession != null)
            {
                remSession.Dispose();
            }
        }
    }
}
