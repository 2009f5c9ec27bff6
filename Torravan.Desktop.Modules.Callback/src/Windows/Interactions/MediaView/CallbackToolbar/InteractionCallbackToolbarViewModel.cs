/*
 * Backs the callback toolbar and places the outbound voice call for a callback interaction.
 * Setting Interaction derives PhoneNumber from the enterprise callback interaction or, failing
 * that, from attached data. Initialize and Release attach and detach a change handler on whichever
 * interaction is current, so Interaction is set before Initialize and should stay the same until
 * Release. CallCallbackContact packs the number, voice media, user data and correlator context
 * into a parameter dictionary and runs the MediaVoiceMakeCall chain of command. ButtonStyle and
 * the two localized strings feed the view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Callback;
using Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackToolbar;

using Torravan.Desktop.Modules.Callback.Model.Interactions;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Desktop.Modules.Callback.Windows.History;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.RoutingBase;

namespace Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackToolbar
{
  public class InteractionCallbackToolbarViewModel : IInteractionCallbackToolbarViewModel, IButtonStyle
  {
    readonly Torravan.Desktop.Infrastructure.Commands.ICommandManager commandManager;
    readonly ILogger log;
    readonly IUnityContainer container;

    /// <summary>
    /// Resolved by the name callbackService only when an enterprise service provider is found;
    /// otherwise it stays null.
    /// </summary>
    readonly ICallbackService callbackService;

    public InteractionCallbackToolbarViewModel(ILogger log, IUnityContainer container,
      Torravan.Desktop.Infrastructure.Commands.ICommandManager commandManager)
    {
      this.log = log.CreateChildLogger("InteractionCallbackToolbarViewModel");
      log.Debug("InteractionCallbackToolbarViewModel()");
      this.container = container;
      this.commandManager = commandManager;
      IEnterpriseServiceProvider serviceProvider = container.Resolve<IEnterpriseServiceProvider>();
      if (serviceProvider != null)
      {
        callbackService = serviceProvider.Resolve<ICallbackService>("callbackService");
      }
    }

    #region IButtonStyle Members

    ButtonStyle buttonStyle;
    public ButtonStyle ButtonStyle
    {
      get
      {
        return buttonStyle;
      }
      set
      {
        // Change events fire only when the value actually differs.
        if (buttonStyle != value)
        {
          buttonStyle = value;
          OnPropertyChanged("ButtonStyle");
        }
      }
    }
    #endregion
    IInteractionCallback interaction = null;
    /// <summary>
    /// Current interaction.
    /// </summary>
    public IInteractionCallback Interaction
    {
      get { return interaction; }
      set
      {
        // Nothing runs when the same interaction is set again. PhoneNumber is recomputed only when
        // the new interaction has an enterprise callback interaction, so setting null leaves the
        // previous number in place.
        if (interaction != value)
        {
          interaction = value;
          OnPropertyChanged("Interaction");

          if (interaction != null
            && interaction.EntrepriseCallbackInteractionCurrent != null)
          {
            PhoneNumber = interaction.EntrepriseCallbackInteractionCurrent.CbPhoneNumber;
            // An empty CbPhoneNumber falls back to the WCB_CUSTOMER_NUMBER attached data, which
            // yields null if the attached value is not a string.
            if (string.IsNullOrEmpty(PhoneNumber))
            {
              log.Debug("[.Callback.Reschedule.]LoadPhoneNumbers... get Callback phone number in attached data instead of in ESdk interaction properties!");
              PhoneNumber = interaction.GetAttachedData("WCB_CUSTOMER_NUMBER") as string;
            }
          }
        }
      }
    }

    string phoneNumber = null;
    public string PhoneNumber
    {
      get { return phoneNumber; }
      set
      {
        if (phoneNumber != value)
        {
          phoneNumber = value;
          OnPropertyChanged("PhoneNumber");
        }
      }
    }

    public IChainOfCommand MakeCallCommand { get; private set; }
    #region MediaVoice

    /// <summary>
    /// Retrieves MediaVoice
    /// </summary>
    /// <returns></returns>
    private IMediaVoice FindMediaVoice()
    {
      // Returns the first media of the agent's place whose type is MediaVoice, which has voice
      // capacity and is neither out of service nor logged off. It returns null when none matches,
      // and also null if that media is not an IMediaVoice.
      IMediaVoice ret = null;
      foreach (IMedia media in container.Resolve<IAgent>().Place.ListOfMedia)
      {
        if (("MediaVoice" == media.Type) && (media.IsMediaCapacity("voice")) && !media.IsOutOfService && !media.IsLogOff)
        {
          ret = media as IMediaVoice;
          break;
        }
      }
      return ret;
    }
    #endregion

    public void Initialize()
    {
      log.Debug("Initialize");
      if (interaction != null)
      {
        // Release removes a new delegate with the same method and target, which matches this one,
        // so the pair must act on the same interaction.
        interaction.PropertyChanged += new PropertyChangedEventHandler(interaction_PropertyChanged);
      }
    }

    public void Release()
    {
      if (interaction != null)
      {
        interaction.PropertyChanged -= new PropertyChangedEventHandler(interaction_PropertyChanged);
      }
    }

    private void interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      
    }

    public void CallCallbackContact()
    {
      log.Debug("CallCallbackContact");
      // AutoDial is cleared before any other check, so a call dropped below for a missing number
      // or missing voice media is not retried automatically.
      if (Interaction.AutoDial)
      {
        // Autodial done...
        log.Debug("[.callback.] CallCallbackContact... Interaction.AutoDial = false...");
        Interaction.AutoDial = false;
      }

      if (interaction != null)
      {
        if (String.IsNullOrEmpty(PhoneNumber))
        {
          log.Debug("Can't run MakeCall because phone number is null or empty !");
          return;
        }
        Dictionary<string, object> dictionary = new Dictionary<string, object>();

        IMediaVoice mediaVoice = FindMediaVoice();
        if (mediaVoice != null)
        {
          // Parameters handed to the MediaVoiceMakeCall chain: the voice media as
          // CommandParameter, the callback interaction, and the cleaned destination number.
          dictionary.Add("CommandParameter", mediaVoice);
          dictionary.Add("Interaction", interaction);
          string supportedChars = null;
          // Without default core options, supportedChars stays null and is passed as null to
          // CleanContent.
          if ((CoreOptions.Default != null) )
          {
            supportedChars = CoreOptions.Default.ExpressionPhoneNumberSupportedChars;
          }
          dictionary.Add("Destination", Torravan.Desktop.WPFCommon.Utils.CleanContent(PhoneNumber, supportedChars)); 
          dictionary.Add("Location", "");
          dictionary.Add("MakeCallType", MakeCallType.Regular);
          KeyValueCollection userData = new KeyValueCollection();
          string contactUUID = null;
          // The interaction's attached data is copied into the call's user data first, then the
          // callback id is added when present. ContactId is only looked up when attached data exists.
          KeyValueCollection interactionAttachedData = interaction.GetAllAttachedData();
          if (null != interactionAttachedData)
          {
            userData.Add(interactionAttachedData);

            if (interaction.EntrepriseCallbackInteractionCurrent != null)
              userData.Add("WCB_CALLBACK_ID", ((Torravan.Enterprise.Model.Interaction.IInteraction)interaction.EntrepriseCallbackInteractionCurrent).Id);
            if(interactionAttachedData.ContainsKey("ContactId"))
            {
              contactUUID = interactionAttachedData.GetAsString("ContactId");
            }
          }
          // A RoutingBaseVoiceContext asking to evaluate the contact party is added only when the
          // attached data has a non-empty ContactId.
          if (!string.IsNullOrEmpty(contactUUID))
          {
            dictionary.Add("RoutingBaseVoiceContext", new RoutingBaseVoiceContext() { State = InteractionStateType.Ready, ContactId = contactUUID, Command = RoutingBaseVoiceContextCommand.EvaluteContactParty });
          }
          // Case and bundle ids are written on every call; the parent interaction id is written
          // only when the enterprise callback interaction exists.
          userData["IW_CaseUid"] = interaction.CaseId;
          userData["IW_BundleUid"] = interaction.BundleId;
          if (Interaction.EntrepriseCallbackInteractionCurrent != null)
            userData["IW_ParentInteractionsUCS"] = Interaction.EntrepriseCallbackInteractionCurrent.Id;
          dictionary.Add("UserData", userData);
          // Reasons and Extensions are present in the dictionary with null values.
          dictionary.Add("Reasons", null);
          dictionary.Add("Extensions", null);
          // Since 8.5.1 pass Callback IW id !
          Torravan.Desktop.Modules.Core.Utils.Context.IContextManager contextManager =  container.Resolve<Torravan.Desktop.Modules.Core.Utils.Context.IContextManager>();
          string contextDataAsXmlString = null;
          // Correlator data starts from no context and gets ParentIWCallbackId set to this
          // callback's InteractionId, so the new call carries its parent callback.
          contextDataAsXmlString = contextManager.AddContext(contextDataAsXmlString, "ParentIWCallbackId", this.Interaction.InteractionId);
          dictionary.Add("CorrelatorData", contextDataAsXmlString);
          // Since 8.5.1 pass Callback IW id !
          IChainOfCommand icoc = commandManager.GetChainOfCommandByName("MediaVoiceMakeCall");
          // If no chain is registered under that name, nothing is executed and nothing is logged.
          if (icoc != null)
          {
            icoc.Execute(dictionary);
          }
        }
        else
        {
          // Without usable voice media the call is skipped and only a debug line is logged.
          log.Debug("No Media Voice for call");
        }
      }
    }

    #region View

    public string ToolTipCallContact
    {
      get
      {
        // The localized format's {0} receives the configured call-contact shortcut as text.
        return string.Format(
          Tomers.WPF.Localization.LanguageDictionary.Current.Translate("Callback.Toolbar.Call", "ToolTip", "Call this contact {0}", typeof(string)) as string,
          #region Shortcut
          new Torravan.Desktop.WPFCommon.ShortcutToStringConverter().Convert(CallbackOptions.Default.ShortcutInteractionCallbackCallContact, null, null, null));
        #endregion
      }
    }

    public string PropertiesNameCallContact
    {
      get
      {
        // Same format as the tooltip, but read from the Name entry of the same key.
        return string.Format(
          Tomers.WPF.Localization.LanguageDictionary.Current.Translate("Callback.Toolbar.Call", "Name", "Call this contact {0}", typeof(string)) as string,
          #region Shortcut
          new Torravan.Desktop.WPFCommon.ShortcutToStringConverter().Convert(CallbackOptions.Default.ShortcutInteractionCallbackCallContact, null, null, null));
        #endregion
      }
    }

    #endregion

    #region INotifyPropertyChanged implementation

    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged(string propertyName)
    {
      // Raised only when someone is subscribed.
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion
  }
}
