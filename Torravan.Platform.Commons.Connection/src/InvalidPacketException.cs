/*
 * Declares a serializable exception type that derives from ConnectionException and passes each
 * constructor's arguments straight to the base.
 */
using System;

namespace Torravan.Platform.Commons.Connection
{
    [Serializable]
    public class InvalidPacketException : ConnectionException
	{
			public InvalidPacketException()
			{
			}
			public InvalidPacketException(string msg) : base(msg)
			{
			}

			public InvalidPacketException(string msg, Exception e) : base(msg, e)
			{
			}

			/// <summary>
			/// Rebuilds the exception from serialized data.
			/// </summary>
			protected InvalidPacketException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctx) : base(info, ctx)
			{
			}
	}
}
