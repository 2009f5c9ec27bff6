/*
 * Declares the SMS operations of the agent's place. MakeSms creates a message with its numbers,
 * text, encoding and queues. UpdateSms changes properties of an existing message, and SendSms
 * hands it to a queue. MakeSmsInfo builds an info object from an attribute collection.
 */
using System.Collections.Generic;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Text messages (SMS) of the agent's place on the interaction server.
    /// </summary>
    [EnterpriseService("smsService")]
    public interface ISMSService
    {
        /// <summary>
        /// Takes input and output queues as collections, in addition to the target queue.
        /// </summary>
        IEnvelope<ISMSInteraction> MakeSms(IDevice place, string subtype, string parentInteractionId, string sourceNumber, string destinationNumber, string message,
            EncodingType encoding, string queue, ICollection<string> inputQueues, ICollection<string> outputQueues, KeyValueCollection userData, KeyValueCollection extensions,
            int timeout, string correlatorData);
        /// <summary>
        /// Properties to change are keyed by SmsProperty, with string values.
        /// </summary>
        IEnvelope<ISMSInteraction> UpdateSms(ISMSInteraction sms, IDictionary<SmsProperty, string> properties, int timeout, string correlatorData);
        IEnvelope<ISMSInteraction> SendSms(ISMSInteraction sms, string queue, KeyValueCollection reasons, KeyValueCollection extensions, bool stopProcessing, int timeout, string correlatorData);
        /// <summary>
        /// Returns the info object directly, not an envelope.
        /// </summary>
        ISMSInfo MakeSmsInfo(KeyValueCollection attributes);
    }
}
