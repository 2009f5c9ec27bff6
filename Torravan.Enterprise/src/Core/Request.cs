/*
 * Carries one protocol message together with its sender, its endpoint, optional switch guidance
 * and a parent request id, and keeps the requests a channel still waits on. A request's id is not
 * stored on the request. It is read from the message's reference id on every access, and
 * RequestManager files each request under the id it has at the moment Add is called.
 * GetInitialRequest follows ParentRequestId links through that same store back to the oldest
 * request it still holds. Every access to the store locks its dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Enterprise.Core
{
  /// <summary>
  /// A protocol message on its way to or from a channel, with who sent it, the switch guidance
  /// that goes with it and the request it extends (ParentRequestId).
  /// </summary>
  [Serializable]
  public class Request : IRequest
  {
    /// <summary>
    /// The shorter constructors pass null guidance and a parent id of 0, which GetInitialRequest
    /// treats as having no parent.
    /// </summary>
    public Request(IMessage msg, Uri endpoint, string sourceUid, string sourceName)
      : this(msg, null, 0, endpoint, sourceUid, sourceName, null) { }

    public Request(IMessage msg, Uri endpoint, string sourceUid, string sourceName, string correlatorData)
      : this(msg, null, 0, endpoint, sourceUid, sourceName, correlatorData) { }

    public Request(IMessage msg, object guidance, int parentRequestId, Uri endpoint, string sourceUid, string sourceName, string correlatorData)
    {
      Msg = msg;
      Guidance = guidance;
      ParentRequestId = parentRequestId;
      Endpoint = endpoint;
      SourceUid = sourceUid;
      SourceName = sourceName;
      CorrelatorData = correlatorData;
      // Ticks of local time, in 100-nanosecond units. The receive and send stamps stay at 0 until
      // a caller sets them.
      TimeStampCreation = DateTime.Now.Ticks;
      // Only this constructor assigns ExpiresAt, because its setter is private.
      ExpiresAt = -1;
    }

    public IMessage Msg { get; private set; }
    public Uri Endpoint { get; private set; }
    /// <summary>The reference id the message was sent with.</summary>
    public int RequestId { get { return Msg != null ? Helper.GetReferenceId(Msg) : -1; } }
    public int ParentRequestId { get; private set; }
    public long TimeStampCreation { get; private set; }
    public long TimeStampRcv { get; set; }
    public long TimeStampTx { get; set; }
    public long ExpiresAt { get; private set; }
    public bool RequestResult { get; set; }
    public string SourceUid { get; private set; }
    public string SourceName { get; private set; }
    public bool IsOriginating { get; set; }
    public string CorrelatorData { get; private set; }
    public object Guidance { get; private set; }

    /// <summary>
    /// Writes only the id, SourceUid and CorrelatorData. The message, endpoint, guidance and time
    /// stamps are not written through this method.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("RequestId", RequestId);
      info.AddValue("SourceUid", SourceUid);
      info.AddValue("CorrelatorData", CorrelatorData);
    }

    /// <summary>
    /// MemberwiseClone copies the fields, so the copy shares the same message, endpoint and
    /// guidance objects with the original. DeepCopy returns the same kind of copy.
    /// </summary>
    public IRequest ShallowCopy() { return (IRequest)MemberwiseClone(); }
    public IRequest DeepCopy() { return ShallowCopy(); }
  }

  /// <summary>
  /// The requests a channel sent and still waits on, by reference id.
  /// </summary>
  public class RequestManager : IRequestManager
  {
    private readonly Dictionary<int, IRequest> requests = new Dictionary<int, IRequest>();

    /// <summary>
    /// Parent is only kept for callers; nothing in this class reads it.
    /// </summary>
    public RequestManager(object parent) { Parent = parent; }

    public object Parent { get; private set; }

    /// <summary>
    /// A request with an id already present replaces the stored one. A request whose message is
    /// null is filed under -1.
    /// </summary>
    public void Add(IRequest request) { lock (requests) requests[request.RequestId] = request; }

    /// <summary>
    /// Returns a snapshot, so later adds and deletes do not change an array already handed out.
    /// </summary>
    public IRequest[] ListRequests() { lock (requests) return requests.Values.ToArray(); }

    public IRequest GetRequestByMsg(IMessage msg) { return msg == null ? null : GetRequestById(Helper.GetReferenceId(msg)); }

    public IRequest GetRequestById(int id) { lock (requests) { IRequest r; return requests.TryGetValue(id, out r) ? r : null; } }

    /// <summary>
    /// Climbs while the parent id is above 0 and that parent is stored. Example: request 7 has
    /// parent 5, 5 has parent 3, and 3 is not stored, so the result is request 5. A null request
    /// gives null. The stored ids must not form a loop, because the walk ends only on a parent id
    /// of 0 or less, or on a missing parent.
    /// </summary>
    public IRequest GetInitialRequest(IRequest request)
    {
      while (request != null && request.ParentRequestId > 0)
      {
        var parent = GetRequestById(request.ParentRequestId);
        if (parent == null) break;
        request = parent;
      }
      return request;
    }

    public int Count() { lock (requests) return requests.Count; }

    /// <summary>
    /// Returns false when no request has that id.
    /// </summary>
    public bool DeleteRequestById(int id) { lock (requests) return requests.Remove(id); }
  }
}
