// Plain stand-in for GcuLib, the native SIP/media stack that the Selrebex provider wraps;
// the real one is a device-level library that cannot be had. No SIP and no media: a registration
// succeeds at once, a dialled call rings at the far end and is answered there, Ring() plays a far
// end calling in, and the audio devices are plain settings. Reports are raised on the calling
// thread. Only what the provider and the msclr helpers call is here.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// GcuCore keeps connections and calls in dictionaries, keyed by ids counted up from 1, and routes
/// every state change through Report, which writes the new state into that connection's or call's
/// stored event-args object and raises the event with that same object each time. Enable works only
/// after Start, and Dial works only on a Registered connection, otherwise returning -1. Answer
/// works only from Ringing, Hold only from Connected and Retrieve only from Held, and each returns
/// false otherwise. Stop releases every call and then disables every connection, but leaves the
/// connections added.
/// </summary>
public enum GSFlagState
{
    GSFlagStateFalse,
    GSFlagStateTrue
}

public static class Module1
{
    // The native free for a buffer the stack handed out (msclr NativeBuffer).
    public static unsafe void bgo(void* ptr)
    {
        if (ptr != null) Marshal.FreeHGlobal((IntPtr)ptr);
    }
}

namespace GcuLib
{
    public enum GcuRegState { Disabled, Registering, Registered, Unregistering, Unregistered }

    public enum GcuCallState { Dialing, Alerting, Ringing, Connected, Held, Disconnected }

    public class GcuRegEventArgs : EventArgs
    {
        public int ConnectionId;
        public string User, Domain, Transport;
        public GcuRegState State;
    }

    public class GcuCallEventArgs : EventArgs
    {
        public int CallId, ConnectionId;
        public string Remote;
        public bool Video;
        public GcuCallState State;
    }

    public class GcuAudioDevice
    {
        public string Name;
        public bool Muted;
        public int Volume = 50;
    }

    public class GcuCore
    {
        public GcuCore()
        {
            Current = this;
        }

        // The last core made, so a test can play the far end (Ring).
        public static GcuCore Current { get; private set; }

        public event EventHandler<GcuRegEventArgs> RegistrationChanged;
        public event EventHandler<GcuCallEventArgs> CallChanged;

        public readonly string Version = "stand-in";
        public readonly string[] AudioInDevices = { "Microphone" };
        public readonly string[] AudioOutDevices = { "Speaker" };
        public readonly GcuAudioDevice Mic = new GcuAudioDevice { Name = "Microphone" };
        public readonly GcuAudioDevice Speaker = new GcuAudioDevice { Name = "Speaker" };
        public string RingerName = "Speaker";
        public bool HeadsetAvailable;
        public readonly Dictionary<string, string> Settings = new Dictionary<string, string>();
        public bool IsStarted { get; private set; }

        public void Start() { IsStarted = true; }

        public void Stop()
        {
            foreach (int id in new List<int>(calls.Keys)) Release(id);
            foreach (int id in new List<int>(lines.Keys)) Disable(id);
            IsStarted = false;
        }

        public void RefreshDevices() { }

        public int AddConnection(string user, string domain, string transport)
        {
            lines[++lastLine] = new GcuRegEventArgs { ConnectionId = lastLine, User = user, Domain = domain, Transport = transport };
            return lastLine;
        }

        public bool SetPassword(int connectionId, string password)
        {
            return lines.ContainsKey(connectionId);
        }

        public bool Enable(int connectionId)
        {
            if (!IsStarted || !lines.ContainsKey(connectionId)) return false;
            Report(connectionId, GcuRegState.Registering);
            Report(connectionId, GcuRegState.Registered);
            return true;
        }

        public bool Disable(int connectionId)
        {
            if (!lines.ContainsKey(connectionId)) return false;
            if (lines[connectionId].State == GcuRegState.Registered)
            {
                Report(connectionId, GcuRegState.Unregistering);
                Report(connectionId, GcuRegState.Unregistered);
            }
            return true;
        }

        public bool Remove(int connectionId)
        {
            return Disable(connectionId) && lines.Remove(connectionId);
        }

        // Returns the call id, or -1 when the connection is not registered.
        public int Dial(int connectionId, string destination, bool video)
        {
            GcuRegEventArgs line;
            if (!lines.TryGetValue(connectionId, out line) || line.State != GcuRegState.Registered) return -1;
            int id = NewCall(connectionId, destination, video, GcuCallState.Dialing);
            Report(id, GcuCallState.Alerting);
            Report(id, GcuCallState.Connected);
            return id;
        }

        // The far end calls in on a connection; returns the call id.
        public int Ring(int connectionId, string from, bool video)
        {
            return NewCall(connectionId, from, video, GcuCallState.Ringing);
        }

        public bool Answer(int callId, bool video)
        {
            return Move(callId, GcuCallState.Ringing, GcuCallState.Connected);
        }

        public bool Hold(int callId)
        {
            return Move(callId, GcuCallState.Connected, GcuCallState.Held);
        }

        public bool Retrieve(int callId)
        {
            return Move(callId, GcuCallState.Held, GcuCallState.Connected);
        }

        public bool Release(int callId)
        {
            if (!calls.ContainsKey(callId)) return false;
            Report(callId, GcuCallState.Disconnected);
            muted.Remove(callId);
            return calls.Remove(callId);
        }

        public bool MuteCall(int callId, bool mute)
        {
            if (!calls.ContainsKey(callId)) return false;
            muted[callId] = mute;
            return true;
        }

        public bool IsCallMuted(int callId)
        {
            return muted.ContainsKey(callId) && muted[callId];
        }

        private int NewCall(int connectionId, string remote, bool video, GcuCallState state)
        {
            calls[++lastCall] = new GcuCallEventArgs { CallId = lastCall, ConnectionId = connectionId, Remote = remote, Video = video };
            Report(lastCall, state);
            return lastCall;
        }

        private bool Move(int callId, GcuCallState from, GcuCallState to)
        {
            if (!calls.ContainsKey(callId) || calls[callId].State != from) return false;
            Report(callId, to);
            return true;
        }

        private void Report(int connectionId, GcuRegState state)
        {
            lines[connectionId].State = state;
            if (RegistrationChanged != null) RegistrationChanged(this, lines[connectionId]);
        }

        private void Report(int callId, GcuCallState state)
        {
            calls[callId].State = state;
            if (CallChanged != null) CallChanged(this, calls[callId]);
        }

        private readonly Dictionary<int, GcuRegEventArgs> lines = new Dictionary<int, GcuRegEventArgs>();
        private readonly Dictionary<int, GcuCallEventArgs> calls = new Dictionary<int, GcuCallEventArgs>();
        private readonly Dictionary<int, bool> muted = new Dictionary<int, bool>();
        private int lastLine, lastCall;
    }
}
