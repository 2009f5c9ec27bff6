/*
 * Signals a failed password change; each constructor passes its message, inner exception or
 * protocol message unchanged to RegistrationException.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Configuration.Protocols.Exceptions
{
	[Serializable]
	public sealed class ChangePasswordException: RegistrationException
	{
		public ChangePasswordException(string message): base(message)
		{
		}

		public ChangePasswordException(string message, Exception innerException): base(message, innerException)
		{
		}

		public ChangePasswordException(string message, IMessage msg): base(message, msg)
		{
		}
	}
}
