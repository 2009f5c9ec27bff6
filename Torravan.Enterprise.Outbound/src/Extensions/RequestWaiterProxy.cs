/*
 * Waits for one correlated reply to an outbound request, and gives the reply or a timeout envelope
 * to a blocking or callback-based caller. BeginInvoke runs the send delegate to completion and
 * records the event, error, device, chain and record handle expected in reply. It also clears any
 * earlier signal and stored reply. OnNewEnvelope runs on the receiving side: it tests each
 * incoming envelope against those expectations, stores a match under a key built from them and
 * sets the wait handle. EndInvoke blocks on that handle up to the configured timeout, then returns
 * the stored envelope, optionally rewrapped with a correlator, or a synthetic error envelope.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Exceptions.Protocol;
using ProtocolException = Torravan.Enterprise.Exceptions.Protocol.ProtocolException;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Core.Commons;

namespace Torravan.Enterprise.Extensions
{
  /// <summary>
  /// This class is only intended for internal use by Torravan.Enterprise.Services.Core
  /// Do not reuse it elsewhere
  /// </summary>
  public class RequestWaiterProxy<T> where T : ISerializable
  {
    /// <summary>
    /// Only the IMessage-returning BeginInvoke overload assigns this; log lines and the timeout
    /// warning read it for the submitted message's name and reference id.
    /// </summary>
    private IMessage m_RawMessage;
    /// <summary>
    /// These fields, from m_ExpectedEvent to m_ExpectedRecordHandle, hold the expectations of the
    /// most recent BeginInvoke only. A later call replaces them, and with them the key that
    /// EndInvoke and OnNewEnvelope compute.
    /// </summary>
    private string m_ExpectedEvent;
    private string m_ErrorEvent;
    private IDevice m_ExpectedDevice;
    private int m_ExpectedChainID;
    private int m_ExpectedRecordHandle;

    /// <summary>
    /// This lock is separate from lockProxy, so reading RefIdToReceive never waits behind a
    /// BeginInvoke, EndInvoke or OnNewEnvelope holding lockProxy.
    /// </summary>
    private object _sync2 = new object();
    /// <summary>
    /// Set by both working BeginInvoke overloads to the reference id of the request just sent, or
    /// -1 when the IMessage overload got a null message back.
    /// </summary>
    internal int RefIdToReceive
    {
      get
      {
        lock (_sync2) return _refIdToReceive;
      }
      set
      {
        lock (_sync2) _refIdToReceive = value;
      }
    }

    /// <summary>
    /// Per-request data kept in contextDictionary under the request's IAsyncResult: the wrapped
    /// user callback, the reference id and the correlator that EndInvoke puts on the returned
    /// header.
    /// </summary>
    private class Context
    {
      private ProxyCallBack m_CallBack;
      private object m_ContextObject;
      private int m_RefId;
      private string m_Correlator;

      #region [Getter / Setters]

      public ProxyCallBack callBack
      {
        get
        {
          return m_CallBack;
        }
        set
        {
          m_CallBack = value;
        }
      }
      public object contextObject
      {
        get
        {
          return m_ContextObject;
        }
        set
        {
          m_ContextObject = value;
        }
      }
      public int RefId
      {
        get
        {
          return m_RefId;
        }
        set
        {
          m_RefId = value;
        }
      }
      public string Correlator
      {
        get
        {
          return m_Correlator;
        }
        set
        {
          m_Correlator = value;
        }
      }

      #endregion
    }

    /// <summary>
    /// Guards the expectation fields, the key built from them and the paired updates to
    /// envelopeDictionary and contextDictionary across BeginInvoke, EndInvoke and OnNewEnvelope.
    /// </summary>
    private object lockProxy = new object();
    /// <summary>
    /// Volatile because EndInvoke reads it outside lockProxy to skip waiting when the matching
    /// reply has already arrived.
    /// </summary>
    private volatile bool _newEvent = false;
    private int _refIdToReceive = -1;

    /// <summary>
    /// An auto-reset event, so a successful WaitOne consumes the signal. A signal left set because
    /// EndInvoke took the _newEvent shortcut is cleared by the Reset in BeginInvoke.
    /// </summary>
    private EventWaitHandle wh = new AutoResetEvent(false);

    /// <summary>
    /// Holds matched reply envelopes keyed by the concatenated expectation string, from
    /// OnNewEnvelope until EndInvoke takes or discards them.
    /// </summary>
    private IThreadSafeDictionary<string, object> envelopeDictionary = new ThreadSafeDictionary<string, object>();

    // To identify which AR is calling Callback 
    private IThreadSafeDictionary<IAsyncResult, Context> contextDictionary = new ThreadSafeDictionary<IAsyncResult, Context>();

    /// <summary>
    /// Milliseconds EndInvoke waits for a reply. It defaults to 10000 and can be set through the
    /// constructor, with Timeout.Infinite meaning wait forever.
    /// </summary>
    private int milliSecondsTimeout = 10000;

    /// <summary>
    /// Accepts Timeout.Infinite unchanged. For example, 500 or 30000 is stored, while 250 throws.
    /// </summary>
    public RequestWaiterProxy(int responseTimeout)
    {
      if (responseTimeout == Timeout.Infinite)
      {
        // Timeout.Infinite == -1
        milliSecondsTimeout = responseTimeout;
      }
      else
      {
        // Values from 0 through 499 are rejected with a ProtocolException.
        if (responseTimeout >= 0 && responseTimeout < 500)
          throw new ProtocolException("Invalid TimeOut");

        milliSecondsTimeout = responseTimeout;
      }
    }

    public RequestWaiterProxy()
    {
      // milliSecondsTimeout keep its default value of 10000
    }

    /// <summary>
    /// Forwards with a null correlator, so EndInvoke hands back the stored reply envelope without
    /// rewrapping its header.
    /// </summary>
    public IAsyncResult BeginInvoke(string expectedEvent, string errorEvent, IDevice expectedDevice, int expectedChainID, int expectedRecordHandle, IThreadSafeDictionary<IAsyncResult, RequestWaiterProxy<T>> proxyDict, EMethodDelegate functionDelegate, AsyncCallback callBack, object context, params object[] list)
    {
      return BeginInvoke(expectedEvent, errorEvent, expectedDevice, expectedChainID, expectedRecordHandle, proxyDict, functionDelegate, callBack, context, null, list);
    }

    /// <summary>
    /// Sends through an int-returning delegate whose result is the reference id. The send completes
    /// before this method returns; only the wait for the reply is deferred to EndInvoke.
    /// </summary>
    public IAsyncResult BeginInvoke(string expectedEvent, string errorEvent, IDevice expectedDevice, int expectedChainID, int expectedRecordHandle, IThreadSafeDictionary<IAsyncResult, RequestWaiterProxy<T>> proxyDict, EMethodDelegate functionDelegate, AsyncCallback callBack, object context, string correlatorData, params object[] list)
    {
      Context ctx = new Context();
      AsyncCallback acb = null;
      int refId = -1;
      IAsyncResult iaRes = null;
      System.Runtime.Remoting.Messaging.AsyncResult ar;
      EMethodDelegate dl;
      ProxyCallBack ncb;

      // Expectations, reset state, context and registration are all set under lockProxy. An
      // OnNewEnvelope running at the same time therefore sees either the old or the new
      // expectations as a whole, never a mix.
      lock (lockProxy)
      {
        m_ExpectedEvent = expectedEvent;
        m_ErrorEvent = errorEvent;
        m_ExpectedDevice = expectedDevice;
        m_ExpectedChainID = expectedChainID;
        m_ExpectedRecordHandle = expectedRecordHandle;

        // Clearing the flag and the event before the send means a reply to this request can only
        // be signalled after this point. A stale signal from an earlier request cannot satisfy the
        // next EndInvoke.
        _newEvent = false;
        wh.Reset();
        // The key is the plain concatenation of the five expectations with invariant-culture
        // numbers. For example, event "A", error "B", device name "D", chain 12 and handle 3 give
        // "ABD123". Any reply already stored under it is dropped.
        envelopeDictionary.Remove(m_ExpectedEvent + m_ErrorEvent + m_ExpectedDevice.Name + m_ExpectedChainID.ToString(System.Globalization.CultureInfo.InvariantCulture) + m_ExpectedRecordHandle.ToString(System.Globalization.CultureInfo.InvariantCulture));

        // No delegate-level callback is passed; a user callback, if any, is dispatched later
        // through CallbackThread.
        iaRes = functionDelegate.BeginInvoke(list, acb, context);
        ar = iaRes as System.Runtime.Remoting.Messaging.AsyncResult;
        dl = (EMethodDelegate)ar.AsyncDelegate;
        // EndInvoke on the delegate blocks until the send function returns, so refId is known
        // before the context is stored.
        refId = dl.EndInvoke(ar);

        ctx.Correlator = correlatorData;
        ctx.RefId = refId;

        RefIdToReceive = refId;
        // The same Context object gets its callBack assigned below. Because the dictionary holds
        // the reference, CallbackThread sees the callback without a second Add.
        contextDictionary.Add(ar, ctx);

        // When a registry is supplied, this proxy is also findable from the IAsyncResult the
        // caller receives.
        if (proxyDict != null)
          proxyDict.Add(ar, this);
      } // lock(lockProxy)

      if (ELogger.esdkLog != null)
      {
        ELogger.esdkLog.Debug(string.Format("Outbound Proxy [BeginInvoke] Thread [Id] {0} Storing Request [Name] {1} [ReqId] {2}",
          Thread.CurrentThread.ManagedThreadId.ToString(System.Globalization.CultureInfo.InvariantCulture),
          (m_RawMessage != null ? m_RawMessage.Name : "?"),
          refId.ToString(System.Globalization.CultureInfo.InvariantCulture)));
      }

      // The callback is wrapped and stored before the work item is queued, so CallbackThread
      // always finds both the context entry and its callback.
      if (callBack != null)
      {
        ncb = new ProxyCallBack(callBack);
        ctx.callBack = ncb;

        if (ELogger.esdkLog != null)
        {
          ELogger.esdkLog.Debug("Outbound Proxy [BeginInvoke] [ReqId] " + refId.ToString(System.Globalization.CultureInfo.InvariantCulture) + " Queuing Callback");
        }

        // workaround .NET 3.5 SP1 bug
        // BeginInvoke thrown exception of AsyncResult in finally block
        // EndInvoke of this AsyncResult expect regular return flow
        ThreadPool.QueueUserWorkItem(CallbackThread, iaRes);
      }

      // The delegate call has already been ended, so its wait handle is released here. Callers
      // wait for the reply through this class's EndInvoke, not through the returned result's
      // AsyncWaitHandle.
      iaRes.AsyncWaitHandle.Close();

      return iaRes;
    }

    /// <summary>
    /// Same flow as the int overload, except the delegate returns the sent message, which is kept
    /// in m_RawMessage and from which the reference id is read.
    /// </summary>
    public IAsyncResult BeginInvoke(string expectedEvent, string errorEvent, IDevice expectedDevice, int expectedChainID, int expectedRecordHandle, IThreadSafeDictionary<IAsyncResult, RequestWaiterProxy<T>> proxyDict, EMethodDelegateM functionDelegate, AsyncCallback callBack, object context, string correlatorData, params object[] list)
    {
      Context ctx = new Context();
      AsyncCallback acb = null;
      int refId = -1;
      IAsyncResult iaRes = null;
      IMessage evtmatch;
      System.Runtime.Remoting.Messaging.AsyncResult ar;
      EMethodDelegateM dl;
      ProxyCallBack ncb;

      lock (lockProxy)
      {
        m_ExpectedEvent = expectedEvent;
        m_ErrorEvent = errorEvent;
        m_ExpectedDevice = expectedDevice;
        m_ExpectedChainID = expectedChainID;
        m_ExpectedRecordHandle = expectedRecordHandle;

        _newEvent = false;
        wh.Reset();
        envelopeDictionary.Remove(m_ExpectedEvent + m_ErrorEvent + m_ExpectedDevice.Name + m_ExpectedChainID.ToString(System.Globalization.CultureInfo.InvariantCulture) + m_ExpectedRecordHandle.ToString(System.Globalization.CultureInfo.InvariantCulture));

        iaRes = functionDelegate.BeginInvoke(list, acb, context);
        ar = iaRes as System.Runtime.Remoting.Messaging.AsyncResult;
        dl = (EMethodDelegateM)ar.AsyncDelegate;
        evtmatch = dl.EndInvoke(ar);
        m_RawMessage = evtmatch;
        // A null message gives -1, so the context and RefIdToReceive then carry -1.
        refId = evtmatch != null ? Helper.GetReferenceId(evtmatch) : -1;

        ctx.Correlator = correlatorData;
        ctx.RefId = refId;

        RefIdToReceive = refId;
        contextDictionary.Add(ar, ctx);

        if (proxyDict != null)
          proxyDict.Add(ar, this);
      } // lock(lockProxy)

      if (ELogger.esdkLog != null)
      {
        ELogger.esdkLog.Debug(string.Format("Outbound Proxy [BeginInvoke] Thread [Id] {0} Storing Request [Name] {1} [ReqId] {2}",
          Thread.CurrentThread.ManagedThreadId.ToString(System.Globalization.CultureInfo.InvariantCulture),
          (m_RawMessage != null ? m_RawMessage.Name : "?"),
          refId.ToString(System.Globalization.CultureInfo.InvariantCulture)));
      }

      if (callBack != null)
      {
        ncb = new ProxyCallBack(callBack);
        ctx.callBack = ncb;

        if (ELogger.esdkLog != null)
        {
          ELogger.esdkLog.Debug("Outbound Proxy [BeginInvoke] [ReqId] " + refId.ToString(System.Globalization.CultureInfo.InvariantCulture) + " Queuing Callback");
        }

        // workaround .NET 3.5 SP1 bug
        // BeginInvoke thrown exception of AsyncResult in finally block
        // EndInvoke of this AsyncResult expect regular return flow
        ThreadPool.QueueUserWorkItem(CallbackThread, iaRes);
      }

      iaRes.AsyncWaitHandle.Close();

      return iaRes;
    }

    /// <summary>
    /// Passes a null registry, so this proxy is not added to any IAsyncResult-keyed dictionary.
    /// </summary>
    public IAsyncResult BeginInvoke(string expectedEvent, string errorEvent, IDevice expectedDevice, int expectedChainID, int expectedRecordHandle, EMethodDelegate functionDelegate, AsyncCallback callBack, object context , string correlatorData , params object[] list)
    {
      return BeginInvoke(expectedEvent, errorEvent, expectedDevice, expectedChainID, expectedRecordHandle, null /* IDictionary */, functionDelegate, callBack, context, correlatorData , list);

    }

    /// <summary>
    /// EMethodDelegate returns a reference id and EMethodDelegateM returns the sent message.
    /// ProxyCallBack wraps the caller's AsyncCallback so it can be stored in a Context.
    /// </summary>
    public delegate int EMethodDelegate(params object[] list);
    public delegate IMessage EMethodDelegateM(params object[] list);
    public delegate void ProxyCallBack(IAsyncResult ar);

    /// <summary>
    /// Runs on a thread-pool thread and looks up the Context that BeginInvoke stored for this
    /// IAsyncResult, then calls its callback, typically to let the caller invoke EndInvoke.
    /// </summary>
    public void CallbackThread(object ar)
    {
      System.Runtime.Remoting.Messaging.AsyncResult iaRes = ar as System.Runtime.Remoting.Messaging.AsyncResult;
      contextDictionary[iaRes].callBack(iaRes);
    }

    /// <summary>
    /// Returns the reply for the request identified by ar. Every path removes ar from
    /// contextDictionary and the key from envelopeDictionary, so each IAsyncResult can be ended
    /// once.
    /// </summary>
    public object EndInvoke(IAsyncResult ar)
    {
      int reqId = -1;
      string keyRaw = null;
      Context ctx;
      string correlator;

      // The key is rebuilt from the current expectations, which are those of the latest
      // BeginInvoke on this proxy.
      lock (lockProxy)
      {
        keyRaw = m_ExpectedEvent + m_ErrorEvent + m_ExpectedDevice.Name + m_ExpectedChainID.ToString(System.Globalization.CultureInfo.InvariantCulture) + m_ExpectedRecordHandle.ToString(System.Globalization.CultureInfo.InvariantCulture);

        reqId = contextDictionary[ar].RefId;

        if (ELogger.esdkLog != null)
        {
          ELogger.esdkLog.Debug(string.Format("Outbound Proxy [EndInvoke] Thread [Id] {0} Waiting for [ReqId] {1}{2}",
            Thread.CurrentThread.ManagedThreadId.ToString(System.Globalization.CultureInfo.InvariantCulture),
            reqId.ToString(CultureInfo.InvariantCulture),
            (milliSecondsTimeout == Timeout.Infinite
            ? " INDEFINITELY" : "")));
        }
      } // lock(lockProxy)

      // _newEvent is set true by a matching OnNewEnvelope and is cleared by BeginInvoke when a new
      // request starts, together with the wait handle and any stored reply for the same key.
      if (!_newEvent)
      {
        DateTime startTime = DateTime.Now;

        // With Timeout.Infinite (-1) this blocks until OnNewEnvelope signals; otherwise it returns
        // false after milliSecondsTimeout.
        bool isSignaled = wh.WaitOne(milliSecondsTimeout);

        if (!isSignaled)
        {
          DateTime stopTime = DateTime.Now;
          TimeSpan elapsedTime = stopTime - startTime;

          // On timeout, any late-stored reply and the context are discarded so neither lingers for
          // this key or IAsyncResult.
          envelopeDictionary.Remove(keyRaw);

          ctx = contextDictionary[ar];
          correlator = ctx != null ? ctx.Correlator : null;

          contextDictionary.Remove(ar);

          if (ELogger.esdkLog != null)
          {
            int submittedReqId = Helper.GetReferenceId(m_RawMessage);

            ELogger.esdkLog.Warn(string.Format("Outbound Proxy [EndInvoke] Timeout on internal [ReqId] {0} Submitted [ReqId] {1} after ({2} ms)",
              reqId.ToString(CultureInfo.InvariantCulture),
              submittedReqId.ToString(CultureInfo.InvariantCulture),
              elapsedTime.TotalMilliseconds));
          }

          // The timeout result has a default body and an error context built from ErrorEvent with
          // code -9. Its header also has State -9, and its message is the ErrorEvent's
          // "ErrorMessage" text, such as "Request has timed out after 10003.2 ms".
          T body = default(T);
          IMessage error = new ErrorEvent(reqId, -9, "Request has timed out after " + elapsedTime.TotalMilliseconds + " ms"); ;
          IPayLoadContext context = new PayLoadContext(error, ContextStateType.Error, ReasonTypes.None);

          return new Envelope<T>(body, new Header(context, correlator) { State = -9, Message = (string)error["ErrorMessage"] });
        }
      }

      // Reached either after the wait was signalled or because _newEvent was already true; in both
      // cases OnNewEnvelope has stored the envelope under this key before setting the flag.
      IEnvelope<T> retours = envelopeDictionary[keyRaw] as IEnvelope<T>;
      envelopeDictionary.Remove(keyRaw);

      ctx = contextDictionary[ar];
      correlator = ctx != null ? ctx.Correlator : null;

      contextDictionary.Remove(ar);

      // A non-null correlator from BeginInvoke yields a new envelope with the same body and a
      // header built from the reply's header plus the correlator; otherwise the stored envelope is
      // returned as is.
      if (correlator != null)
      {
        return new Envelope<T>(retours.Body, new Header(retours.Header, correlator));
      }
      else
      {
        return retours;
      }
    }

    /// <summary>
    /// [Summary] Is executed on server reception of a new envelope
    /// </summary>
    /// <param name="msg"></param>
    public void OnNewEnvelope(IEnvelope<T> msg)
    {
      int refId;
      string keyRaw;
      bool matchEvent;

      // A null envelope is logged and ignored, so no waiter is woken.
      if (msg == null) // zero check
      {
        if (ELogger.esdkLog != null)
        {
          ELogger.esdkLog.Error(string.Format("Outbound Proxy [OnNewEnvelope] Thread [Id] {0} No valid Envelop received !",
            Thread.CurrentThread.ManagedThreadId.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }

        return;
      }

      // The correlation id is used only in log output here; matching relies on the checks below.
      refId = msg.Header != null ? msg.Header.CorrelationId : -1;

      lock (lockProxy)
      {
        // Built exactly as in BeginInvoke and EndInvoke, so a match is stored where the waiting
        // EndInvoke will look.
        keyRaw = m_ExpectedEvent
          + m_ErrorEvent
          + m_ExpectedDevice.Name
          + m_ExpectedChainID.ToString(System.Globalization.CultureInfo.InvariantCulture)
          + m_ExpectedRecordHandle.ToString(System.Globalization.CultureInfo.InvariantCulture);

        matchEvent = false;
        // Error-state envelopes are matched against the error event and record handle. All others
        // are matched against the expected event, chain id and record handle.
        if (msg.Header.CurrentContext.ContextState == ContextStateType.Error)
        {
          if (ELogger.esdkLog != null)
          {
            ELogger.esdkLog.Debug(string.Format("Outbound Proxy [OnNewEnvelope] Thread [Id] {0} check error message [Name] {1} [ReqId] {2} to expected [Key] {3}",
              Thread.CurrentThread.ManagedThreadId.ToString(System.Globalization.CultureInfo.InvariantCulture),
              (msg.Header != null && msg.Header.CurrentContext != null && msg.Header.CurrentContext.msg != null ? msg.Header.CurrentContext.msg.Name : "?"),
              refId.ToString(System.Globalization.CultureInfo.InvariantCulture),
              keyRaw));
          }

          matchEvent = CheckMessageWithErrorEvent(m_ErrorEvent, msg, m_ExpectedRecordHandle);
        }
        else
        {
          if (ELogger.esdkLog != null)
          {
            ELogger.esdkLog.Debug(string.Format("Outbound Proxy [OnNewEnvelope] Thread [Id] {0} check acknowledge message [Name] {1} [ReqId] {2} to expected [Key] {3}",
              Thread.CurrentThread.ManagedThreadId.ToString(System.Globalization.CultureInfo.InvariantCulture),
              (msg.Header != null && msg.Header.CurrentContext != null && msg.Header.CurrentContext.msg != null ? msg.Header.CurrentContext.msg.Name : "?"),
              refId.ToString(System.Globalization.CultureInfo.InvariantCulture),
              keyRaw));
          }

          matchEvent = CheckMessageWithExpectedEvent(m_ExpectedEvent, m_ExpectedDevice, m_ExpectedChainID, msg, m_ExpectedRecordHandle);
        }

        if (ELogger.esdkLog != null)
        {
          ELogger.esdkLog.Debug(string.Format("Outbound Proxy [OnNewEnvelope] Thread [Id] {0} received event [Name] {1} [ReqId] {2}",
            Thread.CurrentThread.ManagedThreadId.ToString(System.Globalization.CultureInfo.InvariantCulture),
            (msg.Header != null && msg.Header.CurrentContext != null && msg.Header.CurrentContext.msg != null ? msg.Header.CurrentContext.msg.Name : "?"),
            refId.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }

        if (matchEvent)
        {
          if (ELogger.esdkLog != null)
          {
            ELogger.esdkLog.Debug(string.Format("Outbound Proxy [OnNewEnvelope] Thread [Id] {0} Correlating event [Name] {1} [ReqId] {2} received",
              Thread.CurrentThread.ManagedThreadId.ToString(System.Globalization.CultureInfo.InvariantCulture),
              (msg.Header != null && msg.Header.CurrentContext != null && msg.Header.CurrentContext.msg != null ? msg.Header.CurrentContext.msg.Name : "?"),
              refId.ToString(System.Globalization.CultureInfo.InvariantCulture)));
          }
        }
        else
        {
          if (ELogger.esdkLog != null)
          {
            ELogger.esdkLog.Debug(string.Format("Outbound Proxy [OnNewEnvelope] Thread [Id] {0} Correlating event [Name] {1} [ReqId] {2} does not match",
              Thread.CurrentThread.ManagedThreadId.ToString(System.Globalization.CultureInfo.InvariantCulture),
              (msg.Header != null && msg.Header.CurrentContext != null && msg.Header.CurrentContext.msg != null ? msg.Header.CurrentContext.msg.Name : "?"),
              refId.ToString(System.Globalization.CultureInfo.InvariantCulture)));
          }

          // A non-matching envelope leaves the flag, the event and the dictionary untouched, so
          // the waiter keeps waiting.
          return;
        }

        if (ELogger.esdkLog != null)
        {
          ELogger.esdkLog.Debug("Outbound Proxy [OnNewEnvelope] [ReqId] " + refId.ToString(System.Globalization.CultureInfo.InvariantCulture) + " added to dictionary");
        }
        // The stored envelope is added inside the lock, before the flag and signal below, so
        // EndInvoke never wakes to an empty slot.
        envelopeDictionary.Add(keyRaw, msg);

      } // lock(lockProxy)

      // The flag covers an EndInvoke that has not yet reached WaitOne; Set wakes one that is
      // already waiting.
      _newEvent = true;
      wh.Set();
    }

    //
    // Sample enveloppe
    // RegisterAddressResp
    //    UserData = MessageType:TRegisterAddressResp
    //     MessageType = {TRegisterAddressResp}
    //     ReferenceID = {1}
    //     RegisterMode = {smModeDefault}
    //     ThisDN = {3001}
    //     ThisQueue = {AgentQueue}
    //
    private bool CheckMessageWithExpectedEvent(string expectedEvent, IDevice expectedDevice, int expectedChainID, IEnvelope<T> msg, int expectedRecordHandle)
    {
      // Requires a raw message in the header's current context plus a key-value collection from
      // it; without either the envelope does not match.
      IMessage rawMessage = null;
      if (msg != null)
      {
        rawMessage = msg.Header.CurrentContext.msg;
      }

      if (rawMessage == null)
        return false;

      KeyValueCollection kvc = null;
      if (rawMessage["UserData"] != null)
      {
        //  match for all messages other than InteractionPost*
        kvc = (KeyValueCollection)rawMessage["UserData"];
      }
      // Checked after UserData, so when both entries exist PsEventContent is the collection used.
      if (rawMessage["PsEventContent"] != null)
      {
        // match for all InteractionPost* messages
        kvc = (KeyValueCollection)rawMessage["PsEventContent"];
      }
      if (kvc == null)
        return false;

      IChainRecord record;
      int actualRecordHandle = 0;

      // A missing GSW_RECORD_HANDLE counts as 0, so such an envelope can only match an expected
      // record handle of 0.
      if (kvc["GSW_RECORD_HANDLE"] != null)
      {
        actualRecordHandle = (int)kvc["GSW_RECORD_HANDLE"];
      }

      // The body must be an IChainRecord whose GSW_USER_EVENT equals expectedEvent, whose ChainID
      // equals expectedChainID, and the collection's handle must equal expectedRecordHandle. For
      // example, chain 7 and handle 6 match only when BeginInvoke was given 7 and 6.
      if (msg.Body is IChainRecord)
      {
        record = (IChainRecord)msg.Body;
        if (record.UserData["GSW_USER_EVENT"] != null)
        {
          string userEvent = (string)record.UserData["GSW_USER_EVENT"];

          if (userEvent.CompareTo(expectedEvent) == 0)
          {
            if (record.ChainID == expectedChainID)
            {
              if (actualRecordHandle == expectedRecordHandle)
                return true;
            }
          }
        }
      }

      return false;
    }

    //
    // Sample enveloppe
    // Message
    // RegisterAddressResp
    //    UserData = MessageType:TRegisterAddressResp
    //     MessageType = {TRegisterAddressResp}
    //     ReferenceID = {1}
    //     RegisterMode = {smModeDefault}
    //     ThisDN = {3001}
    //     ThisQueue = {AgentQueue}
    //
    // Error Event
    // InteractionPostError
    //    PsEventContent = 
    //     HObject = {3}
    //     GSW_AGENT_REQ_TYPE = {RegisterAddress}
    //     GSW_ERROR = {2}
    //     GSW_RECORD_HANDLE = {6}
    //     GSW_USER_EVENT = {263}
    private bool CheckMessageWithErrorEvent(string errorEvent, IEnvelope<T> msg, int expectedRecordHandle)
    {
      // Extracts the message and collection the same way as CheckMessageWithExpectedEvent,
      // including PsEventContent taking precedence over UserData.
      IMessage rawMessage = null;
      if (msg != null)
      {
        rawMessage = msg.Header.CurrentContext.msg;
      }

      if (rawMessage == null)
        return false;

      KeyValueCollection kvc = null;
      if (rawMessage["UserData"] != null)
      {
        //  match for all messages other than InteractionPost*
        kvc = (KeyValueCollection)rawMessage["UserData"];
      }
      if (rawMessage["PsEventContent"] != null)
      {
        // match for all InteractionPost* messages
        kvc = (KeyValueCollection)rawMessage["PsEventContent"];
      }
      if (kvc == null)
        return false;

      // Only collections carrying GSW_ERROR are treated as error replies; any other collection
      // does not match.
      if (kvc["GSW_ERROR"] != null)
      {
        int actualRecordHandle = 0;
        if (kvc["GSW_RECORD_HANDLE"] != null)
        {
          actualRecordHandle = (int)kvc["GSW_RECORD_HANDLE"];
        }

        // The request type names the failed request and is compared with errorEvent.
        string eventName = (string)kvc["GSW_AGENT_REQ_TYPE"];

        // With the sample above, GSW_AGENT_REQ_TYPE "RegisterAddress" and GSW_RECORD_HANDLE 6
        // match when errorEvent is "RegisterAddress" and expectedRecordHandle is 6.
        if (eventName.CompareTo(errorEvent) == 0)
        {
          if (actualRecordHandle == expectedRecordHandle)
            return true;
        }
      }

      return false;
    }

    
    // This class is introduced to avoid NO.08_0422700 feature distribution
    // which can caused severe dead lock when the Tserver was under high workload
    // especailly processing with no resulst which can trigered the timeout error
    // event and will caused dead lock.
    // To modify the following existing class is considered to be high risky
    // so this class is introduced to handle error 
    private class ErrorEvent : MarshalByRefObject, IMessage, IProtocolDescriptionSupport
    {
      /// <summary>
      /// The key set is fixed at these three entries, all initially null. Add and the indexer never
      /// create others.
      /// </summary>
      IDictionary<string, object> dicProperties = new Dictionary<string, object>()
      {
        { kErrorMessageKey, null },
        { kRefIdKey, null },
        { kErrorCodeKey, null }
      };

      /// <summary>
      /// The constants are compile-time values, so the field initializer above can use them even
      /// though they are declared after it.
      /// </summary>
      const string kErrorMessageKey = "ErrorMessage";
      const string kRefIdKey = "ReferenceID";
      const string kErrorCodeKey = "ErrorCode";

      const string className = "ErrorEvent";

      #region Supporting Class

      /// <summary>
      /// Updates only keys already present in dicProperties; any other key is silently ignored.
      /// </summary>
      void Add(string key, object val)
      {
        if (dicProperties.ContainsKey(key))
        {
          dicProperties[key] = val;
        }
      }

      #endregion

      #region IMessage

      //
      // Construct empty message for the name specified.
      //
      public ErrorEvent(int refId, int errCode, string errorMsg)
      {
        // Fills all three fixed entries, so EndInvoke can read "ErrorMessage" through the indexer.
        Add(kRefIdKey, refId);
        Add(kErrorCodeKey, errCode);
        Add(kErrorMessageKey, errorMsg);
      }

      //
      //  Scalar indexer that returns the specified key name as an object.
      //
      public object this[string name]
      {
        get
        {
          // Unknown names return null rather than throwing.
          if (dicProperties.ContainsKey(name))
          {
            return dicProperties[name];
          }

          return null;
        }
        set
        {
          // The message is read-only after construction; any assignment through the indexer throws
          // NotSupportedException.
          throw new NotSupportedException();
        }
      }

      //
      // Message does not have an endpoint.
      //
      public Endpoint Endpoint
      {
        get
        {
          return null;
        }
      }

      //
      // The message does not have an ID.
      //
      public int Id
      {
        get
        {
          return -1;
        }
      }

      //
      // Return the name of this message.
      //
      public string Name
      {
        get
        {
          return className;
        }
      }

      //
      // No protocol id for this message.
      //
      public int ProtocolId
      {
        get
        {
          return -1;
        }
      }

      //
      // Return true if the named key exists.
      //
      public bool Contains(string name)
      {
        return dicProperties.ContainsKey(name);
      }

      //
      // Return the properties of the message.
      //
      public string ToString(bool hide, bool truncate)
      {
        StringBuilder sb = new StringBuilder();

        // Both flags are ignored. Each entry becomes "[" + key + "=" + value followed by a
        // newline, in the dictionary's enumeration order.
        foreach (KeyValuePair<string, object> p in dicProperties)
        {
          sb.Append("[");
          sb.Append(p.Key);
          sb.Append("=");
          sb.Append(p.Value.ToString());
          sb.Append("\n");
        }

        return sb.ToString();
      }

      #endregion

      #region IProtocolDescriptionSupport

      //
      // The message does not have a ProtocolDescription.
      //
      public ProtocolDescription ProtocolDescription
      {
        get
        {
          return null;
        }
      }

      #endregion
    }
  }
}
