namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundlePartyView.Party
{
    #line 1 "..\..\..\..\Lib\GcuiModules\Views\Interactions\BundlePartyView\Party\PartyView.xaml"
    using Torravan.Desktop.Infrastructure;
    
    #line default
    #line hidden
    using Torravan.Desktop.Infrastructure.Commands;
    using Torravan.Desktop.Infrastructure.ViewManager;
    using Torravan.Desktop.Modules.Contacts.Attributes;
    using Torravan.Desktop.Modules.Core.Model;
    using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
    using Torravan.Desktop.Modules.Core.Model.Interactions;
    using Torravan.Desktop.Modules.Windows.Interactions;
    using Torravan.Desktop.WPFCommon.Controls;
    using Microsoft.Practices.Composite.Regions;
    using Microsoft.Practices.Unity;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using Tomers.WPF.Localization;
    
    
    /// <summary>
    /// BundlePartyView
    /// </summary>
    public class PartyView : System.Windows.Controls.UserControl, 
        IPartyView,
        Torravan.Desktop.Infrastructure.IView, 
        System.Windows.Markup.IComponentConnector
    {
        #region Fields
        private IViewManager viewManager;
        private readonly IUnityContainer container;
        private ICommandManager commandManager;
        private IChainOfCommand getContactAttributeInfoOrder;
        private IContactAttributeField[] contactAttributeFieldOrder;
        #endregion
        
        #line 40 "..\..\..\..\Lib\GcuiModules\Views\Interactions\BundlePartyView\Party\PartyView.xaml"
        internal System.Windows.Controls.Grid BundlePartyGrid;
        
        #line default
        #line hidden
        
        #line 66 "..\..\..\..\Lib\GcuiModules\Views\Interactions\BundlePartyView\Party\PartyView.xaml"
        internal Torravan.Desktop.WPFCommon.Controls.DropDownButton buttonPartyActions;
        
        #line default
        #line hidden
        
        #line 141 "..\..\..\..\Lib\GcuiModules\Views\Interactions\BundlePartyView\Party\PartyView.xaml"
        internal Torravan.Desktop.WPFCommon.Controls.AutomatableTextBlock Party;
        
        #line default
        #line hidden
        
        #line 150 "..\..\..\..\Lib\GcuiModules\Views\Interactions\BundlePartyView\Party\PartyView.xaml"
        internal System.Windows.Controls.ItemsControl ItemsControlToolTipContact;
        
        #line default
        #line hidden
        
        #line 159 "..\..\..\..\Lib\GcuiModules\Views\Interactions\BundlePartyView\Party\PartyView.xaml"
        internal System.Windows.Controls.ItemsControl ItemsControlInteractions;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        #region Constructors
        public PartyView(
            Microsoft.Practices.Unity.IUnityContainer container,
            IPartyViewModel viewModel,
            Torravan.Desktop.Infrastructure.ViewManager.IViewManager viewManager,
            Torravan.Desktop.Infrastructure.Commands.ICommandManager commandManager)
        {
            InitializeComponent();

            this.container = container;
            this.Model = viewModel;
            this.commandManager = commandManager;
            this.viewManager = viewManager;
            this.Width = double.NaN;
            this.Height = double.NaN;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        public object Context{get;set;}

        /// <summary>
        /// Gets the region manager.
        /// </summary>
        public IRegionManager RegionManager{ get;set;}

        #endregion

        #region Event Handlers
        public void Create()
        {   
            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged+= Instance_PropertyChanged;
            var value = Context as IDictionary<string, object>;
            if (value != null)
            {
                Model.Party = value.TryGetValue("BundleParty") as BundleParty;
            }
	        viewManager.InstantiateViewsInRegion(this, "CustomBundlePartyRegion");

            ToolTipService.SetShowDuration(Party, Int32.MaxValue);
        }

        public void Destroy()
        {
            Model.Party = null;
            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged-= Instance_PropertyChanged;
            viewManager.RemoveAllViewsInRegion(this, "CustomBundlePartyRegion");
        }        
        #endregion

        #region Public Properties
        public string AutomationNameSilentMonitoring
        {
            get
            {
                return LanguageDictionary.Current.TranslateFormat("Windows.BundleViewParty.SilentMonitoring", "Name");
            }
        }

        public string AutomationNameRecordSilentMonitoring
        {
            get
            {
                return LanguageDictionary.Current.TranslateFormat("Windows.BundleViewParty.SilentMonitoring", "Name");
            }
        }
        #endregion

        #region Properties
        public IPartyViewModel Model
        {
            get
            {
                if (DataContext == null)
                {
                    return null;
                }
                return DataContext as IPartyViewModel;

            }
            set
            {

                DataContext = value;
            }
        }
        #endregion

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ItemsControlInteractions.ItemContainerGenerator != null)
            {
                if (ItemsControlInteractions.ItemContainerGenerator.Items != null)
                {
                    for (int i = 0; i < ItemsControlInteractions.ItemContainerGenerator.Items.Count; i++)
                    {
                        var container = ItemsControlInteractions.ItemContainerGenerator.ContainerFromIndex(i);
                        var child = container as ContentPresenter;
                        if (child != null)
                        {
                            var images = Torravan.Desktop.WPFCommon.Utils.FindVisualChildren<Image>(child);
                            if (images != null)
                            {
                                foreach (var image in images)
                                {
                                    if (image.GetBindingExpression(Image.SourceProperty) != null)
                                    {
                                        image.GetBindingExpression(Image.SourceProperty).UpdateTarget();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private IChainOfCommand GetContactAttributeInfoOrder
        {
            get
            {
                if (getContactAttributeInfoOrder == null)
                {
                    getContactAttributeInfoOrder = commandManager.GetChainOfCommandByName("ContactAttributeInfoOrder");
                }

                return getContactAttributeInfoOrder;
            }
        }

        private IContactAttributeField[] ContactAttributeFieldOrder
        {
            get
            {
                if (contactAttributeFieldOrder == null && GetContactAttributeInfoOrder != null)
                {
                    IDictionary<string, object> possibleActions = new Dictionary<string, object>();
                    GetContactAttributeInfoOrder.Execute(possibleActions);
                    if (possibleActions.ContainsKey("AttributesListOrdered"))
                    {
                        contactAttributeFieldOrder = possibleActions["AttributesListOrdered"] as IContactAttributeField[];
                    }
                }
                return contactAttributeFieldOrder;
            }
        }

        private void DropDownButton_Opened(object sender, RoutedEventArgs e)
        {
            ContextMenu menu = sender as ContextMenu;
            if (menu != null)
            {
                menu.Items.Clear();

                BundleParty party = Model.Party as BundleParty;
                if (party != null)
                {
                    List<RequestedAction> partyRequestedActionList = null;

                    // Create Menu Item requested by plugin - Party part
                    IEnumerable<IInteractionControlExtension> interactionExtensions = container.ResolveAll<IInteractionControlExtension>();
                    if (interactionExtensions != null)
                    {
                        partyRequestedActionList = new List<RequestedAction>();
                        foreach (var interactionExtension in interactionExtensions)
                        {
                            IList<RequestedAction> partyRequestedActions = interactionExtension.RequestActions("*", ActionTarget.CreateInteractionFromParty, new Dictionary<string, object>(Context as IDictionary<string, object>));
                            if (partyRequestedActions != null)
                            {
                                partyRequestedActionList.AddRange(partyRequestedActions);
                            }
                        }

                        foreach (var item in new List<RequestedAction>(partyRequestedActionList))
                        {
                            if (!item.IsPossible)
                            {
                                partyRequestedActionList.Remove(item);
                            }
                        }
                        partyRequestedActionList.Sort();

                        if (partyRequestedActionList.Count > 0)
                        {
                            GeneratePartyMenuItem(menu, partyRequestedActionList);
                        }
                    }
                    // Create Menu Item requested by plugin - Interaction part
                    foreach (var interaction in party.Interactions)
                    {
                        IInteractionControlExtension plugin = container.Resolve<IInteractionControlExtension>(interaction.Type);
                        if (plugin != null)
                        {
                            IInteractionParty relatedParty = null;
                            foreach (var itParty in party.RelatedInteractionParties)
                            {
                                if (interaction.InteractionParties.Contains(itParty))
                                {
                                    relatedParty = itParty;
                                }
                            }
                            // Add interaction to possible actions
                            var possibleActions = new Dictionary<string, object>(Context as IDictionary<string, object>);
                            possibleActions["Interaction"] = interaction;
                            if (relatedParty != null)
                            {
                                possibleActions.Add("InteractionParty", relatedParty);
                            }
                            var requestedActions = plugin.RequestActions(interaction.Type, Torravan.Desktop.Modules.Windows.Interactions.ActionTarget.InteractionActionFromParty, possibleActions);
                            var interactionRequestedActionList = new List<RequestedAction>(requestedActions);

                            // Only the possible actions are kept.
                            foreach (var item in requestedActions)
                            {
                                if (!item.IsPossible)
                                {
                                    interactionRequestedActionList.Remove(item);
                                }
                            }
                            interactionRequestedActionList.Sort();

                            // separator if there is two list of possible action.
                            if (interactionRequestedActionList.Count > 0 && menu.Items.Count > 0)
                            {
                                menu.Items.Add(new Separator());
                            }
                            if (interactionRequestedActionList.Count > 0)
                            {
                                GeneratePartyMenuItem(menu, interactionRequestedActionList);
                            }
                        }
                    }

                    if (menu.Items.Count == 0)
                    {
                        GeneratePartyMenuItem(menu, new List<RequestedAction>());
                    }
                }                
            }
        }

        private void GeneratePartyMenuItem(ContextMenu menu, IList<RequestedAction> requestedActionList)
        {
            foreach (var requestedAction in requestedActionList)
            {
                MenuItem menuItem = new MenuItem();                
                string name = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>(requestedAction.NameId, "Text");
                if (string.IsNullOrEmpty(name))
                {
                    name = requestedAction.NameId;
                }
                menuItem.Header = name;

                var image = new MagicImage();
                image.Height = 16;
                image.Width = 16;
                image.Stretch = System.Windows.Media.Stretch.UniformToFill;
                image.Source = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>(requestedAction.ImageId, "ImageUrl");
                image.ResourceKey = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>(requestedAction.ImageId, "ResourceKey");
                menuItem.Icon = image;

                string tooltip = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>(requestedAction.TooltipId, "Tooltip");
                if (string.IsNullOrEmpty(tooltip))
                {
                    tooltip = requestedAction.TooltipId;
                }
                
                menuItem.ToolTip = tooltip;
                menuItem.IsEnabled = requestedAction.IsPossible;
                image.IsEnabled = requestedAction.IsPossible;
                if (!image.IsEnabled)
                {
                    image.Opacity = 0.5;
                }
                else
                {
                    image.Opacity = 1;
                }

                menuItem.Click += new RoutedEventHandler(menuItem_Click);

                menuItem.Tag = requestedAction;

                menu.Items.Add(menuItem);
            }

            // No action for this party.
            if (menu.Items.Count == 0)
            {
                MenuItem menuItem = new MenuItem();
                menuItem.Header = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("Windows.BundleViewParty.MenuItemNoAction", "Text");
                menuItem.ToolTip = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("Windows.BundleViewParty.MenuItemNoAction", "Tooltip");
                menuItem.IsEnabled = WindowsOptions.Default.AccessibilityVisualImpairmentProfile;
                menuItem.Click += new RoutedEventHandler(menuItem_Click);
                menuItem.Tag = null;

                menu.Items.Add(menuItem); 
            }
        }

        private void menuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                RequestedAction requestedAction = menuItem.Tag as RequestedAction;
                if (requestedAction != null)
                {
                    var action = new Thread(() =>
                    {
                        requestedAction.Action();
                    });

                    action.Start();
                }
            }
        }

        private void DropDownButton_Closed(object sender, RoutedEventArgs e)
        {
            ContextMenu menu = sender as ContextMenu;
            
            if (menu != null)
            {
                foreach (var item in menu.Items)
                {
                    MenuItem menuItem = item as MenuItem;
                    if (menuItem != null)
                    {
                        menuItem.Click -= new RoutedEventHandler(menuItem_Click);
                    }
                }
            }
        }

        private void Party_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var Party = Model.Party;
            if (Party != null)
            {
                if (Party.PartyType == InteractionPartyType.Customer && ContactAttributeFieldOrder != null && Party.RelatedInteractionParties.Count > 0)
                {
                    IInteractionParty relatedParty = null;
                    foreach (var itInteractionParty in Party.RelatedInteractionParties)
                    {
                        if (itInteractionParty.RelatedInteraction != null)
                        {
                            relatedParty = itInteractionParty;
                            break;
                        }
                    }

                    if (relatedParty != null)
                    {
                        IDictionary<string, string> contactAttributeDictionary = relatedParty.RelatedInteraction.UserData.TryGetValue("Contact.Attribute") as IDictionary<string, string>;
                        if (contactAttributeDictionary != null)
                        {
                            var ArrayContactAttribute = new KeyValuePair<string, string>[contactAttributeDictionary.Count];
                            contactAttributeDictionary.CopyTo(ArrayContactAttribute, 0);

                            var contactAttributeInfoList = new ObservableCollection<ContactAttributeInfo>();

                            ContactAttributeInfo contactAttributeInfo;
                            string keyAttribute = null;
                            bool foundAttribute = false;

                            foreach (var contactAttributeField in ContactAttributeFieldOrder)
                            {
                                keyAttribute = string.Format("Contact.{0}", contactAttributeField.FieldName);
                                foundAttribute = false;
                                foreach (var itContactAttribute in ArrayContactAttribute)
                                {
                                    foundAttribute = false;
                                    if (keyAttribute == itContactAttribute.Key)
                                    {
                                        foundAttribute = true;
                                        contactAttributeInfo = new ContactAttributeInfo();
                                        contactAttributeInfo.Value = GetValue(contactAttributeField, itContactAttribute.Value);
                                        contactAttributeInfo.DisplayName = contactAttributeField.DisplayName;
                                        contactAttributeInfoList.Add(contactAttributeInfo);
                                        break;
                                    }
                                }

                                if (!foundAttribute)
                                {
                                    ContactAttributeInfo emptyContactAttributeInfo = new ContactAttributeInfo();
                                    emptyContactAttributeInfo.Value = GetValue(contactAttributeField, "");
                                    emptyContactAttributeInfo.DisplayName = contactAttributeField.DisplayName;
                                    contactAttributeInfoList.Add(emptyContactAttributeInfo);
                                }
                            }
                            if (contactAttributeInfoList.Count > 0)
                            {
                                ItemsControlToolTipContact.ItemsSource = contactAttributeInfoList;
                                ItemsControlToolTipContact.Visibility = System.Windows.Visibility.Visible;
                                return;
                            }
                        }
                    }
                }

                ItemsControlToolTipContact.Visibility = System.Windows.Visibility.Collapsed;
                this.Party.ToolTip = Party.FormattedObject.FormattedString;
            }
        }

        private string GetValue(IContactAttributeField contactAttributeField, string value)
        {
            if (contactAttributeField == null)
            {
                return value;
            }
            if (contactAttributeField.possibleValues == null)
            {
                return value;
            }
            foreach (var PossibleValue in contactAttributeField.possibleValues)
            {
                if (PossibleValue.Name == value)
                {
                    return PossibleValue.DisplayName;
                }
            }
            return value;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Torravan.Desktop.Modules.Windows;component/views/interactions/bundlepartyview/p" +
                    "arty/partyview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\Lib\GcuiModules\Views\Interactions\BundlePartyView\Party\PartyView.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.BundlePartyGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.buttonPartyActions = ((Torravan.Desktop.WPFCommon.Controls.DropDownButton)(target));
            return;
            case 3:
            
            #line 128 "..\..\..\..\Lib\GcuiModules\Views\Interactions\BundlePartyView\Party\PartyView.xaml"
            ((System.Windows.Controls.ContextMenu)(target)).Opened += new System.Windows.RoutedEventHandler(this.DropDownButton_Opened);
            
            #line default
            #line hidden
            
            #line 130 "..\..\..\..\Lib\GcuiModules\Views\Interactions\BundlePartyView\Party\PartyView.xaml"
            ((System.Windows.Controls.ContextMenu)(target)).Closed += new System.Windows.RoutedEventHandler(this.DropDownButton_Closed);
            
            #line default
            #line hidden
            return;
            case 4:
            this.Party = ((Torravan.Desktop.WPFCommon.Controls.AutomatableTextBlock)(target));
            
            #line 143 "..\..\..\..\Lib\GcuiModules\Views\Interactions\BundlePartyView\Party\PartyView.xaml"
            this.Party.ToolTipOpening += new System.Windows.Controls.ToolTipEventHandler(this.Party_ToolTipOpening);
            
            #line default
            #line hidden
            return;
            case 5:
            this.ItemsControlToolTipContact = ((System.Windows.Controls.ItemsControl)(target));
            return;
            case 6:
            this.ItemsControlInteractions = ((System.Windows.Controls.ItemsControl)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
    
    internal class ContactAttributeInfo
    {
        public string Value { get; set; }
        public string DisplayName { get; set; }
    }
}

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundlePartyView.Party
{
    using System.ComponentModel;
    using Torravan.Desktop.Modules.Core.Model.Interactions;
    
    
    /// <summary>
    /// PartyViewModel
    /// </summary>
    public class PartyViewModel : IPartyViewModel, INotifyPropertyChanged
    {        
        #region Fields
        private Torravan.Desktop.Modules.Core.Model.Interactions.BundleParty party;
        #endregion

        #region Constructors
        public PartyViewModel() 
        { 
           
        }

        #endregion

        #region Properties

        public BundleParty Party
        {
            get
            {
                return party;
            }
            set
            {
                if (party != value)
                {
                    if (party != null)
                    {
                        party.PropertyChanged -= new PropertyChangedEventHandler(party_PropertyChanged);
                    }
                    party = value;
                    if (party != null)
                    {
                        party.PropertyChanged += new PropertyChangedEventHandler(party_PropertyChanged);
                    }
                    OnPropertyChanged("Party");
                }
            }
        }

        #endregion

        #region Private and internal methods

        private void party_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "FormattedObject")
            {
                OnPropertyChanged("Party");
            }
        }

        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
