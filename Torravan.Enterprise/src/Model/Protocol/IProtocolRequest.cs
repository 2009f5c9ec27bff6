using Torravan.Platform.Commons.Collections;
using System;
using System.Collections.Generic;
using Torravan.Enterprise.Model.Channel;

namespace Torravan.Enterprise.Model.Protocol
{
	/// <summary>
	/// A protocol request built by chained calls and then sent to a channel.
	/// </summary>
	public interface IProtocolRequest
	{
		#region Common interface
		/// <summary>
		/// The protocol request name
		/// </summary>
		string Name { get; }

		/// <summary>
		/// The protocol request description
		/// </summary>
		String Description { get; }

		/// <summary>
		/// True if the protocol is a synchronized method, e.g. MakeCall, SendDtmf, AcceptCall, etc.
		/// </summary>
		bool IsSynchronized { get; }

		/// <summary>
		/// Keyed by parameter name, which is why IParam.Name must be unique within a request.
		/// </summary>
		IDictionary<String, IParam> GetParams();

		ICollection<String> GetCommands();

		#endregion


		#region Chained method pattern interface

		/// <summary>
		/// The add, remove and With methods return this request so they can be chained.
		/// </summary>
		IProtocolRequest AddParam(IParam item);

		IProtocolRequest RemoveParam(IParam item);

		IProtocolRequest With(params object[] list);

		IProtocolRequest With(String name, Int32 value);

        IProtocolRequest With(String name, String value);

		IProtocolRequest With(String name, Object value);

		object Get(String name);

		/// <summary>
		/// The message the request builds.
		/// </summary>
		object Get();

		/// <summary>
		/// Sends the request to the given channel.
		/// </summary>
		Int32 To(IClientChannel channel);

	    object SwitchPolicy { get; set; }

        /// <summary>
        /// The separate command requests that make up this request.
        /// </summary>
        ICollection<IProtocolRequest> CreateCommands();
        
        Int32 To(IClientChannel channel, string correlatorData);

		#endregion
	}
}

namespace Torravan.Enterprise.Model.Protocol
{
	using Torravan.Enterprise.Model.Channel;
	using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols;

	/// <summary>
	/// Holds a protocol rule of type T. It is set through SwitchPolicy.
	/// </summary>
	public interface ISwitchPolicy<T>
	{
		T GetProtocolRule { get; set; }
	}


}
