/*
 * Holds the state of one participant in a voice interaction, with flags for which actions on that
 * participant are possible. Setters raise PropertyChanged, with the property's name, only when the
 * value actually changes. The related interaction is kept in the base class's RelatedInteraction.
 */
using System.ComponentModel;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
  /// <summary>
  /// Define an interaction party.
  /// </summary>
  public class Party : InteractionParty
  {
    public const string UnidentifiedParty = "UnidentifiedParty";

    private IUnityContainer container;
    private PartyInfoType partyInfoType;
    private bool isItPossibleToAll;
    private bool isItPossibleToDeleteFromConference;
    private bool isItPossibleToListenDisconnect;
    private bool isItPossibleToListenReconnect;
    private bool listenDisconnected;



    /// <summary>
    /// Plain auto-property: unlike the other properties here, setting it raises no PropertyChanged.
    /// </summary>
    public bool IsIdentified { get; set; }

    #region IInteractionParty Members

    public PartyInfoType PartyInfoType
    {
      get { return partyInfoType; }
      set
      {
        if (partyInfoType != value)
        {
          partyInfoType = value;
          OnPropertyChanged("PartyInfoType");
        }
      }
    }

    /// <summary>
    /// The getter returns null when RelatedInteraction is not an IInteractionVoice; the setter
    /// compares by reference.
    /// </summary>
    public IInteractionVoice Interaction
    {
      get { return RelatedInteraction as IInteractionVoice; }
      set
      {
        if (RelatedInteraction != value)
        {
          RelatedInteraction = value;
          OnPropertyChanged("Interaction");
        }
      }
    }

    public bool IsItPossibleToAll
    {
      get { return isItPossibleToAll; }
      set
      {
        if (isItPossibleToAll != value)
        {
          isItPossibleToAll = value;
          OnPropertyChanged("IsItPossibleToAll");
        }
      }
    }

    public bool IsItPossibleToDeleteFromConference
    {
      get { return isItPossibleToDeleteFromConference; }
      set
      {
        if (isItPossibleToDeleteFromConference != value)
        {
          isItPossibleToDeleteFromConference = value;
          OnPropertyChanged("IsItPossibleToDeleteFromConference");
        }
      }
    }

    public bool IsItPossibleToListenDisconnect
    {
      get { return isItPossibleToListenDisconnect; }
      set
      {
        if (isItPossibleToListenDisconnect != value)
        {
          isItPossibleToListenDisconnect = value;
          OnPropertyChanged("IsItPossibleToListenDisconnect");
        }
      }
    }

    public bool IsItPossibleToListenReconnect
    {
      get { return isItPossibleToListenReconnect; }
      set
      {
        if (isItPossibleToListenReconnect != value)
        {
          isItPossibleToListenReconnect = value;
          OnPropertyChanged("IsItPossibleToListenReconnect");
        }
      }
    }

    /// <summary>
    /// Besides its own notification, a change raises "State" on the related interaction when that
    /// interaction is an InteractionVoice, so anything bound to the interaction's state reads it
    /// again. The interaction is notified first. If the interaction is of another type, only the
    /// party's own event fires.
    /// </summary>
    public bool ListenDisconnected
    {
      get { return listenDisconnected; }
      set
      {
        if (listenDisconnected != value)
        {
          listenDisconnected = value;
          var i = this.RelatedInteraction as InteractionVoice;
          if (i != null)
          {
            i.OnPropertyChanged("State");
          }
          OnPropertyChanged("ListenDisconnected");
        }
      }
    }

    #endregion

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// With no handlers attached the call does nothing. Property names are passed as literals, so
    /// they must follow any rename.
    /// </summary>
    protected void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
  }
}
