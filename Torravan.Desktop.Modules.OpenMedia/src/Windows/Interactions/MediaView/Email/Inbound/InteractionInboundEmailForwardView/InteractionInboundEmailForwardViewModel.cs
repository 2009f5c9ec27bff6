/*
 * Holds the recipient, CC and instruction state for forwarding an inbound email, and mirrors each
 * edit into the interaction's ViewData under a fixed key. Setting Interaction, or calling Load,
 * looks up the interaction's bundle and stores this view model in the bundle's UserData. Other
 * code can then reach it there and push addresses through SetToEmailAddresses and
 * SetCcEmailAddresses. Those calls can come from any thread, because each re-posts itself to the
 * WPF dispatcher. Instructions text is not held here: it is read and written through two events
 * that the view subscribes to. Unload clears Interaction, after which setters stop writing
 * ViewData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Services;
using System.Text;
using System.Windows;
using System.Windows.Threading;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Inbound.InteractionInboundEmailForwardView
{
    public class InteractionInboundEmailForwardViewModel : IInteractionInboundEmailForwardViewModel, INotifyPropertyChanged
    {
        // view data keys 
        private const string ViewDataKey_To = "InboundEmailForwardView_To";
        private const string ViewDataKey_CcIsVisible = "InboundEmailForwardView_CcIsVisible";
        private const string ViewDataKey_Cc = "InboundEmailForwardView_Cc";
        private const string ViewDataKey_Instructions = "InboundEmailForwardView_Instructions";

        /// <summary>
        /// Key under which this instance is stored in the bundle's UserData, so the bundle can hand
        /// it to code that has only the bundle.
        /// </summary>
        private const string UserDataKeyName = "InteractionInboundEmailForwardViewModel";

        private IUnityContainer container;
        private ILogger log;

        private readonly IInteractionManager interactionManager;
        private readonly ICommandManager commandManager;

        private IInteractionsBundle bundle;
        private IInteractionInboundEmail inboundEmail;
        private string to;
        private bool ccShown;
        private string cc;
        private string instructions;

        public InteractionInboundEmailForwardViewModel(ILogger log, IUnityContainer container, IInteractionManager interactionManager,  ICommandManager commandManager)
        {
            this.container = container;
            this.interactionManager = interactionManager;
            this.commandManager = commandManager;

            this.log = log.CreateChildLogger("InteractionInboundEmailForwardViewModel");

            this.log.Debug("InteractionInboundEmailForwardViewModel()");
        }

        public IInteractionInboundEmail Interaction
        {
            get { return this.inboundEmail; }
            set
            {
                // Reference comparison: assigning the same interaction again does not repeat the
                // bundle lookup or raise PropertyChanged.
                if (this.inboundEmail != value)
                {
                    this.inboundEmail = value;
                    if (this.inboundEmail != null)
                    {
                        // Without a BundleId there is nothing to look up, so the instance is not
                        // registered. Load repeats this registration for an interaction set before
                        // a bundle existed.
                        if (!string.IsNullOrEmpty(this.inboundEmail.BundleId))
                        {
                            this.bundle = this.interactionManager.GetBundleById(this.inboundEmail.BundleId);
                            if (this.bundle != null && this.bundle.UserData != null)
                            {
                                this.bundle.UserData[UserDataKeyName] = this;
                                this.log.Debug("SetInteraction... bundle.UserData[InteractionInboundEmailForwardViewModel] = this");
                            }
                        }
                    }

                    OnPropertyChanged("Interaction");                    
                }
            }
        }

        public string To
        {
            get { return this.to; }
            set
            {
                if(this.to != value)
                {
                    this.to = value;
                    // ViewData is written before PropertyChanged is raised, so handlers see the
                    // interaction already updated. With no interaction, only the field changes.
                    this.updateInteractionViewDataDictionary(ViewDataKey_To, this.to);
                    OnPropertyChanged("To");
                }
            }
        }

        public bool CcShown
        {
            get { return this.ccShown; }
            set
            {
                if (this.ccShown != value)
                {
                    this.ccShown = value;
                    this.updateInteractionViewDataDictionary(ViewDataKey_CcIsVisible, this.ccShown);

                    // Hiding CC discards its contents, so a hidden CC never keeps stale addresses
                    // in the field or in ViewData.
                    if(!this.ccShown)
                    {
                        this.Cc = "";
                    }
                    OnPropertyChanged("CcShown");
                }
            }
        }

        public string Cc
        {
            get { return this.cc; }
            set
            {
                if (this.cc != value)
                {
                    this.cc = value;
                    this.updateInteractionViewDataDictionary(ViewDataKey_Cc, this.cc);
                    OnPropertyChanged("Cc");
                }
            }
        }


        public string Instructions
        {
            get 
            {
                // The value comes from the event handler rather than the field. With several
                // subscribers, a multicast Func returns the last handler's result. With none, the
                // getter returns null.
                if (RequestInstructions != null)
                {
                    return RequestInstructions();
                }
                return null;
            }
            set 
            {
                // Compares against the getter, which means the value now held by the subscriber,
                // not the backing field.
                if (Instructions != value)
                {
                    this.instructions = value;
                    if (this.SetInstructions != null)
                    {
                        this.SetInstructions(value);
                    }
                    OnPropertyChanged("Instructions");
                }
            }
        }
        
        public event Func<string> RequestInstructions;
        public event Action<string> SetInstructions;

        public void SetToEmailAddresses(List<string> emailAddresses)
        {
            // Without a running WPF application the call is dropped silently.
            if (Application.Current == null)
            {
                return;
            }
            // Off the UI thread, the method queues itself on the dispatcher at Send priority and
            // returns at once. The UI-thread pass then does the work. With no dispatcher it runs
            // on the calling thread.
            if (Application.Current.Dispatcher != null &&
                !Application.Current.Dispatcher.CheckAccess())
            {
                var d = new SetToEmailAddressesDelegate(this.SetToEmailAddresses);
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, d, emailAddresses);
                return;
            }
            string addressesCon = convertListOfEmailAddresses(emailAddresses);
            if (string.IsNullOrEmpty(addressesCon))
            {
                this.To = "";
            }
            else
            {
                this.To = addressesCon + "; ";
            }
        }

        public void SetCcEmailAddresses(List<string> emailAddresses)
        {
            if (Application.Current == null)
            {
                return;
            }
            if (Application.Current.Dispatcher != null &&
                !Application.Current.Dispatcher.CheckAccess())
            {
                var d = new SetCcEmailAddressesDelegate(this.SetCcEmailAddresses);
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, d, emailAddresses);
                return;
            }
            string addressesCon = convertListOfEmailAddresses(emailAddresses);
            if (string.IsNullOrEmpty(addressesCon))
            {
                this.Cc = "";
            }
            else
            {
                // Non-empty CC addresses also make CC visible. An empty list clears CC but leaves
                // its visibility as it was.
                this.Cc = addressesCon + "; ";
                this.CcShown = true;
            }
        }

        public void Load()
        {
            if (this.Interaction != null)
            {
                if (!string.IsNullOrEmpty(this.Interaction.BundleId))
                {
                    this.bundle = this.interactionManager.GetBundleById(this.Interaction.BundleId);
                    if (this.bundle != null && this.bundle.UserData != null)
                    {
                        this.log.Debug("Load... Interaction.UserData[InteractionInboundEmailForwardViewModel] = this");
                        this.bundle.UserData[UserDataKeyName] = this;
                    }
                }
            }
            else
            {
                this.log.Debug("Load... Interaction is NULL");
            }
        }

        public void Unload()
        {
            this.Interaction = null;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        private string convertListOfEmailAddresses(List<string> emailAddresses)
        {
            // A null or empty list yields "", which the callers turn into an empty field.
            if (emailAddresses == null || emailAddresses.Count == 0)
            {
                return "";
            }

            StringBuilder sb = new StringBuilder("");
            string tmp;
            foreach (var emailAddress in emailAddresses)
            {
                // Each entry is trimmed. Blank entries are skipped, so they never produce doubled
                // separators.
                tmp = emailAddress.Trim();
                if (!string.IsNullOrEmpty(tmp))
                {
                    if (string.IsNullOrEmpty(sb.ToString()))
                    {
                        sb.Append(tmp);
                    }
                    else
                    {
                        sb.Append("; " + tmp);
                    }
                }
            }
            return sb.ToString();

        }

        private delegate void SetToEmailAddressesDelegate(List<string> emailAddresses);
        private delegate void SetCcEmailAddressesDelegate(List<string> emailAddresses);

        public void updateInteractionViewDataDictionary(string key, object value)
        {
            // No-op when there is no interaction or it has no ViewData dictionary.
            if(this.Interaction != null && this.Interaction.ViewData != null)
            {
                this.Interaction.ViewData[key] = value;
            }
        }
    }
}
