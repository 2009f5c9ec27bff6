/*
 * Drives an editor for a contact or favorite. A "LoadContact" generic event aimed at
 * "FavoriteView" in this view's context supplies the dialog title, the fields to edit and the
 * contact. Setting the contact runs InitObject, which reads the contact's properties by reflection
 * and builds a list of typed rows (text, check box, combo list, media list). That list is bound to
 * ListObjectToProperties. On save, SaveObject writes the edited rows back, rebuilds phone and
 * email medias from the valid entries, and rolls back on failure. SaveButton_Click then runs a
 * named command chain and closes the parent ContainerView only when nothing failed. Create must
 * run before events reach the view, and Destroy undoes its subscriptions.
 */
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Modules.TeamCommunicator.Common;
using Torravan.Desktop.Modules.TeamCommunicator.Container;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Platform.Commons.Logging;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Input;
using System.Net.Mail;
using System.Reflection;
using System.Collections.ObjectModel;
using System.Windows.Media;

using Torravan.Desktop.Modules.Core.Model.Agents;
using System.Windows.Controls;
using System.Windows.Data;
using Tomers.WPF.Localization;
using System.Runtime.CompilerServices;

namespace Torravan.Desktop.Modules.TeamCommunicator.NewContact
{
    /// <summary>
    /// Interaction logic for NewContactView.xaml
    /// </summary>
		
	// Begin NewContactView
	public partial class NewContactView : UserControl, INewContactView, INotifyPropertyChanged
	{
		/// <summary>
		/// Resolved lazily for the theme manager in Create and Destroy and for the command manager
		/// when saving.
		/// </summary>
		private IUnityContainer container;
		private readonly IViewManager viewManager;
		private readonly IEventAggregator aggregator;		 
		private readonly ILogger log;	
        private SubscriptionToken subscriptionTokenActionEventHandler;
        /// <summary>
        /// Target of the event that ResponseDialog publishes; it starts as "ContactTCView" and is
        /// replaced by the second parameter of each "LoadContact" action.
        /// </summary>
        private string TargetValidateMsg = "ContactTCView";
        /// <summary>
        /// Rows shown to the user. The same instance is cleared and refilled by InitObject, and
        /// GetPropertyValueOf reads the edited values back from it during save.
        /// </summary>
        private ObservableCollection<DefinitionValue> _DefinitionValueList;
        /// <summary>
        /// Sorted view declared in the XAML resources; the constructor sorts it by display name,
        /// and InitObject drops that sort when an explicit field list fixes the order.
        /// </summary>
        private CollectionViewSource listingPropertiesOfObject;

        /// <summary>
        /// Holds the dialog title; SaveButton_Click compares it with the translated "Modify
        /// Favorite" and "New Favorite" titles to decide which command chain runs.
        /// </summary>
        private static DependencyProperty ModifyTypePropertiesProperty =
             DependencyProperty.Register("ModifyTypeProperties", typeof(string), typeof(NewContactView));

        private static DependencyProperty DataContextPropertiesProperty =
            DependencyProperty.Register("DataContextProperties", typeof(Object), typeof(NewContactView));

        // Using a DependencyProperty as the backing store for ObjectToProperties.  This enables animation, styling, binding, etc...
        private static DependencyProperty ObjectToPropertiesProperty =
            DependencyProperty.Register("ObjectToProperties", typeof(ObjectTC), typeof(NewContactView));

        // Using a DependencyProperty as the backing store for EditOnlyProperties.  This enables animation, styling, binding, etc...
        private static DependencyProperty EditOnlyPropertiesProperty =
            DependencyProperty.Register("EditOnlyProperties", typeof(string), typeof(NewContactView));

        // Using a DependencyProperty as the backing store for EditOnlyTabProperties.  This enables animation, styling, binding, etc...
        private static DependencyProperty EditOnlyTabPropertiesProperty =
            DependencyProperty.Register("EditOnlyTabProperties", typeof(string[]), typeof(NewContactView));

        /// <summary>
        /// Working contact that rows are read from and written to. When the loaded object's exact
        /// type is ObjectTC, it is a fresh CustomContact built from it; otherwise it is the loaded
        /// object itself, so edits land on the caller's instance.
        /// </summary>
        private ObjectTC ObjectContact = new CustomContact("", "", "", "", "", "", "", "", null);
        /// <summary>
        /// Ordered property names to show; when empty, InitObject shows every readable property of
        /// the contact.
        /// </summary>
        private List<string> EditOnlyThisProperties = new List<string>();
        /// <summary>
        /// Model is assigned before InitializeComponent, so bindings in the XAML find the view
        /// model as DataContext when they are first created.
        /// </summary>
        public NewContactView(IUnityContainer container, 
                    ILogger log, INewContactViewModel viewModel, 
                    IEventAggregator aggregator, 
                    IViewManager viewManager
                 )
        {
            this.container = container;
            Model = viewModel;
            this.log = log.CreateChildLogger("ContainerView");
            this.log.Debug("ContainerView()");			
            this.aggregator = aggregator;
            this.viewManager = viewManager;
            
            _DefinitionValueList = new ObservableCollection<DefinitionValue>();
            
            InitializeComponent();

            // The resource comes from the XAML, so it can only be fetched after
            // InitializeComponent has loaded it.
            listingPropertiesOfObject = (CollectionViewSource)Resources["listingPropertiesOfObject"];
            SortDescription sd = new SortDescription("DisplayDefinition", ListSortDirection.Ascending);
            listingPropertiesOfObject.SortDescriptions.Add(sd);
        }
        
