using Torravan.Platform.Commons.Protocols;
namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// XML serializer and deserializer for the messages of the WebMedia protocol of the EspEmail family. 
	/// </summary>
	public class XmlEspEmailMessageSerializer : XmlMessageSerializer
	{
		/// <summary>
		/// Initializes a new instance of the "XmlEspEmailMessageSerializer" class
		/// for the protocol "EspEmail".
		/// </summary>
		public XmlEspEmailMessageSerializer() : base(new MyEspEmailFactory())
		{
		}

		/// <summary>
		/// Creates messages by name only, through EspEmailFactory. The id-only overloads return an
		/// empty name and a null message.
		/// </summary>
		private class MyEspEmailFactory : IMessageFactory, IProtocolDescriptionSupport
		{
			/// <summary>
			/// Holds whatever ProtocolData was last set to, with no checks; it starts as null.
			/// </summary>
			private object data;
			#region IMessageFactory Members

			/// <summary>
			/// Fixed version string reported for this protocol.
			/// </summary>
			public string ProtocolVersion
			{
				get { return "8.2"; }
			}

			public string GetMessageName(int id)
			{
				return "";
			}

			public IMessage CreateMessage(int id)
			{
				return null;
			}

			public IMessage CreateMessage(int id, string name)
			{
				return (IMessage)EspEmailFactory.Create(name);
			}

			public object ProtocolData
			{
				get
				{
					return this.data;
				}
				set
				{
					this.data = value;
				}
			}
			#endregion

			#region IProtocolDescriptionSupport Members

			public ProtocolDescription ProtocolDescription
			{
				get
				{
					return this.pd;
				}
			}

			/// <summary>
			/// One description per factory instance, naming protocol "EspEmail" of family
			/// "WebMedia".
			/// </summary>
			private ProtocolDescription pd = new ProtocolDescription("WebMedia", "EspEmail");
			#endregion
		}
	}
}
