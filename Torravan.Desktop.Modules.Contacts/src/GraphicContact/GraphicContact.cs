/*
 * Models a contact and an interaction for display. MediaInfo is one channel of a contact: a name,
 * a value such as a number or address, its eMedia type and an optional attribute object; it also
 * carries static e-mail validation helpers. GraphicContact keeps an ordered list of MediaInfo and
 * picks a primary value per type from it. It also mirrors the id, names, primary phone and primary
 * e-mail into an IFormattedCfgContact resolved from Unity, whose FormattedString serves as the
 * display name. GraphicInteraction holds an id and the interaction it describes.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.DisplayFormat;

namespace Torravan.Desktop.Modules.Contacts.GraphicContact
{
    public class MediaInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts with empty strings and eMedia.None rather than nulls, so comparisons against
        /// Media on a fresh instance never meet null.
        /// </summary>
        public MediaInfo()
        {
            MediaName = "";
            Media = "";
            MediaType = eMedia.None;
        }

        /// <summary>
        /// Sets all four fields, and each raises its own PropertyChanged. attributeInfo is what
        /// GetMediaInfoPrimary later inspects for an IsPrimary flag.
        /// </summary>
        public void InitMediaInfo(string mediaName, string media, eMedia mediaType, Object attributeInfo = null)
        {
            MediaName = mediaName;
            Media = media;
            MediaType = mediaType;
            AttributeInfo = attributeInfo;
        }

        private string mediaName;
        /// <summary>
        /// ReadOnly only tells property grids and designers not to edit the value; code can still
        /// set it.
        /// </summary>
        [ReadOnly(true)]
        public string MediaName
        {
            get { return mediaName; }
            set { mediaName = value; OnPropertyChanged("MediaName"); }
        }

        private string media;
        [ReadOnly(true)]
        public string Media
        {
            get { return media; }
            set { media = value; OnPropertyChanged("Media"); }
        }
        
        private eMedia mediaType;
        [ReadOnly(true)]
        public eMedia MediaType
        {
            get { return mediaType; }
            set { mediaType = value; OnPropertyChanged("MediaType"); }
        }

        private object attributeInfo;
        [ReadOnly(true)]
        public object AttributeInfo
        {
            get { return attributeInfo; }
            set { attributeInfo = value; OnPropertyChanged("AttributeInfo"); }
        }



        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) 
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion


        /// <summary>
        /// Returns false for null or empty input, for anything EmailAddressAttribute rejects after
        /// surrounding spaces are trimmed, and for any exception. Display-name forms, such as a
        /// name followed by an address in angle brackets, are not unwrapped here.
        /// </summary>
        public static bool IsStringValidEmailAddress(string eMailAddressStr)
        {
            try
            {
                if (string.IsNullOrEmpty(eMailAddressStr) == false)
                {
                    System.ComponentModel.DataAnnotations.EmailAddressAttribute addrAttr = new System.ComponentModel.DataAnnotations.EmailAddressAttribute();

                    return addrAttr.IsValid(eMailAddressStr.Trim());
                    
                }
            }
            catch(Exception)
            {
                return false;
            }
            return false;
        }


        /// <summary>
        /// Parses the string with MailAddress, which accepts a display name around the address, and
        /// then validates only the bare Address with IsStringValidEmailAddress. A string that
        /// MailAddress cannot parse throws and is reported as false.
        /// </summary>
        public static bool IsStringValidEmailAddressCanIncludeDisplayName(string eMailAddressStr)
        {
            try
            {
                if (string.IsNullOrEmpty(eMailAddressStr) == false)
                {
                    System.Net.Mail.MailAddress addr = new System.Net.Mail.MailAddress(eMailAddressStr);

                    if (addr != null)
                    {
                        return IsStringValidEmailAddress(addr.Address);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }
        /// <summary>
        /// Returns the parsed MailAddress, or null whenever the constructor throws, including for
        /// null or empty input.
        /// </summary>
        public static System.Net.Mail.MailAddress GetMailAddressObject(string eMailAddressStr)
        {
            try
            {
                System.Net.Mail.MailAddress addr = new System.Net.Mail.MailAddress(eMailAddressStr);


                return addr;
            }
            catch (Exception)
            {
                return null;
            }

        }
    }

    /// <summary>
    /// The setters for Id, FirstName and LastName write through to cfgContact, and the Refresh
    /// methods push the primary phone and e-mail to it. cfgContact must therefore resolve in the
    /// constructor before any of these are used.
    /// </summary>
    public class GraphicContact : IGraphicContact, INotifyPropertyChanged
    {
        public GraphicContact(IUnityContainer container)
        {
            this.cfgContact = container.Resolve<IFormattedCfgContact>();
        }

        private IFormattedCfgContact cfgContact;



        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        
        #endregion


        /// <summary>
        /// Releases the resolved configuration contact; the fields and the media list are left as
        /// they are.
        /// </summary>
        public void Destroy()
        {
            if(cfgContact != null)
            {
                cfgContact.Release();
                
            }
            
        }




       
        /// <summary>
        /// True whenever DefaultMedia resolves to something, meaning either an explicitly chosen
        /// entry or any phone entry. No change notification is raised for this property.
        /// </summary>
        [ReadOnly(true)]
        public bool ShowPhoneButton
        {
            get { return !(this.DefaultMedia == null); }
        }

        private MediaInfo defaultMedia = null;
        [ReadOnly(true)]
        public MediaInfo DefaultMedia 
        {
            // An entry chosen explicitly through SetNewDefaultMedia wins. Otherwise the value is
            // recomputed on each read as the primary phone entry, so it follows changes in the
            // list.
            get 
            {
                if(defaultMedia == null)
                {
                    return GetMediaInfoPrimary(eMedia.PhoneCall);
                }
                else
                {
                    return defaultMedia; 
                }
            }
        }

        /// <summary>
        /// Moves a media value to the front of the list, which makes it the fallback primary when
        /// no entry of that type is flagged IsPrimary. It acts only when the type, with Sms counted
        /// as phone, has more than one entry; the search itself runs over the whole list by value
        /// and takes the first match. Example: phones A then B, neither flagged;
        /// ChangeDefaultMedia(PhoneCall, "B") reorders them to B, A, and PhoneNumber becomes B.
        /// Returns the moved entry, or null when nothing moved.
        /// </summary>
        public MediaInfo ChangeDefaultMedia(eMedia mediaType, string mediaValue)
        {
            ObservableCollection<MediaInfo> imedias = GetOnlyListMedia(mediaType);

            if(imedias.Count > 1)
            {            
                MediaInfo media = null;

                for (int i = 0; i < listMedias.Count; i++ )
                {
                    if (listMedias[i].Media.ToString() == mediaValue.ToString())
                    {
                        media = listMedias[i];
                        // RemoveAt followed by Insert(0) raises two collection changes, so bound
                        // lists see the entry leave and then reappear at the top.
                        listMedias.RemoveAt(i);
                        break;
                    }
                }
                if(media != null)
                {
                    listMedias.Insert(0, media);
                    if (mediaType == eMedia.PhoneCall || mediaType == eMedia.Sms)
                    {
                        RefreshPhoneNumber();
                    }
                    else if (mediaType == eMedia.Email)
                    {
                        RefreshEmailAddress();
                    }
                    return media; 
                }
            }

            return null;


        }



        /// <summary>
        /// Pins the first entry of that type whose value equals strValueNumber as DefaultMedia and
        /// returns it. With no match, the previous choice stays and null is returned. Neither the
        /// list order nor cfgContact is touched.
        /// </summary>
        public MediaInfo SetNewDefaultMedia(string strValueNumber, eMedia mediaType)
        {
            ObservableCollection<MediaInfo> imedias = GetOnlyListMedia(mediaType);

            foreach (MediaInfo info in imedias)
            {
                if (info.Media == strValueNumber)
                {
                    defaultMedia = info;
                    OnPropertyChanged("DefaultMedia");

                    return info;
                }
            }

            return null;
        }


        public IWContact.IIWContact WContact { get; set; }

        private bool enabled;
        [ReadOnly(true)]
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; OnPropertyChanged("Enabled"); }
        }



        private string id;
        [ReadOnly(true)]
        public string Id
        {
            get { return id; }
            set
            {
                id = value;
                // Written through to cfgContact so that its formatted output uses the same id.
                cfgContact.Id = value;
                OnPropertyChanged("Id");
            }
        }

        private string firstName;
        [ReadOnly(true)]
        public string FirstName
        {
            get { return firstName; }
            set
            {
                firstName = value;
                cfgContact.FirstName = value;
                OnPropertyChanged("FirstName");
                // DisplayName comes from cfgContact.FormattedString, which the name was just
                // written into, so it is announced as changed too.
                OnPropertyChanged("DisplayName");
            }
        }
        private string lastName;
        [ReadOnly(true)]
        public string LastName
        {
            get { return lastName; }
            set
            {
                lastName = value;
                cfgContact.LastName = value;
                OnPropertyChanged("LastName");
                OnPropertyChanged("DisplayName");
            }
        }

        public void SetCustomContactAttribute(string name, string value)
        {
            cfgContact.SetCustomContactAttribute(name, value);
        }



        [ReadOnly(true)]
        public string DisplayName
        {
            get {return cfgContact.FormattedString; }
        }

        [ReadOnly(true)]
        public string PhoneNumber 
        {
            get { return GetMediaPrimary(eMedia.PhoneCall); }
        }

        [ReadOnly(true)]
        public string EmailAddress 
        {
            get { return GetMediaPrimary(eMedia.Email); }
        }

        protected ObservableCollection<MediaInfo> listMedias = new ObservableCollection<MediaInfo>();
        public virtual ObservableCollection<MediaInfo> Medias 
        {
            get { return listMedias; }
        }

        /// <summary>
        /// Returns "" rather than null when the type has no entries; ClearMedia relies on this to
        /// blank cfgContact.
        /// </summary>
        public string GetMediaPrimary(eMedia mediaType)
        {
            MediaInfo info = GetMediaInfoPrimary(mediaType);

            if(info != null)
            {
                return info.Media;
            }

            return "";
        }
        /// <summary>
        /// Scans entries of the type in list order and returns the first whose AttributeInfo is an
        /// IContactAttributeInfo with IsPrimary true. Failing that, it returns the first entry of
        /// the type, and with none it returns null. For Sms it looks at phone entries, through
        /// GetOnlyListMedia.
        /// </summary>
        public MediaInfo GetMediaInfoPrimary(eMedia mediaType)
        {
            ObservableCollection<MediaInfo> imedias = GetOnlyListMedia(mediaType);

            foreach (MediaInfo info in imedias)
            {
                if (info.AttributeInfo != null)
                {
                    IWContact.IContactAttributeInfo attributeInfo = info.AttributeInfo as IWContact.IContactAttributeInfo;
                    if (attributeInfo != null)
                    {
                        if (attributeInfo.IsPrimary == true)
                        {
                            return info;
                        }
                    }
                }
            }
            if(imedias.Count > 0)
            {
                return imedias[0];
            }
            return null;
        }

        /// <summary>
        /// Empties the list without updating cfgContact and without raising PhoneNumber,
        /// EmailAddress or DefaultMedia changes; ClearMedia does both.
        /// </summary>
        public void ClearMediaOnly()
        {
            this.listMedias.Clear();            
        }

        public void ClearMedia()
        {            
            ClearMediaOnly();
            this.cfgContact.PhoneNumber = this.PhoneNumber;
            this.cfgContact.EmailAddress = this.EmailAddress;

            OnPropertyChanged("DefaultMedia");
            OnPropertyChanged("PhoneNumber");
            OnPropertyChanged("EmailAddress");
        }

        /// <summary>
        /// Re-derives the primary value for the entry's type and pushes it to cfgContact. Types
        /// other than PhoneCall and Email, Sms included, cause no update.
        /// </summary>
        private void RefreshMedia(MediaInfo mInfo)
        {
            if (mInfo == null)
            {
                return;
            }

            if (mInfo.MediaType == eMedia.PhoneCall)
            {
                cfgContact.PhoneNumber = this.PhoneNumber;
                OnPropertyChanged("PhoneNumber");
                OnPropertyChanged("DefaultMedia");
            }
            else if (mInfo.MediaType == eMedia.Email)
            {
                cfgContact.EmailAddress = this.EmailAddress;

                OnPropertyChanged("EmailAddress");
                OnPropertyChanged("DefaultMedia");
            }
        }

        public void RefreshPhoneNumber()
        {
            cfgContact.PhoneNumber = this.PhoneNumber;
            OnPropertyChanged("PhoneNumber");
            OnPropertyChanged("DefaultMedia");
        }
        public void RefreshEmailAddress()
        {
            cfgContact.EmailAddress = this.EmailAddress;
            OnPropertyChanged("EmailAddress");
            OnPropertyChanged("DefaultMedia");
        }
        


        /// <summary>
        /// Removes the first entry whose value equals mediaRemoved, then adds one entry per item of
        /// attributeInfo, each valued by its Value.ToString(). mediaAdded only gates the adding and
        /// is not stored itself. Example: mediaRemoved "1", mediaAdded "2" and one attribute with
        /// Value "2" replace entry "1" with a new entry "2".
        /// </summary>
        public void AddMedia(eMedia mediaType, string mediaName, string mediaRemoved, string mediaAdded, ObservableCollection<IWContact.IContactAttributeInfo> attributeInfo)
        {
            
            if(string.IsNullOrEmpty(mediaRemoved) == false )
            {
                foreach (MediaInfo info in listMedias)
                {
                    if (info.Media == mediaRemoved)
                    {
                        listMedias.Remove(info);
                        RefreshMedia(info);

                        // Leaving the loop right after Remove is required, because continuing to
                        // enumerate an ObservableCollection after changing it throws
                        // InvalidOperationException.
                        break;
                    }
                }
            }               

            if (string.IsNullOrEmpty(mediaAdded) == false)
            {
                foreach (IWContact.IContactAttributeInfo attrInfo in attributeInfo)
                {
                    MediaInfo mInfo = new MediaInfo();
                    mInfo.InitMediaInfo(mediaName, attrInfo.Value.ToString(), mediaType, attrInfo);
                    listMedias.Add(mInfo);
                    // Called for each added entry, so cfgContact and bindings see the current
                    // primary after every addition.
                    RefreshMedia(mInfo);
                }
            }
        }


        /// <summary>
        /// Builds a new filtered collection on each call, so changes to it do not touch listMedias.
        /// Sms is looked up as PhoneCall, and e-mail entries with an empty value are left out, so
        /// they never become primary.
        /// </summary>
        public ObservableCollection<MediaInfo> GetOnlyListMedia(eMedia mediaType)
        {
            eMedia findMediaType = mediaType == eMedia.Sms ? eMedia.PhoneCall : mediaType;
            ObservableCollection<MediaInfo> imedias = new ObservableCollection<MediaInfo>();
            foreach (MediaInfo info in this.listMedias)
            {
                if (info.MediaType == findMediaType)
                {
                    if (findMediaType == eMedia.Email && string.IsNullOrEmpty(info.Media) == true)
                    {
                        continue;
                    }

                    imedias.Add(info);
                }
            }
            return imedias;
        }
    }

    public class GraphicInteraction : IGraphicInteraction, INotifyPropertyChanged
    {

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion


        /// <summary>
        /// A plain auto-property: unlike Id, changing it raises no PropertyChanged.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Описывает Interaction
        /// </summary>
        public IWInteraction.IIWInteraction WInteraction { get; set; }


        private string id;
        [ReadOnly(true)]
        public string Id
        {
            get { return id; }
            set { id = value; OnPropertyChanged("Id"); }            
        }
    }
}