        /// <summary>
        /// Stored as the DataContext; the getter yields null if the DataContext has been replaced
        /// by something that is not an INewContactViewModel.
        /// </summary>
        public INewContactViewModel Model
        {
            get { return DataContext as INewContactViewModel; }
            set { DataContext = value; }
        }

        

        /// <summary>
        /// The dialog title, set from "TitleDialog" in the LoadContact action and only read back by
        /// SaveButton_Click.
        /// </summary>
        public object ModifyTypeProperties
        {
            get { return (string)GetValue(ModifyTypePropertiesProperty); }
            set
            {
                SetValue(ModifyTypePropertiesProperty, value);
                OnPropertyChanged("ModifyTypeProperties");
            }
        }

        /// <summary>
        /// Besides storing the value, the setter pushes it into ListObjectToProperties.DataContext,
        /// which is how the rows built by InitObject reach the list.
        /// </summary>
        public object DataContextProperties
        {
            get { return GetValue(DataContextPropertiesProperty); }
            set
            {
                SetValue(DataContextPropertiesProperty, value);
                ListObjectToProperties.DataContext = value;
                OnPropertyChanged("DataContextProperties");
            }
        }

        

        /// <summary>
        /// Every assignment through this setter rebuilds the rows with InitObject; SaveObject
        /// writes the dependency property directly to avoid that rebuild.
        /// </summary>
        public ObjectTC ObjectToProperties
        {
            get { return (ObjectTC)GetValue(ObjectToPropertiesProperty); }
            set
            {
                SetValue(ObjectToPropertiesProperty, value);
                InitObject();
                OnPropertyChanged("ObjectToProperties");
            }
        }

        /// <summary>
        /// Snapshot of the contact taken at the start of SaveObject. It is used to restore the
        /// contact when a save fails, it is passed to the command chain as "InitialObjectTC", and
        /// it is destroyed in Destroy.
        /// </summary>
        private ObjectTC InitialObjectTC { get; set; }

        // Fields that will be shown when modify a contact
        public string EditOnlyProperties
        {
            get { return (string)GetValue(EditOnlyPropertiesProperty); }
            set 
            { 
                SetValue(EditOnlyPropertiesProperty, value);
                EditOnlyThisProperties.Clear();
                if (!String.IsNullOrEmpty(EditOnlyProperties))
                {
                    String[] editOnly = EditOnlyProperties.Split(',');
                    foreach (String d in editOnly)
                    {
                        EditOnlyThisProperties.Add(d);
                    }
                }
                InitObject();
                OnPropertyChanged("EditOnlyProperties"); 
            }
        }

        // Fields that will be shown when modify a contact
        public String[] EditOnlyTabProperties
        {
            get { return (string[])GetValue(EditOnlyTabPropertiesProperty); }
            set
            {
                SetValue(EditOnlyTabPropertiesProperty, value);
                EditOnlyThisProperties.Clear();
                foreach (String d in EditOnlyTabProperties)
                {
                    EditOnlyThisProperties.Add(d);
                }
                InitObject();
                OnPropertyChanged("EditOnlyTabProperties");
            }
        }

