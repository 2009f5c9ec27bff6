/*
 * Abstract base for one party of an interaction, holding display and role data and raising
 * PropertyChanged through OnPropertyChanged whenever a setter changes a value. Each setter
 * compares the old and new values first, so assigning the same value raises no event.
 * RelatedInteraction and FormattedObject compare by reference, and the other properties use ==.
 * CompareTo orders parties by employee ID, then by contact ID, then by Name. Release detaches the
 * interaction, releases the formatted object and empties UserData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    public abstract class InteractionParty : IInteractionParty, INotifyPropertyChanged
    {
        private string name;
        private IInteraction interaction;
        private Visibility visibility;
        private bool isSupervisor;
        private IFormattedObject formattedObject;
        private InteractionPartyType interactionPartyType;
        #region Constructor and properties
        public InteractionParty()
        {
            // UserData starts as an empty observable dictionary, so CompareTo and Release use it
            // without a null check; derived classes may replace it through the protected setter.
            UserData = new ObservableDictionary<string, object>();
        }

        public IDictionary<string, object> UserData { get; protected set; }

        public IInteraction RelatedInteraction
        {
            get { return interaction; }
            set
            {
                // Because this is a reference comparison, an equal but distinct object still
                // counts as a change and raises the event.
                if (!ReferenceEquals(interaction, value))
                {
                    interaction = value;
                    OnPropertyChanged("RelatedInteraction");
                }
            }
        }
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public Visibility Visibility
        {
            get { return visibility; }
            set
            {
                if (visibility != value)
                {
                    visibility = value;
                    OnPropertyChanged("Visibility");
                }
            }
        }

        public bool IsSupervisor
        {
            get { return isSupervisor; }
            set
            {
                if (isSupervisor != value)
                {
                    isSupervisor = value;
                    OnPropertyChanged("IsSupervisor");
                }
            }
        }

        public IFormattedObject FormattedObject
        {
            get { return formattedObject; }
            set
            {
                if (!ReferenceEquals(formattedObject, value))
                {
                    formattedObject = value;
                    // Assigning null stores the null but raises no PropertyChanged, so listeners
                    // are told only about non-null objects.
                    if (null != formattedObject)
                    {
                        OnPropertyChanged("FormattedObject");
                    }
                }
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification; CompareTo reads its EmployeeID.
        /// </summary>
        public CfgPerson AssociatedAgent { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Works in three steps. If both parties have an agent with a non-empty EmployeeID, those
        /// IDs decide; for example "1002" against "1010" gives a negative result. Otherwise, if
        /// each party is Customer or NoAction and both contact IDs are found, the IDs decide. In
        /// every other case the comparison uses Name.
        /// </summary>
        public virtual int CompareTo(IInteractionParty otherParty)
        {
            if (null != this.AssociatedAgent && null != otherParty.AssociatedAgent && false == string.IsNullOrEmpty(this.AssociatedAgent.EmployeeID) && false == string.IsNullOrEmpty(otherParty.AssociatedAgent.EmployeeID))
            {
                return this.AssociatedAgent.EmployeeID.CompareTo(otherParty.AssociatedAgent.EmployeeID);
            }

            if ((this.InteractionPartyType == InteractionPartyType.Customer && otherParty.InteractionPartyType == InteractionPartyType.Customer) ||
                (this.InteractionPartyType == InteractionPartyType.Customer && otherParty.InteractionPartyType == InteractionPartyType.NoAction) ||
                (this.InteractionPartyType == InteractionPartyType.NoAction && otherParty.InteractionPartyType == InteractionPartyType.Customer) ||
                (this.InteractionPartyType == InteractionPartyType.NoAction && otherParty.InteractionPartyType == InteractionPartyType.NoAction))
            {
                // The party's own UserData is read under the literal key ContactId. Only when that
                // gives no non-empty string is the related interaction's UserData tried, under the
                // InteractionUserData.ContactId constant "Contact.Id".
                string thisContactId = this.UserData.TryGetValue("ContactId") as string;
                if (string.IsNullOrEmpty(thisContactId) && null != this.RelatedInteraction && null != this.RelatedInteraction.UserData)
                {
                    thisContactId = this.RelatedInteraction.UserData.TryGetValue(InteractionUserData.ContactId) as string;
                }
                string otherContactId = otherParty.UserData.TryGetValue("ContactId") as string;
                if (string.IsNullOrEmpty(otherContactId) && null != otherParty.RelatedInteraction && null != otherParty.RelatedInteraction.UserData)
                {
                    otherContactId = otherParty.RelatedInteraction.UserData.TryGetValue(InteractionUserData.ContactId) as string;
                }

                // Both IDs must be non-empty; a Customer with an ID compared against one without
                // still falls through to Name.
                if (false == string.IsNullOrEmpty(thisContactId) && false == string.IsNullOrEmpty(otherContactId))
                {
                    return thisContactId.CompareTo(otherContactId);
                }
            }

            // Reached for any other pairing of party types or when an ID is missing; a null Name
            // on this party throws here.
            return this.Name.CompareTo(otherParty.Name);
        }

        public InteractionPartyType InteractionPartyType
        {
            get { return interactionPartyType; }
            set
            {
                if (interactionPartyType != value)
                {
                    interactionPartyType = value;
                    OnPropertyChanged("InteractionPartyType");
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual so derived parties can release more. Clearing RelatedInteraction goes through
        /// its setter and raises PropertyChanged if it was set. FormattedObject is released but its
        /// reference is kept.
        /// </summary>
        public virtual void Release()
        {
            RelatedInteraction = null;
            if (null != FormattedObject)
            {
                FormattedObject.Release();
            }
            UserData.Clear();
        }

        public string Location { get; set; }

        /// <summary>
        /// Raises the event only when a handler is attached, on the caller's thread.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
