/*
 * Defines the request named "RequestRenderFieldCodes", id 30. It sends a Text string together with
 * the interaction, contact, agent and custom property groups declared in ReservedTlvs.cs. Each
 * group is one object stored under its property name in the base message's keyed store, and the
 * constructor binds the message to the contact server protocol description.
 */
using System;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.Runtime.Serialization.Formatters.Binary;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	[Serializable]
	public class RequestRenderFieldCodes : AbstractMessage
	{
		public const string MessageName = "RequestRenderFieldCodes";
		public const int MessageId = 30;

		public RequestRenderFieldCodes()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}

		[XmlSerializable]
		public string Text
		{
			get { return this["Text"] as string; }
			set { this["Text"] = value; }
		}

		[XmlSerializable]
		public ContactInteractionProperties Interaction
		{
			// The as cast returns null when the stored value is not a
			// ContactInteractionProperties, so each group can be absent independently of the
			// others.
			get { return this["Interaction"] as ContactInteractionProperties; }
			set { this["Interaction"] = value; }
		}

		[XmlSerializable]
		public ContactProperties Contact
		{
			get { return this["Contact"] as ContactProperties; }
			set { this["Contact"] = value; }
		}

		[XmlSerializable]
		public AgentProperties Agent
		{
			get { return this["Agent"] as AgentProperties; }
			set { this["Agent"] = value; }
		}

		[XmlSerializable]
		public CustomProperties CustomProperties
		{
			// This property shares its name with the CustomProperties type. Inside the as cast,
			// the name resolves to the type, not to the property.
			get { return this["CustomProperties"] as CustomProperties; }
			set { this["CustomProperties"] = value; }
		}


		public static RequestRenderFieldCodes Create()
		{
			return new RequestRenderFieldCodes();
		}

		public override string Name
		{
			get { return MessageName; }
		}

		public override int Id
		{
			get { return MessageId; }
		}
	}
}