        /// <summary>
        /// Rebuilds the rows for ObjectToProperties. First it picks the working contact, then adds
        /// one row per configured field or per property when none is configured. It falls back to
        /// all properties when no configured name matched. Nothing happens while no object is
        /// loaded.
        /// </summary>
        public void InitObject()
        {
            if (ObjectToProperties == null)
                return;

            _DefinitionValueList.Clear();
            Type objectType = ObjectToProperties.GetType();
            MailAddress email = null;
            string firstName = null, lastName = null;
            // The check compares the exact runtime type name, so subclasses of ObjectTC skip this
            // branch and are edited in place.
            if (objectType.Name == "ObjectTC")
            {
                ObjectContact = new CustomContact("", "", "", "", "", "", "", "", null);
                ObjectContact.DefaultMedia = ObjectToProperties.DefaultMedia;
                ObjectContact.DisplayName = ObjectToProperties.DisplayName;
                ObjectContact.Favorite = ObjectToProperties.Favorite;
                ObjectContact.Category = ObjectToProperties.Category;
                double numTest = 0;
                // A bare ObjectTC only carries a display name, so it is turned into a phone or
                // email media. Anything double.TryParse accepts in the current culture, such as
                // "5551234", counts as a phone number; otherwise a value containing '@' is treated
                // as an email.
                if (!String.IsNullOrEmpty(ObjectToProperties.DisplayName))
                {
                    if (double.TryParse(ObjectToProperties.DisplayName, out numTest))
                    {
                        // is a phone number
                        ((CustomContact)ObjectContact).PhoneNumber = ObjectToProperties.DisplayName;
                        ((CustomContact)ObjectContact).AddMedia(eMedia.Voice, "PhoneNumber", ObjectToProperties.DisplayName);
                    }
                    else
                    {
                        if (ObjectToProperties.DisplayName.Contains('@'))
                        {
                            // When the text cannot be turned into a MailAddress, the raw display
                            // name is used as the media and no names are derived.
                            email = MediaInfo.GetMailAddressObject(ObjectToProperties.DisplayName);
                            string emailAddress = ObjectToProperties.DisplayName;
                            if (email != null)
                            {
                                // For a display part such as "Alpha Beta Gamma" this gives first
                                // name "Alpha Beta" and last name "Gamma", which later fill empty
                                // FirstName and LastName rows.
                                getFirstAndLastNamesFromEmailAddressPersonalPart(email, out firstName, out lastName);
                                emailAddress = email.Address;
                            }
                            ((CustomContact)ObjectContact).EmailAddress = ObjectToProperties.DisplayName;
                            ((CustomContact)ObjectContact).AddMedia(eMedia.Email, "EmailAddress", emailAddress);
                        }
                    }
                }
            //else one-on-one search return ObjectTC without media (without data)
            }
            else
            {
                // Any other type is edited directly, so the rows read from and write to the loaded
                // object.
                ObjectContact = ObjectToProperties;
            }
            // With no configured fields, every readable property of a supported type gets a row,
            // in reflection order, and the sorted view then orders them.
            if (EditOnlyThisProperties.Count == 0)
            {
                // I found full name, I want show different fields and not all fields of object
                foreach (PropertyInfo p in ObjectContact.GetType().GetProperties())
                {
                    AddToDefinitionValueList(p);
                }
            }
            else
            {
                // Not empty list of properties that user want to set.
                // When listingPropertiesOfObject sets SortProperty be careful it doesn't
                // sort the properties that user choose in configuration and others, sort
                // all). 
                listingPropertiesOfObject.SortDescriptions.Clear();
                // Phone and email rows wrap the contact's media list of that kind rather than a
                // single string value.
                ObservableCollection<MediaInfo> list;
                foreach (string propertyName in EditOnlyThisProperties)
                {
                    PropertyInfo pi = ObjectContact.GetType().GetProperty(propertyName);
                    if (pi != null)
                    {
                        list = null;
                        if (propertyName == "PhoneNumber" || propertyName == "EmailAddress")
                        {
                            if(propertyName == "PhoneNumber")
                            {
                                list = ObjectContact.GetOnlyListMedia(eMedia.Voice);
                            }
                            else if(propertyName == "EmailAddress")
                            {
                                list = ObjectContact.GetOnlyListMedia(eMedia.Email);
                            }
                                
                                
                            // An empty media list gets one placeholder entry with no media, so the
                            // user has a field to type into. SaveObject ignores the placeholder if
                            // it is left empty.
                            if (list != null && list.Count == 0)
                            {
                                // Contact without medias, but to add Contact the media should not be null or empty.
                                if (propertyName == "PhoneNumber" )
                                {
                                    list.Add(new MediaInfo(propertyName, null, eMedia.Voice));// empty
                                }
                                else if (propertyName == "EmailAddress")
                                {
                                    list.Add(new MediaInfo(propertyName, null, eMedia.Email));// empty
                                }
                               
                            }
                            _DefinitionValueList.Add(new PropertyListObject(propertyName.ToString(), list, IsReadOnly(pi)));
                        }
                        else if (propertyName == "FirstName" && !string.IsNullOrEmpty(firstName))
                        {
                            AddToDefinitionValueList(pi, firstName);
                        }
                        else if (propertyName == "LastName" && !string.IsNullOrEmpty(lastName))
                        {
                            AddToDefinitionValueList(pi, lastName);
                        }
                        else
                        {
                            AddToDefinitionValueList(pi);
                        }
                    }
                }
            }

            // The below code implements a rudimentary way of showing all fields if there's no fields configured to be shown.
            if (_DefinitionValueList.Count == 0)
            {
                // Reached when every configured name failed to match a property, or no property
                // had a supported type; the user then sees all fields instead of an empty form.
                log.WarnFormat("The configured field names are not valid - could not display any fields from configuration. Please check the configuration for teamcommunicator.*-favorite-fields.");
                foreach (PropertyInfo prop in ObjectContact.GetType().GetProperties())
                {
                    AddToDefinitionValueList(prop);
                }
            }

            // Assigned through the property so ListObjectToProperties receives the list and
            // PropertyChanged fires, even though it is the same collection instance each time.
            DataContextProperties = _DefinitionValueList; 
        }


        
        /// <summary>
        /// Splits the display part of a mail address at its last space. "Alpha Beta Gamma" yields
        /// "Alpha Beta" and "Gamma". "Gamma" has no space, so the whole string becomes the last
        /// name. For "Gamma " the space is the last character, so the whole string including the
        /// space becomes the last name. For " Gamma" the space is at index 0, which is not greater
        /// than 0, so the last name is "Gamma" and the first name stays null. Both outputs are null
        /// when there is no display part.
        /// </summary>
        private void getFirstAndLastNamesFromEmailAddressPersonalPart(MailAddress mailAddressObj, out string firstName, out string lastName)
        {
            firstName = null;
            lastName = null;
            if(mailAddressObj == null || string.IsNullOrEmpty(mailAddressObj.DisplayName))
            {
                return;
            }

            int lastSpacePosition = mailAddressObj.DisplayName.LastIndexOf(' ');
            int lastNameStartPos = lastSpacePosition + 1;

            if (lastSpacePosition > 0)
            {
                if (lastSpacePosition < mailAddressObj.DisplayName.Length - 1)
                {
                    firstName = mailAddressObj.DisplayName.Substring(0, lastSpacePosition);
                }
                else
                {
                    // The last space being at the end of the string is considered a no space at all and the whole string is considered a lastname.
                    lastNameStartPos = 0;
                }
            }

            // Either the whole string is a lastname or there's a firstname followed by a space and the lastname.
            lastName = mailAddressObj.DisplayName.Substring(lastNameStartPos);
        }

