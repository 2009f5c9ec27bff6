/*
 * Maps media names from configuration to the eMedia enum and back, and builds the list of media an
 * ObjectTC can be reached on for one filter string. The enum order matters:
 * ObjectTC.WhatIsDefaultMedia walks eMedia values in ascending order, so Voice is tried before
 * Email, Chat and the rest. ListMediaTargetFree calls StringMediaToEnumMedia first, then
 * IsMediaReachableByAgent and GetPrimaryMedia on the object. WPFPersonList is an observable
 * collection of ObjectTC items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// List of media enumeration
    /// </summary>
    public enum eMedia { None, Voice, Email, Chat, IM, Video, Sms, Workitem }

    public class UtilObjectTC
    {
        /// <summary>
        /// Convert a string Media in enum
        /// </summary>
        /// <param name="stringTabMedia"></param>
        /// <returns></returns>        
        static public eMedia StringMediaToEnumMedia(string stringTabMedia)
        {
            // A null string maps to None. Any other string is lowercased and matched. "Voice"
            // gives Voice, while an empty or unknown string such as "fax" gives Workitem.
            if (stringTabMedia != null)
            {
                switch (stringTabMedia.ToLower())
                {
                    case "voice":
                        {
                            return eMedia.Voice;
                        }
                    case "email":
                        {
                            return eMedia.Email;
                        }
                    case "chat":
                        {
                            return eMedia.Chat;
                        }
                    case "im":
                        {
                            return eMedia.IM;
                        }
                    case "video":
                        {
                            return eMedia.Video;
                        }
                    case "sms":
                        {
                            return eMedia.Sms;
                        }
                    // Every unmatched non-null value ends up here, including "none" and
                    // "workitem".
                    default:
                        {
                            return eMedia.Workitem;
                        }

                }
            }
            else
            {
                return eMedia.None;
            }

        }

        /// <summary>
        /// Conversion from string[] to List<eMedia>
        /// </summary>
        /// <param name="stringTabMedia"></param>
        /// <returns></returns>
        static public List<eMedia> StringMediaToEnumMedia(string[] stringTabMedia)
        {
            List<eMedia> listMedia = new List<eMedia>();
            // A null or empty array gives an empty list. Otherwise each element is converted in
            // order, so the output has the same length as the input and keeps duplicates.
            if (stringTabMedia != null && stringTabMedia.Length > 0)
            {
                for (int i = 0; i < stringTabMedia.Length; i++)
                {
                    listMedia.Add(StringMediaToEnumMedia(stringTabMedia[i]));
                }
            }
            return listMedia;
        }

        /// <summary>
        /// Convert an Enum of Media in a valid configuration string
        /// </summary>
        /// <param name="enumMedia"></param>
        /// <returns></returns>
        static public string EnumMediaToStringMedia(eMedia enumMedia)
        {
            // This is the inverse of the string mapping, and None returns null. The round trip is
            // not lossless: "fax" becomes Workitem, which becomes "workitem".
            switch (enumMedia)
            {
                case eMedia.Voice:
                    {
                        return "voice";
                    }
                case eMedia.Email:
                    {
                        return "email";
                    }
                case eMedia.Chat:
                    {
                        return "chat";
                    }
                case eMedia.IM:
                    {
                        return "im";
                    }
                case eMedia.Video:
                    {
                        return "video";
                    }
                case eMedia.Sms:
                    {
                        return "sms";
                    }
                case eMedia.Workitem:
                    {
                        return "workitem";
                    }
                default:
                    {
                        return null;
                    }

            }


        }

        static public ObservableCollection<MediaInfo> ListMediaSourceFree(Agent agent, eMedia filter)
        {
            ObservableCollection<MediaInfo> listMediasFree = new ObservableCollection<MediaInfo>();

            return listMediasFree;
        }

        /// <summary>
        /// Filter the list of media by mediaType
        /// </summary>
        /// <param name="objectTC"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        static public ObservableCollection<MediaInfo> ListMediaTargetFree(ObjectTC objectTC, string filter)
        {
           // The result stays empty unless the object has an Agent or implements IExternalTC. A
           // null objectTC fails both tests.
           ObservableCollection<MediaInfo> listMediaTargetFree = new ObservableCollection<MediaInfo>();
            // Is an agent ? Or IExternalTC
           if ((objectTC != null && objectTC.Agent != null) ||  (objectTC as IExternalTC) != null)
           {
               eMedia filterMediaType = StringMediaToEnumMedia(filter);
               // This is true for every type except Voice, Email, IM and Sms. That covers Chat,
               // Video, Workitem, and None when the filter is null. For example, "chat" gives Chat
               // and true.
               bool bOrginFilter = filterMediaType != eMedia.Voice && filterMediaType != eMedia.Email && filterMediaType != eMedia.IM && filterMediaType != eMedia.Sms;

               // For these types one entry is built from the display name and the raw filter
               // string, and no reachability check is made.
               if (bOrginFilter)
               {
                   //Create a media if this one is different of all type
                   listMediaTargetFree.Add(new MediaInfo(objectTC.DisplayName, filter, filterMediaType));
               }
               else if (objectTC.IsMediaReachableByAgent(filterMediaType))
               {
                   //Need to check in all type of media if any of the media in the list has the type
                   if (filterMediaType == eMedia.Email)
                   {
                       //For an email we have the list of email address, and if one of them is the primary media
                       // then we put in the first item in the list
                       if (objectTC is CustomContact
                           || objectTC is Contact
                           || objectTC.GetType().Name.ToString() == "ObjectTC")
                       {
                           // Only CustomContact, Contact and plain ObjectTC objects read their
                           // stored Medias. Any other type gets a single entry whose value is its
                           // display name.
                           foreach (MediaInfo m in objectTC.Medias)
                           {
                               if (m.Media != null && m.MediaType == filterMediaType)
                               {
                                   if (!string.IsNullOrEmpty(m.Media))
                                   {
                                       // A match on the primary email moves to the front only when
                                       // the list already has items. A primary found first is
                                       // simply appended, so it ends up first either way. For
                                       // example, with [a, b] and primary b, the result is [b, a].
                                       // The base GetPrimaryMedia returns null, so plain objects
                                       // keep their Medias order.
                                       if ((m.Media.ToString() == objectTC.GetPrimaryMedia(eMedia.Email)) && listMediaTargetFree.Count > 0)
                                       {
                                           listMediaTargetFree.Insert(0, m);
                                       }
                                       else
                                       {
                                           listMediaTargetFree.Add(m);
                                       }
                                   }
                               }
                           }
                       }
                       else
                       {
                           //The display name is used as the email address
                           listMediaTargetFree.Add(new MediaInfo("EmailAddress", objectTC.DisplayName, filterMediaType));
                       }

                   }
                   else
                   {
                       // Voice, IM and Sms use the same primary-first ordering. Here only null
                       // values are skipped, so an empty media string is still listed.
                       foreach (MediaInfo m in objectTC.Medias)
                       {
                           if (m.Media != null && m.MediaType == filterMediaType)
                           {
                               if (m.Media.ToString() == objectTC.GetPrimaryMedia(filterMediaType) && listMediaTargetFree.Count > 0)
                               {
                                   listMediaTargetFree.Insert(0, m);
                               }
                               else
                               {
                                   listMediaTargetFree.Add(m);
                               }
                           }
                       }
                   }

               }
           }
           // The result is a new collection, but it holds the same MediaInfo instances as
           // objectTC.Medias. Changing an entry also changes the object's media.
           return listMediaTargetFree;
        }

        

        
    }
    public class WPFPersonList : ObservableCollection<ObjectTC>
    {
        public WPFPersonList()
            : base()
        {

        }
        /// <summary>
        /// The collection starts with the given person as its only item.
        /// </summary>
        public WPFPersonList(ObjectTC person)
            : base()
        {
            Add(person);
        }

    }
}
