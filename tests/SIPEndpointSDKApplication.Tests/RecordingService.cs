/*
 * Implements the HTTP channel's endpoint service interface in memory for the channel tests. Every
 * action method appends its name to Calls and reports success, and RegisterDn and Stream also
 * append their arguments. The getters return fixed values. After an exchange, tests compare Calls
 * and the settable properties to see which service member each HTTP request reached and with what
 * arguments.
 */
using System.Collections.Generic;

namespace SIPEndpointSDKApplication.Tests
{
  /// <summary>
  /// The endpoint service of the SIP application as its HTTP channel sees it; it keeps what it is
  /// asked (the application's own service is a WinForms form over WPF types, which Mono cannot make).
  /// </summary>
  class RecordingService : SepService
  {
    /// <summary>
    /// Grows in call order and is never cleared, so a test that reuses one instance also sees every
    /// earlier call.
    /// </summary>
    public readonly List<string> Calls = new List<string>();
    /// <summary>
    /// Set and cleared only by the microphone mute methods, which IsMicrophoneMuted follows. The
    /// speaker's state is not tracked, and IsSpeakerMuted stays false.
    /// </summary>
    bool micMuted;
    public Dictionary<string, bool> Ping() { Calls.Add("Ping"); return new Dictionary<string, bool> { { "IsActive", true } }; }
    public void Dispose() { Calls.Add("Dispose"); }
    public bool MuteMicrophone() { Calls.Add("MuteMicrophone"); micMuted = true; return true; }
    public bool UnmuteMicrophone() { Calls.Add("UnmuteMicrophone"); micMuted = false; return true; }
    public bool MuteSpeaker() { Calls.Add("MuteSpeaker"); return true; }
    public bool UnmuteSpeaker() { Calls.Add("UnmuteSpeaker"); return true; }
    public string DnSIP { get { return "1000"; } }
    public string ServerSIP { get { return "127.0.0.1:5060"; } }
    public Dictionary<string, string> Options { get; set; }
    public int PingPeriod { get; set; }
    public string VersionNumber { get { return "8.5.106.1"; } }
    public Dictionary<string, object> SIPEndpointParameters { get; set; }
    public bool IsHeadsetAvailable { get { return false; } }
    public bool IsMicrophoneMuted { get { return micMuted; } }
    /// <summary>
    /// Plain auto-properties: a value set through the channel shows only in the property, never in
    /// Calls.
    /// </summary>
    public int SpeakerVolume { get; set; }
    public int MicrophoneVolume { get; set; }
    public bool IsSpeakerMuted { get { return false; } }
    public int NbActiveCalls { get { return 1; } }
    public bool IsEndpointActive { get { return true; } }
    public string SpeakerName { get { return "Speaker"; } }
    public string MicrophoneName { get { return "Microphone"; } }
    public bool RegisterDn(string[] addresses, string[] users) { Calls.Add("RegisterDn " + string.Join(",", users) + "@" + string.Join(",", addresses)); return true; }
    public bool UnregisterDn() { Calls.Add("UnregisterDn"); return true; }
    /// <summary>
    /// Records only the Operation field of the operation, so Id, Parameter and the other fields are
    /// not checked.
    /// </summary>
    public bool Stream(SepOperation operation) { Calls.Add("Stream " + operation.Operation); return true; }
    public SepOperation Result { get; set; }
  }
}