        /// <summary>
        /// The first ReadOnlyAttribute found decides, including inherited ones; a property without
        /// one is editable.
        /// </summary>
        private bool IsReadOnly(PropertyInfo pi)
        {
            foreach (Attribute a in pi.GetCustomAttributes(true))
            {
                ReadOnlyAttribute roa = a as ReadOnlyAttribute;
                if (roa != null)
                {
                    // This attribute is in the functional specification
                    return roa.IsReadOnly;
                }
            }
            return false;
        }
        /// <summary>
        /// Publishes an alert under the ContactTCView section with the given text as its only
        /// parameter.
        /// </summary>
        private void TestErrorMessage(string msgText)
        {
            AlertEvent eventTest = aggregator.GetEvent<AlertEvent>();
            AlertError error
               = new AlertError(TeamCommunicatorAlertSection.ContactTCView);
            error.Id = "TeamCommunicator.ContactTCView.FailContactRequest";
            error.Target = "Text";
            error.Parameters = new object[] { msgText };
            eventTest.Publish(error);
        }

        private void AddToDefinitionValueList(PropertyInfo pi)
        {
            AddToDefinitionValueList(pi, null);
        }
        /// <summary>
        /// Adds one row for the property, chosen by the name of its type: String, Boolean or
        /// SelectorListString. Properties of any other type, or without a getter, get no row. The
        /// value is read from ObjectContact. For strings, newValue is used only when the current
        /// value is null or empty. For example, an empty FirstName with newValue "Alpha Beta" shows
        /// "Alpha Beta", while a stored "Delta" wins over it.
        /// </summary>
        private void AddToDefinitionValueList(PropertyInfo pi, string newValue)
        {
            if (pi != null && pi.CanRead)
            {
                object val = pi.GetValue(ObjectContact, null);
                bool isReadOnly = IsReadOnly(pi);
                switch (pi.PropertyType.Name)
                {
                    case "String":
                        if (val != null)
                        {
                            string v = val.ToString();
                            if (!String.IsNullOrEmpty(newValue) && String.IsNullOrEmpty(v))
                            {
                                // To field FirstName and LastName I split val and insert in specific field
                                _DefinitionValueList.Add(new PropertyString(pi.Name.ToString(), newValue, isReadOnly));
                                return;
                            }
                         
                            _DefinitionValueList.Add(new PropertyString(pi.Name.ToString(), val.ToString(), isReadOnly));
                        }
                        else
                        {
                            if (newValue == null)
                            {
                                _DefinitionValueList.Add(new PropertyString(pi.Name.ToString(), "", isReadOnly));
                            }
                            else
                            {
                                // To field FirstName and LastName I split val and insert in specific field
                                _DefinitionValueList.Add(new PropertyString(pi.Name.ToString(), newValue, isReadOnly));
                            }
                        }
                        break;
                    // A null or non-bool value is shown as unchecked.
                    case "Boolean":
                        bool isFav = false;
                        if (val is bool)
                        { isFav = (bool)val; }
                        _DefinitionValueList.Add(new PropertyBool(pi.Name.ToString(), isFav, isReadOnly));
                        break;
                    // A null selector still gets a row, so the field is always present in the
                    // form.
                    case "SelectorListString":
                        if (val != null)
                        {
                            _DefinitionValueList.Add(new PropertyComboBoxListString(pi.Name.ToString(),
                                                                                    val as SelectorListString, isReadOnly));
                        }
                        else
                        {
                            _DefinitionValueList.Add(new PropertyComboBoxListString(pi.Name.ToString(),
                                                                                    null, isReadOnly));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Copies the rows back onto ObjectContact and returns whether the save may continue.
        /// Read-only properties and properties without a row are left alone. Phone and email rows
        /// are filtered into a new media list, and PhoneNumber and EmailAddress are then derived
        /// from those medias. For a CustomContact the result is true only if at least one valid,
        /// non-empty media was kept; any other contact type returns true. resultSave carries the
        /// text of an invalid-media error and is empty otherwise.
        /// </summary>
        private bool SaveObject(out string resultSave)
        {
            bool everythingOk = false;
            PropertyInfo medias = null;
            resultSave = "";
            LanguageDictionary dico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            ObservableCollection<MediaInfo> newObservabbleMedias = new ObservableCollection<MediaInfo>();
            // The snapshot is only taken for CustomContact; the failure paths restore from it with
            // the same Clone call, roles swapped.
            if (ObjectContact is CustomContact)
            {
                InitialObjectTC = new CustomContact("", "", "", "", "", "", "", "", null);
                ObjectContact.Clone(InitialObjectTC);
            }
            CustomContact customContact = ObjectContact as CustomContact;
            foreach (PropertyInfo property in ObjectContact.GetType().GetProperties())
            {
                bool isReadOnly = IsReadOnly(property);
                if (property.CanRead)
                {
                    // Medias is admitted even without a setter because it is changed through Clear
                    // and Add, not assigned.
                    if (property.CanWrite || (property.Name.ToString() == "Medias"))
                    {
                        if (!isReadOnly)
                        {
                            // Medias cannot be read only. It makes no sense to show a contact that does not allow to have medias.
                            if (property.Name.ToString() == "Medias")
                            {
                                medias = property;
                            }
                            else
                            {
                                // The edited value comes from the row whose name matches the
                                // property; no row means null, so fields that were not shown keep
                                // their current value.
                                object propertyValue = GetPropertyValueOf(property.Name.ToString());
                                if (propertyValue != null)
                                {
                                    var mediaCollection = propertyValue as ObservableCollection<MediaInfo>;
                                    if (property.Name.ToString() == "PhoneNumber" || property.Name.ToString() == "EmailAddress")
                                    {
                                        // Is object with multiple medias. I will add only valid medias. Don't included empty value.
                                        if (mediaCollection != null)
                                        {
                                            foreach (MediaInfo m in mediaCollection)
                                            {
                                                // An entry that fails validation while empty, such
                                                // as the placeholder from InitObject, is silently
                                                // dropped. A non-empty invalid entry stops the whole
                                                // save, restores the snapshot and reports that
                                                // media.
                                                if ((property.Name.ToString() == "PhoneNumber" && MediaInfo.IsStringValidPhoneNumberTeamCommunicator(m.Media))
                                                    || (property.Name.ToString() == "EmailAddress" && MediaInfo.IsStringValidEmailAddress(m.Media)))
                                                {
                                                    newObservabbleMedias.Add(m);
                                                    // everythingOk only flips once, when the first valid
                                                    // non-empty media is seen.
                                                    if (!everythingOk)
                                                        everythingOk = !String.IsNullOrEmpty(m.Media);
                                                }
                                                else
                                                {
                                                    if (!String.IsNullOrEmpty(m.Media))
                                                    {
                                                        log.WarnFormat("Invalid media: {0}.", m.Media);
                                                        resultSave = dico.Translate("TeamCommunicator.ContactTCView.ErrorInvalidMedia",
                                                                                   "Text", "The specified media is invalid", typeof(string)) + ": " + m.Media;
                                                        InitialObjectTC.Clone(ObjectContact);
                                                        return false;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    
                                    // PhoneNumber and EmailAddress are not assigned from their
                                    // rows; they are recomputed from the rebuilt media list below.
                                    if (property.Name.ToString() != "PhoneNumber" && property.Name.ToString() != "EmailAddress")
                                    {
                                        property.SetValue(ObjectContact, propertyValue, null);
                                    }
                                }
                            }
                        }
                    }
                }

            }
            // If I changed only contact name/lastname/firstname and other fields that is not the media fields
            // I should not change the media fields.
            if (medias != null)
            {
                // The media list is replaced only when the Medias property passed the checks
                // above; if it is marked read-only, the contact keeps its existing medias.
                ObjectContact.Medias.Clear();
                foreach (var v in newObservabbleMedias)
                {
                    ObjectContact.Medias.Add(v);
                }
                ObjectContact.WhatIsDefaultMedia(null);
            }
            Type contactType = ObjectContact.GetType();
            // Exact type name check, matching the type InitObject creates for bare ObjectTC input.
            if (contactType.Name == "CustomContact")
            {
                // The first media named "PhoneNumber" and the first named "EmailAddress" with a
                // non-null value become the contact's PhoneNumber and EmailAddress.
                bool phoneNumberFound = false, emailAddressFound = false;
                foreach (MediaInfo m in ((CustomContact)ObjectContact).Medias)
                {
                    if (!phoneNumberFound)
                    {
                        if (m.MediaName != null && m.MediaName.Equals("PhoneNumber") && m.Media != null)
                        {
                            ((CustomContact)ObjectContact).PhoneNumber = m.Media;
                            phoneNumberFound = true;
                        }
                    }
                    if (!emailAddressFound)
                    {
                        if (m.MediaName != null && m.MediaName.Equals("EmailAddress") && m.Media != null)
                        {
                            ((CustomContact)ObjectContact).EmailAddress = m.Media;
                            emailAddressFound = true;
                        }
                    }
                }
            }

            // IMPORTANT This line is to change email address to contact if we save.
            SetValue(ObjectToPropertiesProperty, ObjectContact);
            // Be careful the below description, I having fail with CustomerContact.MediaToEmailAddress(MediaInfo media)
            // because can create an infinite loop between the properties CustomerContact.EmailAddress and CustomerContact.MediaToEmailAddress
            if (ObjectContact is CustomContact)
            {
                customContact = ObjectContact as CustomContact;
                customContact.SetId();
                log.DebugFormat("SaveObject: Setting new ID: {0}.", customContact.Id);
                log.DebugFormat("SaveObject: FirstName: {0}, LastName: {1}, PhoneNumber: {2}, EmailAddress: {3}.", customContact.FirstName, customContact.LastName, customContact.PhoneNumber, customContact.EmailAddress);
            }
            OnPropertyChanged("ObjectToProperties");
            if (customContact != null)
            {
                // A CustomContact left without any valid media is rolled back to the snapshot, and
                // the caller reports the failure.
                if (!everythingOk)
                {
                    InitialObjectTC.Clone(ObjectContact);
                }
                return everythingOk;
            }
            return true;
        }

        /// <summary>
        /// Returns the value of the first row with that name, or null when no row has it.
        /// </summary>
        private object GetPropertyValueOf(string name)
        {
            foreach (DefinitionValue item in _DefinitionValueList)
            {
                if (item.NameDefinition == name)
                {
                    return item.ObjectValue;
                }
            }

            return null;
        }

		#region IView members
		/// <summary>
		/// Context is matched against incoming generic events and stamped on outgoing ones.
		/// </summary>
		public IRegionManager RegionManager { get; set; }
		public object Context { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Must run before the view can react to events. It registers the view for theming, hands
		/// Context to the view model and subscribes to generic view events. It also creates the
		/// error view in "FavoriteViewErrorRegion" and links its model to the NewContactView alert
		/// section.
		/// </summary>
		public void Create()
		{            
            container.Resolve<IThemeManager>().Register(this);
            INewContactViewModel viewModel = Model as INewContactViewModel;
            viewModel.Context = Context;
            // With the last argument true the aggregator keeps a strong reference to the handler,
            // so the view stays subscribed until Destroy unsubscribes it.
            subscriptionTokenActionEventHandler = aggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.PublisherThread, true);
            viewManager.InstantiateViewsInRegion(this, "FavoriteViewErrorRegion");
            ILastAlertErrorView view = viewManager.GetViewInRegion(this, "FavoriteViewErrorRegion", "FavoriteViewErrorView") as ILastAlertErrorView;
            if (view != null)
            {
                Model.LastAlertErrorViewModel = view.Model;
                // The section matches the one SaveButton_Click uses when publishing its alerts.
                Model.LastAlertErrorViewModel.AlertSection = TeamCommunicatorAlertSection.NewContactView;
            }
		}

        /// <summary>
        /// Reverses Create: theming, the event subscription and the error region views. It also
        /// destroys the save snapshot if one was taken.
        /// </summary>
        public void Destroy()
		{            
            container.Resolve<IThemeManager>().Unregister(this);
            aggregator.GetEvent<GenericViewEvent>().Unsubscribe(subscriptionTokenActionEventHandler);
            viewManager.RemoveAllViewsInRegion(this, "FavoriteViewErrorRegion");
            if (InitialObjectTC != null)
            {
                InitialObjectTC.Destroy();
            }
		}
        
        /// <summary>
        /// Handles only events that carry this view's Context object (compared with ==) and the
        /// target "FavoriteView". Of their actions, only "LoadContact" is acted on.
        /// </summary>
        public void ActionEventHandler(object EventObject)
        {
			GenericEvent genericEvent = EventObject as GenericEvent;
            string contextId = GestDictionnary.GetContextId (Context);
			if ((genericEvent != null) && (genericEvent.Context == Context) && (genericEvent.Target == "FavoriteView"))
			{
                foreach (object action in genericEvent.Action)
                {
                    GenericAction a = action as GenericAction;
                    if (a != null)
                    {
                        string actionCommand = a.Action as string;
                        object[] parameters = a.Parameters;
                        if (actionCommand != null)
                        {
                            switch (actionCommand)
                            {
                                case "LoadContact":
                                    {
                                        // Expected shape: parameters[0] is a dictionary with
                                        // optional "TitleDialog", "ObjectTC" and "EditableField"
                                        // entries, and parameters[1] is the target for replies.
                                        // The title and field list are applied before the contact,
                                        // so the final InitObject run uses the new field list.
                                        if (parameters != null && parameters.Length >= 2)
                                        {
                                            string titleDialog = (parameters[0] as IDictionary<string, Object>).TryGetValue("TitleDialog") as string;
                                            ObjectTC ot = (parameters[0] as IDictionary<string, Object>).TryGetValue("ObjectTC") as ObjectTC;
                                            
                                            var ed = (parameters[0] as IDictionary<string, Object>).TryGetValue("EditableField");
                                            if (titleDialog != null)
                                            {
                                                ModifyTypeProperties = titleDialog;
                                            }
                                            if (ed != null)
                                            {
                                                EditOnlyTabProperties = ed as String[];
                                            }

                                            //Generate InitObject System.NullReferenceException: Object reference not set to an instance of an object., por que llama a ObjectToProperties.GetType y enviabamos null;
                                            if (ot != null)
                                            {
                                                ObjectToProperties = ot;
                                            }
                                            // Replaced even when the second parameter is not a
                                            // string, in which case it becomes null.
                                            TargetValidateMsg = parameters[1] as string;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }                
			}
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            ProcessClose();
        }

        /// <summary>
        /// Closes the nearest ContainerView ancestor; if the view is not hosted in one, nothing
        /// happens.
        /// </summary>
        private void ProcessClose()
        {
            ContainerView dd = FindParent<ContainerView>(this);
            if (dd != null)
            {
                dd.Close();
            }
        }

        /// <summary>
        /// Publishes a "BeforeCloseFavorite" action with the given dictionary to TargetValidateMsg,
        /// sourced from "FavoriteView".
        /// </summary>
        private void ResponseDialog(string action,Dictionary<string, object> dictionaryMsg)
        {
                       
            var response1 = new GenericEvent()
            {
                SourceId = "FavoriteView",
                Target = this.TargetValidateMsg,
                Context = Context.ToString(),
                TargetId = null,
                Action = new GenericAction[] 
                {
                    new GenericAction()
                    {
                        Action = "BeforeCloseFavorite",
                        Parameters = new object[] {dictionaryMsg}
                    }
                }
            };
            // Publish the event...
            aggregator.GetEvent<GenericViewEvent>().Publish(response1);
        }

        public void Show()
        {
            Visibility = Visibility.Visible;
        }

        public void Hide()
        {
            // Collapsed also removes the view from layout, unlike Hidden.
            Visibility = Visibility.Collapsed;
        }

        

        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local so a concurrent unsubscribe cannot null it between
            // the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

		#endregion


        /// <summary>
        /// Saves the edits, then runs the modify or add command chain according to the dialog
        /// title. It publishes an alert for any failure and closes the container only if every step
        /// succeeded.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            LanguageDictionary dico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            bool resultSave2 = true;
            string resultSave = "";
            // Default alert text; replaced by the invalid-media message when SaveObject provides
            // one.
            string msgErrorMedia = dico.Translate("TeamCommunicator.ContactTCView.ErrorNoMediaFound",
                   "Text", "No media found", typeof(string)) as string;

            if (!SaveObject(out resultSave))
            {
                log.Warn("Cannot save a favorite without any media");
                if (!String.IsNullOrEmpty(resultSave))
                {
                    msgErrorMedia = resultSave;
                }
                AlertEvent eventTest = aggregator.GetEvent<AlertEvent>();
                AlertError error
                   = new AlertError(TeamCommunicatorAlertSection.NewContactView);
                error.Id = "TeamCommunicator.ContactTCView.ErrorFavoriteWithoutMedia";
                error.Target = "Text";
                error.Parameters = new object[] { msgErrorMedia };
                eventTest.Publish(error);
                resultSave2 = false;
            }
            else
            {

                // Data handed to the command chain. A chain reports failure by adding a "result"
                // entry with a string reason.
                Dictionary<string, object> dictionaryMsg = new Dictionary<string, object>();
                dictionaryMsg.Add("ObjectTC", ObjectToProperties);
                dictionaryMsg.Add("InitialObjectTC", InitialObjectTC);
                dictionaryMsg.Add("DialogResult", System.Windows.Forms.DialogResult.OK);

                ICommandManager commandManager = container.Resolve<ICommandManager>();
                IChainOfCommand chainOfCommand = null;
                // The mode is chosen by comparing the title with the translated title text. A
                // title matching neither runs no chain, and the dialog still closes.
                if (Object.Equals(ModifyTypeProperties, dico.Translate("TeamCommunicator.ContainerView.TitleModifyContact",
                   "Title", "Modify Favorite", typeof(string))))
                {
                    chainOfCommand = commandManager.GetChainOfCommandByName("TeamCommunicatorModifyFavorite");
                    if (chainOfCommand != null)
                    {
                        chainOfCommand.Execute(dictionaryMsg);
                    }
                    if (dictionaryMsg.ContainsKey("result"))
                    {
                        string resultModify = dictionaryMsg.TryGetValue("result") as string;
                        if (resultModify != null)
                        {
                            log.WarnFormat("Cannot edit favorite. {0}", resultModify);
                            AlertEvent eventTest = aggregator.GetEvent<AlertEvent>();
                            AlertError error
                               = new AlertError(TeamCommunicatorAlertSection.NewContactView);
                            error.Id = "TeamCommunicator.ContactTCView.ErrorCannotEditFavorite";
                            error.Target = "Text";
                            error.Parameters = new object[] { resultModify };
                            eventTest.Publish(error);
                            resultSave2 = false;
                        }

                        // PopUp ContainerView is modal and if I call to modal close, list of object (the favorites) not updated.
                        if (InitialObjectTC is CustomContact
                            && ObjectToProperties != null)
                        {
                            InitialObjectTC.Clone(ObjectToProperties);
                        }
                    }
                    
                }
                else if (Object.Equals(ModifyTypeProperties, dico.Translate("TeamCommunicator.ContainerView.TitleNewContact",
                  "Title", "New Favorite", typeof(string))))
                {
                    chainOfCommand = commandManager.GetChainOfCommandByName("TeamCommunicatorAddToFavorite");
                    if (chainOfCommand != null)
                    {
                        chainOfCommand.Execute(dictionaryMsg);
                    }
                    if (dictionaryMsg.ContainsKey("result"))
                    {
                        string resultAdd = dictionaryMsg.TryGetValue("result") as string;
                        if (resultAdd != null)
                        {
                            log.WarnFormat("Cannot add favorite. {0}", resultAdd);
                            AlertEvent eventTest = aggregator.GetEvent<AlertEvent>();
                            AlertError error
                               = new AlertError(TeamCommunicatorAlertSection.NewContactView);
                            error.Id = "TeamCommunicator.ContactTCView.ErrorCannotAddFavoriteReason";
                            error.Target = "Text";
                            error.Parameters = new object[] { resultAdd };
                            eventTest.Publish(error);
                            resultSave2 = false;
                        }
                    }
                }
            }
            // Failures leave the dialog open so the published alert stays visible next to the
            // form.
            ContainerView dd = FindParent<ContainerView>(this);
            if (dd != null)
            {
                if (resultSave2)
                {
                    dd.Close();
                }
            }
        }

        /// <summary>
        /// Walks up the visual tree, falling back to the logical Parent when there is no visual
        /// parent. It returns the first ancestor of type T, or null at the top.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentDepObj = VisualTreeHelper.GetParent(child);
            //Trying one diferent method, because the DataTemplateSelector  
            //not found the parent. See more details in DataTemplateSelector  
            //documentation.  
            if (parentDepObj == null)
            {
                parentDepObj = ((FrameworkElement)child).Parent;
            }
            if (parentDepObj == null) return null;

            T parent = parentDepObj as T;
            if (parent != null)
                return parent;
            else
                return FindParent<T>(parentDepObj);
        }

        /// <summary>
        /// Text typed into an editable combo box that is not among its items is appended to the
        /// items, when they are an ObservableCollection of strings, and selected. That way it
        /// survives leaving the field; for example, typing "VIP" adds "VIP" to the list.
        /// </summary>
        private void Value_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null && !String.IsNullOrEmpty(comboBox.Text) && !comboBox.Items.Contains(comboBox.Text))
            {
                ObservableCollection<String> items = comboBox.ItemsSource as ObservableCollection<String>;
                if (items != null)
                {
                    items.Add(comboBox.Text);
                }
                comboBox.SelectedValue = comboBox.Text;
            }
        }

        /// <summary>
        /// Same handling as on focus loss, triggered by the Return key so the typed value is kept
        /// before the form is submitted.
        /// </summary>
        private void Value_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (e.Key == Key.Return)
            {
	            if (comboBox != null && !String.IsNullOrEmpty(comboBox.Text) && !comboBox.Items.Contains(comboBox.Text))
	            {
	                ObservableCollection<String> items = comboBox.ItemsSource as ObservableCollection<String>;
	                if (items != null)
	                {
	                    items.Add(comboBox.Text);
	                }
	                comboBox.SelectedValue = comboBox.Text;
	            }
	        }
        }

        /// <summary>
        /// Moves focus to the first row when there are rows. The error view is re-created here
        /// because Unloaded removes it, so a view that is loaded again would otherwise lack it.
        /// </summary>
        private void MyNewContactViewTC_Loaded(object sender, RoutedEventArgs e)
        {
            if (ListObjectToProperties.Items.Count > 0)
            {
                ListObjectToProperties.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }
            
            ILastAlertErrorView iView = viewManager.GetViewInRegion(this, "FavoriteViewErrorRegion", "FavoriteViewErrorView") as ILastAlertErrorView;
            if (iView == null)
            {
                viewManager.InstantiateViewsInRegion(this, "FavoriteViewErrorRegion");
                iView = viewManager.GetViewInRegion(this, "FavoriteViewErrorRegion", "FavoriteViewErrorView") as ILastAlertErrorView;
            }
        }

        /// <summary>
        /// Pairs with the check in the Loaded handler, which rebuilds these views on the next load.
        /// </summary>
        private void MyNewContactViewTC_Unloaded(object sender, RoutedEventArgs e)
        {
            viewManager.RemoveAllViewsInRegion(this, "FavoriteViewErrorRegion");
        }

        /// <summary>
        /// Escape is marked handled so it does not route further and closes the dialog; every other
        /// key is left to normal handling.
        /// </summary>
        private void CustomWindow_KeyDown(object sender, KeyEventArgs e)
        {
            Key key = e.Key;
            if (key == Key.Escape)
            {
                e.Handled = true;
                ProcessClose();
            }
            else
            {
                e.Handled = false;
            }

        }

    } //End NewContactView
} //end namespace
