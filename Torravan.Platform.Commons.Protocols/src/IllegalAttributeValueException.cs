/*
 * Holds the message and attribute names of a rejected protocol attribute value and appends both to
 * the exception text.
 */
using System;

namespace Torravan.Platform.Commons.Protocols
{
	[Serializable]
	public class IllegalAttributeValueException : ProtocolException
	{
		public string AttributeName { get; private set; }

		public string MessageName { get; private set; }

		/// <summary>
		/// For example, message "bad value" with names X and Y gives "bad value in message=[X]
		/// attribute=[Y]".
		/// </summary>
		public IllegalAttributeValueException(string message, string messageName, string attributeName) :
			base(message + String.Format(" in message=[{0}] attribute=[{1}]", messageName, attributeName))
		{
			AttributeName = attributeName;

			MessageName = messageName;
		}
	}
}
