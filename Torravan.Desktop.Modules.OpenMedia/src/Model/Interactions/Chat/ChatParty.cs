using System;
using System.Linq;

using Torravan.Enterprise.Model.Interaction;

using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
    /// <summary>
    /// Participants in chat interaction
    /// </summary>
    internal class ChatParty : InteractionParty, IChatParty
    {
        private bool isItPossibleToReleasePartyFromConference;

        /// <summary>
        /// Participant type.
        /// </summary>
        public ChatPartyType PartyType { get; set; }

        /// <summary>
        /// If True it is possible to RemoveParty in conference/consult.
        /// If False it is not possible to RemoveParty.
        /// </summary>
        /// <value>
        /// <c>true</c> if the agent is connected to the party then it is possible to release the party from conference;
        /// otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsItPossibleToReleasePartyFromConference
        {
            get { return isItPossibleToReleasePartyFromConference; }
            set
            {
                // Raises PropertyChanged only on a real change, so rebinding the same value causes
                // no UI refresh.
                if (isItPossibleToReleasePartyFromConference != value)
                {
                    isItPossibleToReleasePartyFromConference = value;

                    OnPropertyChanged("IsItPossibleToReleasePartyFromConference");
                }
            }
        }

        /// <summary>
        /// Gets or sets the nick name.
        /// </summary>
        /// <value>
        /// The nick name.
        /// </value>
        public string NickName { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the person.
        /// </summary>
        /// <value>
        /// The identifier of the person.
        /// </value>
        public string PersonId { get; set; }

        /// <summary>
        /// The join time shift of the party
        /// </summary>
        public int JoinTimeShift { get; set; }

        /// <summary>
        /// Description of the party
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Name is printed as UserId; the display name comes from FormattedObject, which must
            // be non-null here.
            return string.Format("UserId:'{0}', NickName:'{1}' DisplayName:'{2}' Type:'{3}' Visibility:'{4}'  IsSupervisor:'{5}' JoinTimeShift:'{6}'",
                Name,
                NickName,                
                FormattedObject.FormattedString,
                PartyType.ToString(),
                Visibility.ToString(),
                IsSupervisor,
                JoinTimeShift );
        }

        /// <summary>
        /// Compares parties by EmployeeID.
        /// If the EmployeeIDs are equal the parties are compared by their names.
        /// </summary>
        /// <param name="otherParty"></param>
        /// <returns></returns>
        public override int CompareTo(IInteractionParty otherParty)
        {
            if (AssociatedAgent != null && otherParty.AssociatedAgent != null 
                && !string.IsNullOrEmpty(AssociatedAgent.EmployeeID) && !string.IsNullOrEmpty(otherParty.AssociatedAgent.EmployeeID))
            {
                // Ordinal-culture string comparison of the IDs; equal IDs drop to a name
                // comparison.
                int res = AssociatedAgent.EmployeeID.CompareTo(otherParty.AssociatedAgent.EmployeeID);
                if (res == 0)
                {
                    return Name.CompareTo(otherParty.Name);
                }
                return res;
            }

            return base.CompareTo(otherParty);
        }

        /// <summary>
        /// Starts as Visible, so a party whose visibility was never saved reads as having been
        /// visible before.
        /// </summary>
        private Torravan.Enterprise.Model.ComponentModel.Visibility previousVisibility = Enterprise.Model.ComponentModel.Visibility.Visible;
        public Torravan.Enterprise.Model.ComponentModel.Visibility PreviousVisibility
        {
            get
            {
                return previousVisibility;
            }
            set
            {
                if (previousVisibility != value)
                {
                    previousVisibility = value;
                    OnPropertyChanged("PreviousVisibility");
                }
            }
        }

    }
}
