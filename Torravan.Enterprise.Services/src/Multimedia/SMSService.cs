/*
 * Creates, updates, sends and reads text messages through the open media service resolved from the
 * container. MakeSms builds an outbound interaction of media "sms", UpdateSms writes properties as
 * attached data, and SendSms places the interaction in a queue. Every open media answer is
 * rewrapped by Sms so that callers get an envelope typed for text messages. MakeSmsInfo reads the
 * numbers and text back from an attribute collection.
 */
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.Commons.Collections;
using SmsInteraction = Torravan.Enterprise.Interaction.SmsInteraction;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Text messages over the open media service: a new message is an interaction of the "sms"
    /// media (its numbers and text in its user data) submitted to the queue; it is sent by
    /// placing it in an outbound queue.
    /// </summary>
    public class SMSService : CustomSubscriber<IEnvelope<ISMSInteraction>>, ISMSService
    {
        private string m_Description;

        [InjectionConstructor]
        public SMSService(IContainerBase provider) : base(provider) { }

        public override string ServiceName { get { return "smsService"; } }
        public override string Description { get { return m_Description; } set { m_Description = value; } }

        /// <summary>
        /// The service is resolved on every use rather than held, so each call uses whatever is
        /// registered under "openmediaService" at that moment.
        /// </summary>
        private IOpenMediaService OpenMedia { get { return Provider.Resolve<IOpenMediaService>("openmediaService"); } }

        /// <summary>
        /// Keeps the header and rewraps the body. A body that is not an ISMSInteraction becomes
        /// null in the new envelope, and a null answer gives null.
        /// </summary>
        private static IEnvelope<ISMSInteraction> Sms(IEnvelope<IOpenMediaInteraction> answer)
        {
            return answer != null ? new Envelope<ISMSInteraction>(answer.Body as ISMSInteraction, answer.Header) : null;
        }

        public IEnvelope<ISMSInteraction> MakeSms(IDevice place, string subtype, string parentInteractionId, string sourceNumber, string destinationNumber, string message,
            EncodingType encoding, string queue, ICollection<string> inputQueues, ICollection<string> outputQueues, KeyValueCollection userData, KeyValueCollection extensions,
            int timeout, string correlatorData)
        {
            // The user data is a new collection, built from the caller's when one is given. It is
            // set on the interaction below and also passed to MakeInteraction.
            var data = userData != null ? new KeyValueCollection(userData) : new KeyValueCollection();
            var sms = new SmsInteraction(null);
            sms.SetProperties(new System.Collections.Hashtable { { "InteractionUserData", data } });
            sms.From = sourceNumber;
            sms.To = destinationNumber;
            sms.Transcript = message;
            sms.Encoding = encoding;
            // The cast needs the resolved service to be the concrete OpenMediaService, for
            // ChannelOf and this MakeInteraction overload; any other implementation throws
            // InvalidCastException here.
            var service = (OpenMediaService)OpenMedia;
            return Sms(service.MakeInteraction(service.ChannelOf(place), place, null, "sms", MediaDirectionType.Out, subtype, parentInteractionId, queue, null, null,
                data, extensions, timeout, correlatorData));
        }

        public IEnvelope<ISMSInteraction> UpdateSms(ISMSInteraction sms, IDictionary<SmsProperty, string> properties, int timeout, string correlatorData)
        {
            var data = new KeyValueCollection();
            // Each property becomes attached data named after the property. Body is the exception:
            // it is stored under "_smsText", the key MakeSmsInfo reads the text from. A null value
            // is sent as an empty string, so {Body: "hi"} gives {"_smsText": "hi"}.
            foreach (var p in properties)
                data.Add(p.Key == SmsProperty.Body ? "_smsText" : p.Key.ToString(), p.Value ?? "");
            return Sms(OpenMedia.SetAttachedData(sms, data, timeout, correlatorData));
        }

        public IEnvelope<ISMSInteraction> SendSms(ISMSInteraction sms, string queue, KeyValueCollection reasons, KeyValueCollection extensions, bool stopProcessing, int timeout,
            string correlatorData)
        {
            return Sms(OpenMedia.PlaceInQueue(sms, queue, reasons, extensions, timeout, correlatorData));
        }

        /// <summary>The numbers and text the message's attributes hold.</summary>
        public ISMSInfo MakeSmsInfo(KeyValueCollection attributes)
        {
            // Null attributes give no info at all. A field whose value is not a string comes out
            // null.
            return attributes != null ? new SmsInfo(attributes["_smsSrcNumber"] as string, attributes["_smsDestNumber"] as string, attributes["_smsText"] as string) : null;
        }

        private sealed class SmsInfo : ISMSInfo
        {
            public SmsInfo(string from, string to, string transcript) { From = from; To = to; Transcript = transcript; }
            public string From { get; private set; }
            public string To { get; private set; }
            public string Transcript { get; private set; }
        }
    }
}
