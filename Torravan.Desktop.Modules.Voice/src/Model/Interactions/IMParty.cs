/*
 * Holds the state of one participant in an instant-messaging interaction, with flags for which
 * actions on that participant are possible. Each setter compares the new value with the current
 * one and raises PropertyChanged, with the property's name, only on a real change, so bound views
 * are not notified needlessly. The related interaction is kept in the base class's
 * RelatedInteraction.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
  /// <summary>
  /// Define an interaction party.
  /// </summary>
  public class IMParty : InteractionParty
  {
    public const string UnidentifiedParty = "UnidentifiedParty";

    private PartyInfoType partyType;
    private bool isItPossibleToAll;
    private bool isItPossibleToDeleteFromConference;
    private bool isItPossibleToListenDisconnect;
    private bool isItPossibleToListenReconnect;

    #region IInteractionParty Members

    public PartyInfoType PartyType
    {
      get { return partyType; }
      set
      {
        if (partyType != value)
        {
          partyType = value;
          OnPropertyChanged("PartyType");
        }
      }
    }

    /// <summary>
    /// The getter returns null when RelatedInteraction is set to something that is not an
    /// IInteractionIM. The setter compares by reference and notifies under the name "Interaction".
    /// </summary>
    public IInteractionIM Interaction
    {
      get { return RelatedInteraction as IInteractionIM; }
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

    #endregion

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Does nothing when no handler is attached. Callers pass the property name as a string
    /// literal, so renaming a property means updating its string too.
    /// </summary>
    protected void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
  }
}
