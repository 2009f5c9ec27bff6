using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Platform.Commons.Collections;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torravan.Enterprise.Model.Interaction
{
	using Torravan.Enterprise.Model.Channel;
	using Torravan.Enterprise.Model.ComponentModel;

	/// <summary>
	/// A full or abstract Interaction (or interface).
	/// </summary>
	/// <remarks>
	/// Generally speaking, Voice uses the definition <c>Call</c>, EMail and IM use <c>Interaction</c>. These key
	/// use cases are closely related to the idea of a "phone call", a exchange of emails, or an IM sessio.
	/// </remarks>
	public interface IInteraction : IShallowCopy<IInteraction>, IDeepCopy<IInteraction>, ISerializable
	{
		/// <summary>
		/// Gets the channels.
		/// </summary>
		/// <value>The channels.</value>
		IDictionary<string, IClientChannel> Channels { get; }

		/// <summary>
		/// Gets or sets the active channel.
		/// </summary>
		/// <value>The active channel.</value>
		IClientChannel ActiveChannel { get; set; }

		/// <summary>
		/// Gets the <see cref="System.Object"/> with the specified name.
		/// </summary>
		object this[string name] { get; }

		/// <summary>
		/// Gets the id.
		/// </summary>
		/// <value>The id.</value>
		string FQName { get; }

		/// <summary>
		/// Gets the id.
		/// </summary>
		/// <value>The id.</value>
		string Id { get; }

		/// <summary>
		/// Gets the owner.
		/// </summary>
		/// <value>The owner.</value>
		/// <remarks>Where the term 'owner' is the canonical , which is always the customer, except in the case of an outbound call, where the owner is the contact center. You may want to think of the owner as the first person where caller-specific information exists. This information in VO is represented usually as UserData.</remarks>
		IParty Owner { get; }


		/// <summary>
		/// Gets or sets the originator.
		/// </summary>
		/// <value>The originator.</value>
		IParty Originator { get; set; }

		/// <summary>
		/// Gets the target.
		/// </summary>
		/// <value>The target.</value>
		/// <remarks>The contact center party, if the interaction has been routed.</remarks>
		IParty Target { get; }

		/// <summary>
		/// Gets the customer.
		/// </summary>
		/// <value>The customer.</value>
		/// <remarks>Note that even the outbound call customer refers to the person called in the outbound directed case, since the customer is "identified" as the customer. OC team is a bit foggy on this point about the meaning of "identified," in a legal context but is consistent in saying that the customer is always identified as the party who initiated the interaction as well as the individual who deals with a contact center.</remarks>
		IParty Customer { get; }

		/// <summary>
		/// Gets the type of the identifier.
		/// </summary>
		/// <value>The type of the identifier.</value>
		IInteractionType IdType { get; }

		/// <summary>
		/// Gets the related id.
		/// </summary>
		/// <value>The related id.</value>
		string[] RelatedId { get; set; }

		/// <summary>
		/// Gets the state.
		/// </summary>
		/// <value>The state.</value>
		InteractionStateType State { get; }

		/// <summary>
		/// Gets the type of the profile.
		/// </summary>
		/// <value>The type of the profile.</value>
		ProfileType Profile { get; }

		/// <summary>
		/// Gets the parties.
		/// </summary>
		/// <value>The parties.</value>
		IParty[] Parties { get; }

		/// <summary>
		/// Gets the controller.
		/// </summary>
		/// <value>The controller.</value>
		object Controller { get; }

		/// <summary>
		/// Gets the list of registered Servers.
		/// <para>One or more <c>Object Servers</c> <see cref="IConfServer"/>.</para>
		/// </summary>
		/// <value>The strategy.</value>
		ICollection<IStrategy> Strategy { get; }

		/// <summary>
		/// Gets the data.
		/// </summary>
		/// <value>The data.</value>
		IDataBag<IAttributeDataManager<IDynamicAttribute>> Data { get; }

		/// <summary>
		/// Gets teh start date.
		/// </summary>
		DateTime StartDate { get; }

		/// <summary>
		/// Gets the end date.
		/// </summary>
		DateTime EndDate { get; }

		/// <summary>
		/// Gets the queue(s) associated with the interaction.
		/// </summary>
		/// <value>The queue.</value>
		string[] Queue { get; }


		/// <summary>
		/// Determines whether this instance is done.
		/// </summary>
		/// <returns>
		///   <c>true</c> if this instance is done; otherwise, <c>false</c>.
		/// </returns>
		bool IsDone();

		/// <summary>
		/// Gets a value indicating whether this instance is archive.
		/// </summary>
		/// <value><c>true</c> if this instance is archive; otherwise, <c>false</c>.</value>
		bool IsArchive { get; }

		/// <summary>
		/// Array of flags for action transitions, matching the member of the same name on IDevice.
		/// </summary>
		bool[] ActionsTransitions { get; }  

		/// <summary>
		/// The devices the interaction is on (its owner's).
		/// </summary>
		IEnumerable<Device.IDevice> Devices { get; }

		/// <summary>
		/// The party the call is presented for while it is offered (its originator); null when none.
		/// </summary>
		IParty PresentedInOriginator { get; }
	}
}

namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// An interaction of an open media (offered by the interaction server rather than a switch).
	/// </summary>
	public interface IOpenMediaInteraction : IInteraction
	{
		/// <summary>The media of the interaction server (email, chat, sms, a work item's).</summary>
		string MediaType { get; }
		string ParentID { get; }
		string ThreadID { get; set; }
		string Subject { get; set; }
		/// <summary>The person (configuration DBID) the interaction belongs to; 0 for none.</summary>
		int OwnerID { get; set; }
		string AgentId { get; }
		string PlaceId { get; }
		/// <summary>The interaction server's queue the interaction is in.</summary>
		new string Queue { get; }
		/// <summary>Where the interaction is in the interaction server.</summary>
		IxnServerInteractionState IxnServerInteractionState { get; }
		string AgentGroupId { get; }
		string PlaceGroupId { get; }
		string AssignedTo { get; }
		/// <summary>The type of the workbin the interaction is in, if any.</summary>
		string Workbin { get; }
		bool IsOnline { get; }
		/// <summary>The interaction server's properties, by their names.</summary>
		KeyValueCollection AllAttributes { get; }
		bool IsInWorkflow { get; }
		Visibility VisibilityMode { get; }
		ICollection<string> InputQueues { get; }
		ICollection<string> OutputQueues { get; }
		string CategoryId { get; }
		string CategoryRelevancy { get; }
		IDictionary<string, string> SuggestedCategories { get; }
		string CategoryIdUCS { get; set; }
		bool IsCategoryApproved { get; set; }
		/// <summary>The user data of the interaction.</summary>
		KeyValueCollection AttachedDataInformation { get; }
		/// <summary>The interaction server property of that name.</summary>
		object GetAttributeInteraction(string name);

		/// <summary>The time shift the interaction was recorded with.</summary>
		int TimeShift { get; }
	}
}
