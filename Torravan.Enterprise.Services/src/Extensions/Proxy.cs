using System;
using System.Collections.Generic;
using System.Threading;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Model.Envelope;

namespace Torravan.Enterprise.Extensions
{
    /// <summary>
    /// Turns a request sent on a channel into a call that ends with the envelope answering it:
    /// the method sends the request and gives its reference id; the envelopes the object
    /// publishes are handed to OnNewEnvelope, and the first one correlated with that reference id
    /// ends the call (an answer can come before the send gives the id: envelopes seen until then are
    /// kept and looked at once it is known). No answer within the timeout ends it with null.
    /// </summary>
    public class Proxy<T>
    {
        public delegate int EMethodDelegate(params object[] list);

        private readonly int timeout;
        private readonly ManualResetEvent answered = new ManualResetEvent(false);
        private readonly object sync = new object();
        private int refId = -1;
        private string correlatorData;
        private IEnvelope<T> answer;
        private bool sent;
        private readonly List<IEnvelope<T>> early = new List<IEnvelope<T>>();

        public Proxy(int timeout)
        {
            this.timeout = timeout;
        }

        public IAsyncResult BeginInvoke(IThreadSafeDictionary<IAsyncResult, Proxy<T>> proxyDictionary, EMethodDelegate method,
            AsyncCallback callBack, object context, string correlatorData, params object[] list)
        {
            var result = method.BeginInvoke(list, null, context);
            int id = method.EndInvoke(result);
            lock (sync)
            {
                refId = id;
                sent = true;
                this.correlatorData = correlatorData;
                if (id >= 0) answer = early.Find(e => e.Header.CorrelationId == id);
                if (id < 0 || answer != null) answered.Set();
            }
            if (proxyDictionary != null) proxyDictionary.Add(result, this);
            if (ELogger.esdkLog != null) ELogger.esdkLog.Debug("Proxy [BeginInvoke] [ReqId] " + id);
            if (callBack != null) ThreadPool.QueueUserWorkItem(r => callBack((IAsyncResult)r), result);
            return result;
        }

        public object EndInvoke(IAsyncResult result)
        {
            if (!answered.WaitOne(timeout))
            {
                if (ELogger.esdkLog != null) ELogger.esdkLog.Warn("Proxy [EndInvoke] Timeout on [ReqId] " + refId);
                return null;
            }
            lock (sync)
            {
                if (answer == null || correlatorData == null) return answer;
                return new Core.Envelope.Envelope<T>(answer.Body, new Core.Envelope.Header(answer.Header, correlatorData));
            }
        }

        public void OnNewEnvelope(IEnvelope<T> envelope)
        {
            if (envelope == null || envelope.Header == null) return;
            lock (sync)
            {
                if (!sent) { early.Add(envelope); return; }
                if (answer != null || refId < 0 || envelope.Header.CorrelationId != refId) return;
                answer = envelope;
            }
            answered.Set();
        }
    }
}
