/*
 * Holds the state of one SIP session and its properties dictionary. The dictionary always carries
 * two flags, VQAlarm and VQAlarmChanged. UpdateProperties treats VQAlarm and VQAlarmOff events as
 * flag toggles rather than call states, so Status keeps the last real call status. Each update
 * replaces Properties with the caller's dictionary.
 */
using System.Collections.Generic;

namespace Torravan.Sip.Endpoint
{
    public class Session
    {
        public Session(string id, SessionStatus status, int sessionIntId, int connectionId, bool hasVideo, string xtraHeaders, string remotePartyAddress)
        {
            Id = id;
            Status = status;
            SessionIntId = sessionIntId;
            ConnectionId = connectionId;
            HasVideo = hasVideo;
            XtraHeaders = xtraHeaders;
            RemotePartyAddress = remotePartyAddress;

            // Seeds the flags so that the first UpdateProperties call can read
            // Properties["VQAlarm"] without a missing key.
            Properties = new Dictionary<string, object>();
            Properties.Add("VQAlarm", false);
            Properties.Add("VQAlarmChanged", false);
        }

        public string Id { get; internal set; }

        public int SessionIntId { get; internal set; }

        public SessionStatus Status { get; internal set; }

        public int ConnectionId { get; internal set; }

        public bool HasVideo { get; internal set; }

        public string XtraHeaders { get; internal set; }

        public string RemotePartyAddress { get; internal set; }

        public IDictionary<string, object> Properties { get; private set; }

        /// <summary>
        /// The passed dictionary must be non-null and must not already hold VQAlarm or
        /// VQAlarmChanged, since Add would throw; afterwards it becomes Properties itself.
        /// </summary>
        internal void UpdateProperties(IDictionary<string, object> properties, string id, SessionStatus status, int sessionIntId, int connectionId, bool hasVideo, string xtraHeaders, string remotePartyAddress)
        {
            Id = id;
            // Alarm events leave Status alone. For example, a Connected session stays Connected
            // after VQAlarm.
            if (status != SessionStatus.VQAlarm && status != SessionStatus.VQAlarmOff)
            {
                Status = status;
            }
            SessionIntId = sessionIntId;
            ConnectionId = connectionId;
            // A Ringing update leaves the existing HasVideo value in place.
            if (status != SessionStatus.Ringing)
            {
                HasVideo = hasVideo;
            }
            if (status == SessionStatus.VQAlarm)
            {
                properties.Add("VQAlarm", true);
                properties.Add("VQAlarmChanged", true);
            }
            else if (status == SessionStatus.VQAlarmOff)
            {
                properties.Add("VQAlarm", false);
                properties.Add("VQAlarmChanged", true);
            }
            else
            {
                // Other events carry the alarm forward: after VQAlarm then Held, VQAlarm stays
                // true and VQAlarmChanged becomes false.
                properties.Add("VQAlarm", (bool)Properties["VQAlarm"]);
                properties.Add("VQAlarmChanged", false);
            }
            XtraHeaders = xtraHeaders;
            RemotePartyAddress = remotePartyAddress;
            Properties = properties;
        }
    }
}
