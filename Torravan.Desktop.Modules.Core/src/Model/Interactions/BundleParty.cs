/*
 * Represents a bundle of related interaction parties and keeps its own ContactId and
 * FormattedObject in step with them. When a party with non-null UserData is added to
 * RelatedInteractionParties, this object listens to that party's UserData changes and
 * PropertyChanged, and copies any "ContactId" it already holds. Removal or Reset detaches those
 * handlers. ContactId writes are mirrored into this object's own UserData. FormattedObject changes
 * are logged and raised through PropertyChanged. Release clears UserData and stops listening to
 * the collection.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System;
using System.Collections.Specialized;
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
	public class BundleParty : IBundleParty, INotifyPropertyChanged
	{
		private string name;
		private string contactId;
		ILogger log;
		private InteractionPartyType partyType;
		IFormattedObject formattedObject;
		private PropertyChangedEventHandler propertyChanged;
		/// <summary>
		/// Parties that had handlers attached on Add, kept here because a Reset event carries no
		/// OldItems to unsubscribe from.
		/// </summary>
		private readonly List<IInteractionParty> subscribedParties = new List<IInteractionParty>();

        public BundleParty()
		{
			this.UserData = new ObservableDictionary<string, object>();
            this.Interactions = new ObservableCollection<IInteraction>();
            RelatedInteractionParties = new ObservableCollection<IInteractionParty>();
            RelatedInteractionParties.CollectionChanged += RelatedInteractionParties_CollectionChanged;
            // The logger comes from the global container, so the container must be configured
            // before any BundleParty is constructed.
            log = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("BundleParty");
		}

        /// <summary>
        /// After this, parties added to RelatedInteractionParties are no longer hooked up.
        /// </summary>
        public void Release()
        {
            UserData.Clear();
            RelatedInteractionParties.CollectionChanged -= RelatedInteractionParties_CollectionChanged;
        }

        void RelatedInteractionParties_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Parties whose UserData is null are skipped entirely, so neither their contact id nor
            // their FormattedObject is tracked. UserData must implement INotifyCollectionChanged
            // or the cast throws.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (IInteractionParty item in e.NewItems)
                {
                    if (item.UserData != null)
                    {
                        ((INotifyCollectionChanged)(object)item.UserData).CollectionChanged += UserData_CollectionChanged;
                        item.PropertyChanged += interactionParty_PropertyChanged;
                        subscribedParties.Add(item);
                        // With several parties added at once, the last one holding the key sets
                        // ContactId.
                        if (item.UserData.ContainsKey("ContactId"))
                            ContactId = item.UserData["ContactId"] as string;
                    }
                }
            }

            // If a removed party supplied the current FormattedObject, the first remaining party's
            // object is used instead. Example: parties A and B, showing A's object; removing A
            // switches to B's. If no party remains, the old value stays.
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                bool hasChanged = false;
                foreach (IInteractionParty item in e.OldItems)
                {
                    if (item.FormattedObject == FormattedObject)
                        hasChanged = true;
                    item.PropertyChanged -= interactionParty_PropertyChanged;
                    subscribedParties.Remove(item);
                    if (item.UserData != null)
                        ((INotifyCollectionChanged)(object)item.UserData).CollectionChanged -= UserData_CollectionChanged;
                }

                if (hasChanged && RelatedInteractionParties.Count>0)
                    FormattedObject = RelatedInteractionParties[0].FormattedObject;
            }

            // Reset, as raised when the collection is cleared, unhooks every tracked party.
            // ContactId and FormattedObject keep their last values.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (IInteractionParty item in subscribedParties)
                {
                    if (item.UserData != null)
                    {
                        item.PropertyChanged -= interactionParty_PropertyChanged;
                        ((INotifyCollectionChanged)(object)item.UserData).CollectionChanged -= UserData_CollectionChanged;
                    }
                }
                subscribedParties.Clear();
            }
        }

        /// <summary>
        /// Takes the sender's new FormattedObject only if no party in the bundle still has the
        /// current one. Example: the bundle shows A's object and A switches to a new one; no party
        /// matches any more, so A's new object is taken. If B changes while A still matches,
        /// nothing happens.
        /// </summary>
        void interactionParty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if ("FormattedObject" == e.PropertyName)
                {
                    foreach (var item in RelatedInteractionParties)
                    {
                        if (item.FormattedObject == FormattedObject)
                            return;
                    }
                    var sndr = sender as IInteractionParty;
                    if (sndr != null)
                        FormattedObject = sndr.FormattedObject;
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(" BundleParty Exception ", ex);
            }
        }

        public ObservableCollection<IInteraction>  Interactions { get; private set; }

        public ObservableCollection<IInteractionParty> RelatedInteractionParties { get; private set; }

		public string Name
		{
			set
			{
				if (name != value)
				{
					name = value;
					this.OnPropertyChanged("Name");
				}
			}
			get
			{
				return name;
			}
		}

		public IDictionary<string, object> UserData { get; protected set; }
		public InteractionPartyType PartyType
		{
			get
			{
				return this.partyType;
			}
			set
			{
				if (this.partyType != value)
				{
					this.partyType = value;
					this.OnPropertyChanged("PartyType");
				}
			}
		}

		public IFormattedObject FormattedObject
		{
			get
			{
				return formattedObject;
			}
			set
			{
				// IFormattedObject is an interface, so this compares references; setting the same
				// instance again neither logs nor raises an event.
				if (formattedObject != value)
				{
                    if (value != null)
                        log.DebugFormat("[BundleParty] New FormattedObject '{0,40}' Type:'{1}'", value.FormattedString, value);
                    else
                        log.DebugFormat("[BundleParty] is Null");
					formattedObject = value;
					this.OnPropertyChanged("FormattedObject");
				}
			}
		}

		#region Property Notification Event and trigger
		/// <summary>
		/// Lock-free subscription: builds the combined delegate and swaps it in with
		/// CompareExchange, retrying whenever another thread changed the field in between.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler prev;
				PropertyChangedEventHandler current = this.propertyChanged;
				do
				{
					prev = current;
					PropertyChangedEventHandler next = (PropertyChangedEventHandler)Delegate.Combine(prev, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, next, prev);
				} while (current != prev);
			}
			remove
			{
				PropertyChangedEventHandler prev;
				PropertyChangedEventHandler current = this.propertyChanged;
				do
				{
					prev = current;
					PropertyChangedEventHandler next = (PropertyChangedEventHandler)Delegate.Remove(prev, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, next, prev);
				} while (current != prev);
			}
		}
		protected void OnPropertyChanged(string propertyName)
		{
			if (this.propertyChanged != null)
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

		#region Properties of an Interaction Party
		/// <summary>
		/// Raises no PropertyChanged. The inequality check stops repeated writes to UserData when
		/// party notifications set the same id again.
		/// </summary>
		public string ContactId
		{
			set
			{
				if (contactId != value)
				{
					contactId = value;
					this.UserData["ContactId"] = contactId;
				}
			}
			get
			{
				return contactId;
			}
		}
        /// <summary>
        /// Only Add and Replace of the "ContactId" key update ContactId; removing the key leaves it
        /// unchanged. NewItems entries are expected to be KeyValuePair&lt;string, object&gt;.
        /// </summary>
        void UserData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace)
            {
                foreach (KeyValuePair<string, object> item in e.NewItems)
                {
                    if (item.Key == "ContactId")
                        ContactId = item.Value as string;
                }
            }
        }
		#endregion


	}
}
