using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using System.Collections.Generic;

namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// An entity exchanging <c>interaction</c> related <see cref="IProtocolRequest">request(s)</see> and <see cref="IEvent">event(s)</see>.
	/// </summary>
	public interface IParty : IRoleable, IShallowCopy<IParty>, IDeepCopy<IParty>
	{
		/// <summary>
		/// Gets the participant's name.
		/// </summary>
		/// <value>The name.</value>
		string Name { get; }

		/// <summary>
		/// Gets the user friendly name. The display property can be used
		/// to display the name in a UI. 
		/// </summary>
		/// <value>The display name.</value>
		string DisplayName { get; }

		/// <summary>
		/// Gets the type of the Party.
		/// </summary>
		/// <value>The type.</value>
		PartyInfoType PartyType { get; }

		/// <summary>
		/// Gets the attributes.
		/// </summary>
		/// <value>The attributes.</value>
		IDictionary<string, IDynamicAttribute> Attributes { get; }

		/// <summary>
		/// Gets the context.
		/// </summary>
		/// <value>The context.</value>
		IContext Context { get; set; }

		/// <summary>
		/// Gets the device.
		/// </summary>
		/// <value>The device.</value>
		IDevice[] Device { get; }

		/// <summary>
		/// Gets the interaction.
		/// </summary>
		/// <value>The interaction.</value>
		IInteraction Interaction { get; }

		/// <summary>
		/// Gets the extensions.
		/// </summary>
		/// <value>The extensions.</value>
		/// <remarks>
		/// Extensions can be used as an optional method to append new attributes as a collection.
		/// </remarks>
		IDictionary<string, IExtension> Extensions { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is origin, a "user" or CC initiated Interaction otherwise external -a foreign household.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is origin; otherwise, <c>false</c>.
		/// </value>
		bool IsOwner { get; }

		/// <summary>
		/// True when this party is being monitored.
		/// </summary>
		bool IsMonitored { get; }

		/// <summary>
		/// True when this party has been identified.
		/// </summary>
		bool IsIdentified { get; } 

		/// <summary>
		/// True while the party is listen-disconnected (suspended) from the call.
		/// </summary>
		bool IsSuspended { get; }
		#region Party Translation handler
		/// <summary>
		/// Translates the current Party according to the specified description.
		/// </summary>
		/// <param name="description">The translation description.</param>
		string Translate(PartyTranslationType description);

		/// <summary>
		/// Gets or sets whether this party is identified by a user event (True) or by a call control event (False).
		/// Allows to differ UserEventParty vs (User)Extension party. =true means that callcontrol event identified the party and name is reconstructed. =false means party is a genuine user extension not "SER"
		/// </summary>
		/// <value>
		///   <c>true</c> if [is user event party]; otherwise, <c>false</c>.
		/// </value>
		bool IsUserEventParty { get; set; }

		/// <summary>
		/// Returns True if this is a UserEventParty and SER is not fully identified (Remote and Facility are not present at all). 
		/// Check this flag to see whether to display Facility in Dialog+List or not.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is tlib extension party; otherwise, <c>false</c>.
		/// </value>
		bool IsTlibExtensionParty { get; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is validated by user event.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is validated by user event; otherwise, <c>false</c>.
		/// </value>
		bool IsValidatedByUserEvent { get; set; }
		#endregion
	}
}
