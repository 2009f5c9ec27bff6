/*
 * Wraps an ErrorCodes value in a NullableEnum so fields such as EventError.FaultCode can hold no
 * code. ErrorCodes converts in implicitly, and the explicit cast back reads the stored val.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	[EnumType(typeof(ErrorCodes))]
	public class NullableErrorCodes : NullableEnum 
	{
		public NullableErrorCodes() { }

		public NullableErrorCodes(ErrorCodes v) : base(v) { }
		public static explicit operator ErrorCodes(NullableErrorCodes n)
		{
			return (ErrorCodes) n.val;
		}

		public static implicit operator NullableErrorCodes(ErrorCodes val)
		{
			return new NullableErrorCodes(val);
		}
	}
	
}
