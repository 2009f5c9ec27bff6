/*
 * Models an email participant in an interaction, adding a conference-release flag that notifies on
 * change and a readable ToString of the party's name, formatted display string and party type.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;
namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    using System;
    using Torravan.Enterprise.Model.Interaction;

    class EmailParty : InteractionParty, IEmailParty
    {
        private bool isItPossibleToReleasePartyFromConference ;
        public virtual bool IsItPossibleToReleasePartyFromConference 
        {
           get
           {
                return isItPossibleToReleasePartyFromConference;
           }
           set
           {
               // PropertyChanged is raised only on a real change, so assigning the current value
               // again sends no notification.
               if (isItPossibleToReleasePartyFromConference != value )
               {
                  isItPossibleToReleasePartyFromConference = value ; 
                  OnPropertyChanged("IsItPossibleToReleasePartyFromConference"); 
               }
           }
        }

        public override string ToString()
        {
            return string.Format("Name:'{0}' DisplayName:'{1} 'Type:'{2}'", this.Name, base.FormattedObject.FormattedString, this.InteractionPartyType.ToString());
        }

    }
}
