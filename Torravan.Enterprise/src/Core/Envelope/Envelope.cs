using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Enterprise.Core
{
  /// <summary>
  /// One step of what happened to an object: the message that caused it, the request it
  /// answers (if any), the state it leaves the object in and why.
  /// </summary>
  [Serializable]
  public class PayLoadContext : IPayLoadContext
  {
    public PayLoadContext(IMessage msg, ContextStateType state, ReasonTypes reason) : this(msg, null, state, reason) { }

    public PayLoadContext(IMessage msg, IMessage rawRequest, ContextStateType state, ReasonTypes reason)
    {
      this.msg = msg;
      RawRequest = rawRequest;
      ContextState = state;
      Reason = reason;
      TimeStamp = DateTime.Now.Ticks;
    }

    public ContextStateType ContextState { get; private set; }
    public ReasonTypes Reason { get; private set; }
    public IMessage msg { get; private set; }
    public IMessage RawRequest { get; private set; }
    public long TimeStamp { get; private set; }

    public IPayLoadContext ShallowCopy() { return (IPayLoadContext)MemberwiseClone(); }
    public IPayLoadContext DeepCopy() { return ShallowCopy(); }
  }
}

namespace Torravan.Enterprise.Core.Envelope
{
  /// <summary>
  /// The contexts an envelope went through (the last is the current one), who sent it and the
  /// correlator data of the request it answers.
  /// </summary>
  [Serializable]
  public class Header : IHeader
  {
    private readonly List<IPayLoadContext> contexts = new List<IPayLoadContext>();

    public Header(IPayLoadContext context, string correlatorData) : this(context, null, null, correlatorData) { }

    public Header(IPayLoadContext context) : this(context, null, null, null) { }

    public Header(IPayLoadContext[] contexts, string sourceName, string sourceUid, string correlatorData = null) : this((IPayLoadContext)null, sourceName, sourceUid, correlatorData)
    {
      if (contexts != null) this.contexts.AddRange(contexts.Where(c => c != null));
    }

    public Header(IPayLoadContext context, string sourceName, string sourceUid, string correlatorData = null)
    {
      if (context != null) contexts.Add(context);
      SourceName = sourceName;
      SourceUid = sourceUid;
      CorrelatorData = correlatorData;
    }

    /// <summary>
    /// The same contexts and sender as the header given, with other correlator data.
    /// </summary>
    public Header(IHeader header, string correlatorData)
    {
      for (int i = 0; header != null && i < header.Count; i++) contexts.Add(header.ContextByIndex(i));
      if (header != null) { SourceName = header.SourceName; SourceUid = header.SourceUid; State = header.State; Message = header.Message; }
      CorrelatorData = correlatorData;
    }

    public int Count { get { return contexts.Count; } }

    /// <summary>
    /// The reference id of the current message: the request it answers.
    /// </summary>
    public int CorrelationId
    {
      get { var c = CurrentContext; return c != null && c.msg != null ? Helper.GetReferenceId(c.msg) : -1; }
    }

    public string CorrelatorData { get; private set; }
    public int State { get; set; }
    public string Message { get; set; }
    public string SourceUid { get; private set; }
    public string SourceName { get; private set; }

    public IPayLoadContext ContextByIndex(int index) { return contexts[index]; }

    public IPayLoadContext CurrentContext { get { return contexts.Count > 0 ? contexts[contexts.Count - 1] : null; } }

    public void Add(IPayLoadContext context) { contexts.Add(context); }

    public IHeader ShallowCopy() { return (IHeader)MemberwiseClone(); }
    public IHeader DeepCopy() { return new Header(this, CorrelatorData); }
  }

  /// <summary>
  /// An object sent to subscribers with the header telling what happened to it; the request
  /// that caused it travels along.
  /// </summary>
  [Serializable]
  public class Envelope<T> : IEnvelope<T>
  {
    public Envelope(T body, IHeader header) : this(null, body, header) { }

    public Envelope(IRequest request, T body, IHeader header)
    {
      this.request = request;
      Body = body;
      Header = header;
      EnvelopeState = EnvelopeStateType.Created;
    }

    public IRequest request { get; private set; }
    public EnvelopeStateType EnvelopeState { get; private set; }
    public IHeader Header { get; private set; }
    public T Body { get; private set; }

    public IEnvelope<T> ShallowCopy() { return (IEnvelope<T>)MemberwiseClone(); }
    public IEnvelope<T> DeepCopy() { return new Envelope<T>(request, Body, Header != null ? Header.DeepCopy() : null); }
  }

  /// <summary>
  /// An envelope that tells of one device of its body (an agent's state on a media of its
  /// place): the device resolves.
  /// </summary>
  [Serializable]
  public class DeviceEnvelope<T> : Envelope<T>, IDeviceResolver
  {
    private readonly IDevice device;

    public DeviceEnvelope(T body, IHeader header, IDevice device) : base(body, header) { this.device = device; }

    public IDevice FindDevice() { return device; }
  }
}
