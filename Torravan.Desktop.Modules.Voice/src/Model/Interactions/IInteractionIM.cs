/*
 * IM interaction contract that extends the core interaction with change notification. It adds the
 * devices and phone number in use, the owner party, an accepted flag, the message history as an
 * observable collection, and IsItPossible flags that tell which actions are allowed.
 */
using System;
using System.ComponentModel;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Agents;
using System.Collections.ObjectModel;
using Torravan.Enterprise.Model.Device;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    
   public interface IInteractionIM : Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction, INotifyPropertyChanged
   {
       IDevice[] Device { get; }
       String PhoneNumber { get; }

       Boolean IsOwner(String nickName);

       Boolean IsItPossibleToMakeCall { get; }
       /// <summary>
       /// Settable, unlike the neighbouring flags; IsItPossibleToConsult below is even write-only.
       /// </summary>
       Boolean IsItPossibleToReleaseIM { get;  set; }
       Boolean IsItPossibleToHoldCall { get; }
       Boolean IsItPossibleToRetrieveCall { get; }
       Boolean IsItPossibleToAlternate { get; }
       Boolean IsItPossibleToReconnect { get; }
       Boolean IsItPossibleToSendMessage { get; }

       IMParty Owner { get;}

       Boolean IsAccepted { get; set; }

       String MainPartyDisplayName { get; }

       ObservableCollection<IIMMessage> IMEvents { get; }

       bool IsItPossibleToConsult { set; }
   }
}
