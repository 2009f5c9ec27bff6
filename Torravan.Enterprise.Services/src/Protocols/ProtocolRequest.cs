using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Enterprise.Protocols
{
    /// <summary>
    /// A named parameter of a protocol request.
    /// </summary>
    public class Param : IParam
    {
        private readonly Type m_type;
        private object m_value;

        public Param(string name, Type type) { Name = name; m_type = type; }

        public string Name { get; private set; }
        public Type ParamType() { return m_type; }
        public IParam Set(object data) { m_value = data; return this; }
        public object Get() { return m_value; }
    }

    /// <summary>
    /// A protocol request: its parameters, set by position (With) or by name, build the server
    /// message, which To sends on a channel. Each use starts from the values given last.
    /// </summary>
    public abstract class ProtocolRequest : IProtocolRequest
    {
        private readonly List<IParam> m_params = new List<IParam>();

        protected ProtocolRequest(string name, params Param[] parameters)
        {
            Name = name;
            m_params.AddRange(parameters);
        }

        public string Name { get; private set; }
        public string Description { get { return Name; } }
        public virtual bool IsSynchronized { get { return true; } }
        public object SwitchPolicy { get; set; }

        public IDictionary<string, IParam> GetParams() { lock (m_params) return m_params.ToDictionary(p => p.Name); }
        public ICollection<string> GetCommands() { return new[] { Name }; }
        public virtual ICollection<IProtocolRequest> CreateCommands() { return new IProtocolRequest[] { this }; }

        public IProtocolRequest AddParam(IParam item) { lock (m_params) m_params.Add(item); return this; }
        public IProtocolRequest RemoveParam(IParam item) { lock (m_params) m_params.Remove(item); return this; }

        public IProtocolRequest With(params object[] list)
        {
            lock (m_params)
                for (int i = 0; i < m_params.Count; i++) m_params[i].Set(list != null && i < list.Length ? list[i] : null);
            return this;
        }

        public IProtocolRequest With(string name, int value) { return With(name, (object)value); }
        public IProtocolRequest With(string name, string value) { return With(name, (object)value); }

        public IProtocolRequest With(string name, object value)
        {
            IParam p;
            lock (m_params) p = m_params.FirstOrDefault(x => x.Name == name);
            if (p != null) p.Set(value);
            return this;
        }

        public object Get(string name)
        {
            IParam p;
            lock (m_params) p = m_params.FirstOrDefault(x => x.Name == name);
            return p != null ? p.Get() : null;
        }

        /// <summary>The message the parameters give.</summary>
        public object Get() { return Build(); }

        protected abstract IMessage Build();

        public int To(IClientChannel channel) { return To(channel, null); }

        public int To(IClientChannel channel, string correlatorData)
        {
            if (channel == null) throw new ArgumentNullException("channel");
            var agent = Get("Agent") as IIdentity;
            return channel.Send(new Request(Build(), channel.Endpoint, agent != null ? agent.FQName : null, Name, correlatorData));
        }

        /// <summary>
        /// Sends the request on the channel and waits, up to the timeout in milliseconds (-1: no
        /// limit), for the server's answer; null when none came. The protocol hands the answer over
        /// on the thread that reads it, not behind the channel's handlers (one may be waiting for
        /// the asking thread, or be it), and then to them, in order, as the request's answer.
        /// </summary>
        internal static Model.Envelope.IEnvelope<Model.ComponentModel.IRequest> Ask(IClientChannel channel, IMessage request, int timeout, string correlatorData, string sourceUid, string sourceName)
        {
            ((ClientChannel)channel.Protocol).CopyResponse = true;
            var sent = new Request(request, channel.Endpoint, sourceUid, sourceName, correlatorData);
            channel.Protocol.ReferenceBuilder.UpdateReference(request, channel.Protocol.ReferenceBuilder.CreateReference());
            ((RequestManager)channel.Requests).Add(sent);
            var answer = channel.Protocol.Request(request, TimeSpan.FromMilliseconds(timeout));
            return answer == null ? null : new Core.Envelope.Envelope<Model.ComponentModel.IRequest>(sent, new Core.Envelope.Header(
                new PayLoadContext(answer, request, Model.Interaction.ContextStateType.Unknown, Model.Interaction.ReasonTypes.Unknown), channel.Name, channel.FQName, correlatorData));
        }

        /// <summary>
        /// The number of the telephony device the request is for: the device given, the owner's
        /// device of the interaction given, or the agent's first telephony device (a virtual
        /// device's member DN).
        /// </summary>
        protected string ThisDN()
        {
            var device = Get("Device") as IDevice;
            var interaction = Get("Interaction") as Model.Interaction.IInteraction;
            if (device == null && interaction != null && interaction.Owner != null) device = interaction.Owner.Device.FirstOrDefault();
            if (device == null)
            {
                var agent = Get("Agent") as IIdentity;
                device = agent != null ? agent.Devices.Values.FirstOrDefault(d => d is IDN) ?? agent.Devices.Values.FirstOrDefault() : null;
            }
            return device != null ? MemberDN(device) : null;
        }

        /// <summary>The number a device's requests go out on: a virtual device (a switch policy's group) goes out on its member DN.</summary>
        internal static string MemberDN(IDevice device)
        {
            var member = device.Group.Values.OfType<IDN>().FirstOrDefault();
            return member != null ? member.Name : device.Name;
        }

        /// <summary>A refusal (EventError) tells the server's error code in the header's state (1 without one) and its text attribute as message.</summary>
        internal static void Refusal(Core.Envelope.Header header, IMessage msg, string textAttribute)
        {
            header.State = msg.Contains("ErrorCode") && msg["ErrorCode"] is int ? (int)msg["ErrorCode"] : 1;
            header.Message = msg.Contains(textAttribute) ? msg[textAttribute] as string : null;
        }
    }
}
