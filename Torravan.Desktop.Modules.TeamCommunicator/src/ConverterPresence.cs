/*
 * Provides the one-way WPF value converters for the team communicator list, each returning a
 * string the bindings consume. Several simple converters map an enum to an icon key, a localized
 * state text or a pack image path. Two multi-value converters build localized "matching records"
 * count labels. The largest, SwitchMultiIconByDefaultValid85, starts from an element in a list row
 * and walks up to its ListViewItem and owning ContactTCView. It tries the view's possible actions
 * in order and returns the image id of the first one that passes target, consultation and presence
 * filters. If none passes, it falls back to an add or remove favorite icon, and it writes the
 * matching tooltip and Tag onto the row's split button as a side effect.
 */
#pragma warning disable 1591
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Collections.Generic;
using Torravan.Enterprise.Services.Model;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.Core.SDK.Presence;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using Torravan.Desktop.Modules.TeamCommunicator.ContactsTC;
using Torravan.Desktop.Modules.TeamCommunicator.Magic;
using Torravan.Desktop.Modules.TeamCommunicator.Extension;
using System.Globalization;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.TeamCommunicator
{

    /// <summary>
    /// Convert Icon Source from Status type
    /// </summary>
    public class StateSourceIconAgentGroupConverter : IValueConverter
    {
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A missing binding value yields null, so the bound image gets no source at all rather
            // than the Unknown key.
            if (value == null) return null;
            // A boxed enum tests true against the nullable type, so only AgentGroupStatus values
            // get past here; any other type, such as a string or an int, yields null.
            if (!(value is AgentGroupStatus?)) return null;

            // The type test above guarantees a value, so GetValueOrDefault never falls back to the
            // enum's default here.
            AgentGroupStatus? state = value as AgentGroupStatus?;

            // Check the status of the group.
            switch (state.GetValueOrDefault())
            {
                // The converter returns a key string, not an image object; whatever the binding
                // target does with the string decides how it is shown.
                case AgentGroupStatus.Ready:
                    return "TeamCommunicator.Images.AgentState.Ready";
                case AgentGroupStatus.NotReady:
                    return "TeamCommunicator.Images.AgentState.NotReady";
                case AgentGroupStatus.AfterCall:
                    return "TeamCommunicator.Images.AgentState.AfterCallWork";
                case AgentGroupStatus.LoggedOut:
                    return "TeamCommunicator.Images.AgentState.LoggedOff";
                // The three call kinds (inbound, internal and outbound) are not told apart by icon
                // and all share the OnCall key.
                case AgentGroupStatus.InboundCall:
                case AgentGroupStatus.InternalCall:
                case AgentGroupStatus.OutboundCall:
                    return "TeamCommunicator.Images.AgentState.OnCall";
                // Any value without a named case, including an integer cast into the enum, gets
                // the Unknown key.
                default:
                    return "TeamCommunicator.Images.AgentState.Unknown";
            }
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Every converter in this file is one-way, and each ConvertBack returns null.
            return null;
        }
    }

    /// <summary>
    /// Convert State text from Status type
    /// </summary>
    public class StateTextAgentGroupConverter : IValueConverter
    {
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value returns null before the dictionary lookup, so no translation work is
            // done for empty bindings.
            if (value == null) return null;

            // The dictionary comes from the localization context's current culture; the culture
            // argument passed in by the binding is not used.
            LanguageDictionary current = LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture);
            // Without a dictionary for the current culture the text is left empty instead of
            // falling back to untranslated English.
            if (current == null) return null;

            // The type test comes after the dictionary lookup, so a value of the wrong type still
            // costs one dictionary fetch before returning null.
            if (!(value is AgentGroupStatus?)) return null;
            AgentGroupStatus? state = value as AgentGroupStatus?;

            // Check the status of the group.
            switch (state.GetValueOrDefault())
            {
                case AgentGroupStatus.Ready:
                    // Each Translate call passes a key, the "String" property and English text as
                    // the default value, and casts the result to string; a non-string result
                    // becomes null.
                    return current.Translate("State.Agent.Ready", "String", "Ready", typeof(string)) as string;
                case AgentGroupStatus.NotReady:
                    return current.Translate("State.Agent.NotReady", "String", "Not ready", typeof(string)) as string;
                case AgentGroupStatus.LoggedOut:
                    // The key says Logout while the enum says LoggedOut; the English text shown is
                    // "Logged off", which matches the icon converter's LoggedOff key.
                    return current.Translate("State.Agent.Logout", "String", "Logged off", typeof(string)) as string;
                case AgentGroupStatus.AfterCall:
                    return current.Translate("State.Agent.AfterCallWork", "String", "After Call Work", typeof(string)) as string;
                case AgentGroupStatus.InboundCall:
                    return current.Translate("State.Agent.InboundCall", "String", "Inbound call", typeof(string)) as string;
                case AgentGroupStatus.InternalCall:
                    return current.Translate("State.Agent.InternalCall", "String", "Internal call", typeof(string)) as string;
                case AgentGroupStatus.OutboundCall:
                    return current.Translate("State.Agent.OutboundCall", "String", "Outbound call", typeof(string)) as string;
                default:
                    // The fallback uses the bare "Unknown" key, not one under the State.Agent
                    // prefix.
                    return current.Translate("Unknown", "String", "Unknown", typeof(string)) as string;
            }
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Convert Icon Source from ObjectStatisticPresenceStatus type
    /// </summary>
    public class ObjStatPresenceSourceConverter : IValueConverter
    {
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unlike the other single-value converters, null here still shows an icon: the Unknown
            // key.
            if (value == null)
                return "TeamCommunicator.Images.ObjStat.Unknown";

            // This is an unboxing cast with no type test, so a non-null value of any other type
            // throws InvalidCastException instead of returning a key.
            var presence = (ObjectStatisticPresenceStatus)value;

            switch (presence)
            {
                case ObjectStatisticPresenceStatus.Empty:
                    return "TeamCommunicator.Images.ObjStat.Empty";
                case ObjectStatisticPresenceStatus.PartiallyFull:
                    return "TeamCommunicator.Images.ObjStat.PartiallyFull";
                case ObjectStatisticPresenceStatus.Full:
                    return "TeamCommunicator.Images.ObjStat.Full";
                // The Statistic presence has no icon; null leaves the image empty, presumably
                // because a value is displayed instead, which is a choice left to the binding.
                case ObjectStatisticPresenceStatus.Statistic:
                    return null;
            }

            // Enum values without a case fall out of the switch to the Unknown key.
            return "TeamCommunicator.Images.ObjStat.Unknown";
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Switch ICon By Default Valid
    /// </summary>
    public class SwitchIconByDefaultValid : IValueConverter
    {

        /// <summary>
        /// Displayed an image based
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null and non-eMedia values both return null, so the image stays empty.
            if (value == null)
                return null;
            if (!(value is eMedia))
                return null;

            var defaultMedia = (eMedia)value;
            switch (defaultMedia)
            {
                // The returned strings are pack-style component paths into this module's Resources
                // folder, not resource keys.
                case eMedia.Voice:
                    return "/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/voice.png";
                case eMedia.Email:
                    return "/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/Email.png";
                case eMedia.Chat:
                    return "/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/chat.png";
                // IM reuses the chat image, so Chat and IM cannot be told apart by icon.
                case eMedia.IM:
                    return "/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/chat.png";
                case eMedia.Video:
                    return "/Torravan.Desktop.Modules.TeamCommunicator;component/Resources/video.png";
                // Any other media, for example one added to eMedia later, gets no image.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Not used
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }


    /// <summary>
    /// Switch Multi Icon By Default Valid 8.5
    /// </summary>
    public class SwitchMultiIconByDefaultValid85 : IMultiValueConverter
    {
        [DllImport("User32.dll")]
        static extern bool MessageBeep(uint beepType);

        [DllImport("kernel32.dll")]
        public static extern bool Beep(int freq, int dur);

        /// <summary>
        /// Displayed an image based
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only values[0] is read; any further values in the MultiBinding only serve to re-run
            // this conversion when they change.
            if ((values == null) || (values.Length < 1))
            {
                return null;
            }

            // The first value must be a visual element inside the row template, since every later
            // lookup walks the visual tree from it.
            if (!(values[0] is FrameworkElement))
            {
                return null;
            }

            FrameworkElement element = values[0] as FrameworkElement;
            IAgentTC agentTC = null;

            if (element == null)
            {
                return null;
            }

            // The ListViewItem is the row container; its DataContext is the directory object the
            // icon is computed for.
            ListViewItem lvi = Utils.FindParent<ListViewItem>(element);
            if (lvi == null)
            {
                return null;
            }

            // If the tree walk finds no ContactTCView, the static currently active view is used
            // instead, so rows can still be resolved when they are hosted outside the view's tree.
            ContactTCView contactTCView = Utils.FindAncestor<ContactTCView>(lvi); //recherche a partir de l'item de la line courante.
            if (contactTCView == null)
            {
                //Si la recherche par graphe ne donne rien on prend la vue en cours.
                contactTCView = ContactTCView.ActivedContactTCView;
            }

            // Rows whose data is not an ObjectTC get no icon. agentTC stays null for objects that
            // are not agents, and that later turns off presence filtering for them.
            ObjectTC objecti = lvi.DataContext as ObjectTC;
            if (objecti != null)
            {
                agentTC = objecti as IAgentTC;
            }
            else
            {
                return null;
            }

            // The favorite state is read once here and only used if no action produces an icon.
            eFavoritePerson isFavorite = objecti.Favorite;

            // With the visual-impairment profile on, every tooltip set below is prefixed by the
            // object's display name, giving "<name> : <action text>"; otherwise the prefix is
            // empty.
            string tooltipDefaultName = WindowsOptions.Default.AccessibilityVisualImpairmentProfile ? GetObjectTCDisplayName(objecti) + " : " : "";

            // The split button is searched among the element's visual children by name. When it is
            // absent, icons are still returned but no tooltip or Tag is written anywhere.
            MagicAction splitbutUpdate = Utils.FindVisualChildByName<MagicAction>(element, "ImageSplitButton");

            // Without any view the whole action search is skipped and control goes straight to the
            // favorites fallback.
            if (contactTCView != null)
            {
                // Active consultations are used further down to hide medias that are already busy
                // with this object.
                ActiveConsultation.ActiveConsultations iccs = contactTCView.ActiveConsultation;

                //Liste des actions possible.
                List<RequestedAction> lActions = contactTCView.GetAllActionsMediaPossible(objecti);

                // Actions are tried in list order and the first one that passes all filters
                // returns, so the order produced by GetAllActionsMediaPossible decides which icon
                // a row shows.
                if (lActions != null && lActions.Count > 0)
                {
                    foreach (RequestedAction ra in lActions)
                    {
                        if (ra != null)
                        {
                            // Actions with no Type are skipped.
                            if (!String.IsNullOrEmpty(ra.Type))
                            {
                                // Only actions without SubActions are considered; an action with
                                // sub-actions produces nothing here and the loop moves on.
                                if (ra.SubActions == null)
                                {
                                    //We product a Media
                                    if (string.IsNullOrEmpty(ra.Group))
                                    {
                                        // Recherche les media disponibles.
                                        System.Collections.ObjectModel.ObservableCollection<MediaInfo> lMedia = UtilObjectTC.ListMediaTargetFree(objecti, ra.Type);

                                        // An action that is possible without media always takes
                                        // the else branch below, even when free medias exist. An
                                        // action that needs media but finds none is skipped.
                                        if (lMedia != null && lMedia.Count > 0 && !ra.IsPossibleWithoutMedia)
                                        {
                                            // Each free media is tried in turn and the first one
                                            // passing the filters returns, so at most one media
                                            // per action ever reaches the button.
                                            foreach (MediaInfo media in lMedia)
                                            {
                                                // The suffix stays empty unless it is needed to tell
                                                // several medias apart.
                                                string prefixMediaType = "";
                                                // The suffix is added only when more than one media
                                                // is free and the media is Voice or Email. For
                                                // example, two free voice medias give tooltips
                                                // ending in " (" + media.Media + ")", while a single
                                                // media has no suffix.
                                                if (lMedia.Count > 1)
                                                {
                                                    //Only Email and Voice can manage several media
                                                    //media version AKA multimedia
                                                    if ((media.MediaType == eMedia.Voice) ||
                                                        (media.MediaType == eMedia.Email))
                                                    {
                                                        prefixMediaType = " (" + media.Media.ToString() + ")";
                                                    }
                                                }

                                                //Can Display Action ?
                                                if (objecti is IExternalTC)
                                                {//Cas que ExternalTC
                                                    // External objects are matched against the External
                                                    // target name, and all others against their TypeTC
                                                    // name; a mismatch skips this media.
                                                    if (!contactTCView.IsPossibleTarget(ra.PossibleTarget, RoutingBasedTarget.External.ToString()))
                                                        continue;
                                                }
                                                else
                                                {
                                                    if (!contactTCView.IsPossibleTarget(ra.PossibleTarget, objecti.TypeTC.ToNameString()))
                                                        continue;
                                                }

                                                //Filtre les action (call) possible en fonction des appels actifs.
                                                if (iccs != null)
                                                {
                                                    // The busy-media check applies only while
                                                    // consultations are active and the view's action
                                                    // target is CONSULT; in every other case a media is
                                                    // not filtered for being in use.
                                                    if ((iccs.ListActiveConsultations != null) &&
                                                        (iccs.ListActiveConsultations.Count > 0))
                                                    {
                                                        if (ActionTarget.CONSULT.Equals(contactTCView.TCActionTarget))
                                                        {
                                                            // A media already busy with this object is skipped,
                                                            // so a consultation is never offered on the same
                                                            // media that is currently engaged.
                                                            var busyMedias = iccs.WhatMediaIsBusy(objecti);
                                                            if (busyMedias != null)
                                                            {
                                                                //Que le media n'est pas le meme
                                                                if (busyMedias.Contains(media.MediaType))
                                                                    continue;
                                                            }
                                                        }
                                                    }
                                                }

                                                //Filtre les actions (call) possible en fonction de la disponibilité du media pour l'agent
                                                if (PresenceOptions.Default != null)
                                                {
                                                    // The SelectSearchedAgent action bypasses presence
                                                    // filtering entirely.
                                                    if (ra.RoutingBaseAction != "SelectSearchedAgent")
                                                    {
                                                        // Presence filtering applies only to agents; other
                                                        // objects keep the media.
                                                        if (agentTC != null)
                                                        {
                                                            if (PresenceOptions.Default.EvaluatePresence)
                                                            {
                                                                // When presence is evaluated and the agent has this
                                                                // media unavailable, a Busy state for the action type
                                                                // is skipped unless "busy" is listed as reachable,
                                                                // and any other state is skipped unless "loggedoff"
                                                                // is listed.
                                                                if (!agentTC.HasMediaAvailable(media))
                                                                {
                                                                    // The state is looked up by the action's Type
                                                                    // string, not by the media object that was tested
                                                                    // for availability.
                                                                    IWMediaStatus? mediaStatus = agentTC.GetAgentStateByMedia(ra.Type);

                                                                    // Bypass busy and not_reachable 
                                                                    if (!TeamCommunicatorOptions.Default.ReachableStatusList.Contains("busy"))
                                                                    {
                                                                        // A null state never matches Busy here, so it can
                                                                        // only be dropped by the check below.
                                                                        if (mediaStatus != null)
                                                                        {
                                                                            if ((IWMediaStatus)mediaStatus == IWMediaStatus.Busy)
                                                                                continue;
                                                                        }
                                                                    }

                                                                    // Worked case: with "busy" listed but not
                                                                    // "loggedoff", a Busy state skips neither check and
                                                                    // is kept, while a null or any other state is
                                                                    // skipped here. With both listed, every unavailable
                                                                    // media is kept.
                                                                    if (mediaStatus != IWMediaStatus.Busy && !TeamCommunicatorOptions.Default.ReachableStatusList.Contains("loggedoff"))
                                                                    {
                                                                        continue;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // The tooltip and Tag are only written when the
                                                // split button was found; the icon is returned
                                                // either way.
                                                if (splitbutUpdate != null)
                                                {
                                                    // The tooltip text is built from the action's
                                                    // localized ids plus the accessibility prefix.
                                                    string tooltip = "";
                                                    //Change Tootltip for workbin.
                                                    if (ra.Type == "workbin")
                                                    {
                                                        // A workbin action uses its TooltipId and no media
                                                        // suffix; all other actions use NameId followed by
                                                        // the suffix.
                                                        tooltip = tooltipDefaultName +
                                                                  LanguageDictionary.Current.Translate<string>(ra.TooltipId, "Tooltip");
                                                    }
                                                    else
                                                    {
                                                        //Title by default for Action (call/consult/transer)
                                                        tooltip = tooltipDefaultName + LanguageDictionary.Current.Translate<string>(ra.NameId, "Tooltip") +
                                                                  prefixMediaType;
                                                    }

                                                    //Set tootip
                                                    DockPanel dp = Utils.FindParentByName<DockPanel>(splitbutUpdate, "DockImage");

                                                    // The tooltip goes on the enclosing DockImage panel
                                                    // when there is one, so hovering the whole panel
                                                    // shows it; otherwise it goes on the button itself.
                                                    if (dp != null)
                                                    {
                                                        dp.ToolTip = tooltip;
                                                    }
                                                    else
                                                    {
                                                        splitbutUpdate.ToolTip = tooltip;
                                                    }

                                                    //Set Tag                           
                                                    splitbutUpdate.Tag = new ActionGeneric(ra, new StructActionCall(media, objecti));
                                                }

                                                // The Tag carries the same action, media and object
                                                // that produced this icon, so the button and the
                                                // image stay consistent. The returned ImageId is an
                                                // id string, not a resolved image.
                                                return ra.ImageId;
                                            }
                                        }
                                        else
                                        {
                                            // This branch runs for media-less actions, or for
                                            // media actions when no free media exists; in the
                                            // latter case the action produces nothing and the loop
                                            // continues.
                                            if (ra.IsPossibleWithoutMedia)
                                            {
                                                //To Target
                                                //Can Display Action ?
                                                if (objecti is ExternalTC)
                                                {
                                                    //Case external call should check possible Target and possible ExternalTarget Type not necessary one and the Other
                                                    if (!contactTCView.IsPossibleTarget(ra.PossibleTarget,
                                                            RoutingBasedTarget.External.ToString()) ||
                                                        !contactTCView.IsPossibleExternalTarget(ra.PossibleExternalTarget,
                                                            (ExternalTC)objecti))
                                                        continue;
                                                }
                                                else
                                                {
                                                    //Case internal call should check possible Target but not the possible ExternalTarget flag
                                                    //Please note internal->external hard call will never happen 
                                                    if (!contactTCView.IsPossibleTarget(ra.PossibleTarget, objecti.TypeTC.ToNameString()))
                                                        continue;
                                                }

                                                // As in the media branch, the button is only updated
                                                // when it was found.
                                                if (splitbutUpdate != null)
                                                {
                                                    // Media-less actions use TooltipId with no media
                                                    // suffix.
                                                    string tooltip = tooltipDefaultName +
                                                                     LanguageDictionary.Current.Translate<string>(ra.TooltipId, "Tooltip");

                                                    //Set tootip
                                                    DockPanel dp = Utils.FindParentByName<DockPanel>(splitbutUpdate, "DockImage");

                                                    if (dp != null)
                                                    {
                                                        dp.ToolTip = tooltip;
                                                    }
                                                    else
                                                    {
                                                        splitbutUpdate.ToolTip = tooltip;
                                                    }
                                                    // A null media in the call structure marks the
                                                    // action as addressed to the target itself rather
                                                    // than to one of its medias.
                                                    splitbutUpdate.Tag = new ActionGeneric(ra, new StructActionCall(null, objecti));
                                                }

                                                // Returning here stops the search, so later actions
                                                // in the list are never tried for this row.
                                                return ra.ImageId;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //Grouping Manager
                                        if (contactTCView.IsPossibleTarget(ra.PossibleTarget, objecti.TypeTC.ToNameString()))
                                        {
                                            // A null condition means the grouped action is always
                                            // allowed once the target check has passed.
                                            if (ra.IsPossibleCondition == null)
                                            {
                                                //OK No Condition
                                            }
                                            else
                                            {
                                                // The condition is only evaluated for Agent objects,
                                                // called with the employee id and the medias
                                                // available for a consultation call; other object
                                                // types pass without evaluation.
                                                Agent agent = objecti as Agent;
                                                if (agent != null)
                                                {
                                                    if (!ra.IsPossibleCondition.Invoke(agent.EmployeeId,
                                                        agent.AvailableMediaForConsultationCall))
                                                    {
                                                        continue;
                                                    }
                                                }
                                                //OK Condition TRUE
                                            }

                                            // The ImageId is resolved through the dictionary
                                            // twice, once as "ImageUrl" and once as "ResourceKey",
                                            // only to check that some image exists.
                                            string imageUrl = null;
                                            string resourceKey = null;

                                            if (!String.IsNullOrEmpty(ra.ImageId))
                                            {
                                                imageUrl = LanguageDictionary.Current.Translate<string>(ra.ImageId, "ImageUrl");
                                                resourceKey = LanguageDictionary.Current.Translate<string>(ra.ImageId, "ResourceKey");
                                            }

                                            // If neither lookup yields text, the converter returns
                                            // null at once. This ends the whole search, so no
                                            // later action and no favorite icon is tried for this
                                            // row.
                                            if (String.IsNullOrEmpty(imageUrl) && String.IsNullOrEmpty(resourceKey))
                                            {
                                                return null; //nothing.
                                            }

                                            // The grouped action writes its tooltip and Tag in the
                                            // same way as the other branches.
                                            if (splitbutUpdate != null)
                                            {
                                                //Set Tooltip
                                                DockPanel dp = Utils.FindParentByName<DockPanel>(splitbutUpdate, "DockImage");

                                                // Grouped actions use NameId for the tooltip, with
                                                // no media suffix.
                                                string tooltip = tooltipDefaultName +
                                                                 LanguageDictionary.Current.Translate<string>(ra.NameId, "Tooltip");
                                                if (dp != null)
                                                {
                                                    dp.ToolTip = tooltip;
                                                }
                                                else
                                                {
                                                    splitbutUpdate.ToolTip = tooltip;
                                                }

                                                //Set Tag.
                                                splitbutUpdate.Tag = new ActionGeneric(ra, new StructActionCall(null, objecti));
                                            }

                                            // The raw ImageId is returned, not the resolved url or
                                            // key, keeping the return value the same kind as in
                                            // the other branches.
                                            return ra.ImageId;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //Add in favorite
            if (TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canManageFavorites"]
                && TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"])
            {
                // This point is reached only when no action produced an icon, and the favorite
                // icon needs both the manage and view favorites task permissions.
                var current = LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture);

                //FAVORITE
                VirtualizingStackPanel stackPanel = Utils.FindParent<VirtualizingStackPanel>(splitbutUpdate);
                // The group stays null when the row is not inside a grouped panel.
                CollectionViewGroup group = null;

                //All type implement IFavoritePerson support Favorite
                //So ExternalTC
                var external = objecti as ExternalTC;
                // External contacts whose favorites are not managed get no icon at all.
                if ((external != null) && (!external.IsManagedFavorit))
                {
                    return null;
                }

                // In a grouped ListView the panel's DataContext is the CollectionViewGroup, whose
                // Name is treated as a category name.
                if (stackPanel != null)
                {
                    group = stackPanel.DataContext as CollectionViewGroup;
                    // Both the object's categories and a group are needed before the corporate
                    // check can run.
                    if (objecti.Categories != null && group != null)
                    {
                        // Rows shown under a corporate category get no favorite icon.
                        if (objecti.Categories.IsCorporate(group.Name as string))
                        {
                            return null;
                        }
                    }
                }

                // group and contactTCView may be null here, so IsEditable receives them as they are.
                if (objecti.Categories != null && !FavoriteUtils.IsEditable(contactTCView, group, objecti.Categories))
                {
                    // Objects whose categories cannot be edited in this view or group get no
                    // favorite icon.
                    return null;
                }

                // An object that is already a favorite gets the remove action; any other favorite
                // state gets the add action.
                if (isFavorite == eFavoritePerson.Favorite)
                {
                    if (splitbutUpdate != null)
                    {
                        // The Tag is a contact action, not an ActionGeneric, so whatever reads the
                        // Tag must handle both kinds.
                        splitbutUpdate.Tag = new StructActionContact(TeamCommunicatorAction.RemoveFromFavorites, objecti);
                        // This non-generic Translate returns object; string concatenation turns it
                        // into text, and a null result simply adds nothing.
                        string tooltip = tooltipDefaultName + current.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemRemoveFromFavorites", "String", "Remove from Favorites", typeof(string));

                        //Set Tooltip
                        DockPanel dp = Utils.FindParentByName<DockPanel>(splitbutUpdate, "DockImage");

                        if (dp != null)
                        {
                            dp.ToolTip = tooltip;
                        }
                        else
                        {
                            splitbutUpdate.ToolTip = tooltip;
                        }
                    }

                    // The remove icon key is returned whether or not the button was found.
                    return "TeamCommunicator.Images.Favorite.Remove";
                }
                else
                {
                    if (splitbutUpdate != null)
                    {
                        // The add path mirrors the remove path with the opposite action and text.
                        splitbutUpdate.Tag = new StructActionContact(TeamCommunicatorAction.AddToFavorites, objecti);
                        string tooltip = tooltipDefaultName + current.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemAddToFavorites", "String", "Add to Favorites", typeof(string));

                        //Set Tooltip
                        DockPanel dp = Utils.FindParentByName<DockPanel>(splitbutUpdate, "DockImage");

                        if (dp != null)
                        {
                            dp.ToolTip = tooltip;
                        }
                        else
                        {
                            splitbutUpdate.ToolTip = tooltip;
                        }
                    }

                    // The add icon key is returned whether or not the button was found.
                    return "TeamCommunicator.Images.Favorite.Add";
                }
            } //favorite

            // Without both favorite permissions, and with no action matched, the row shows no
            // icon.
            return null;
        }


        /// <summary>
        /// Not used
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The multi-value conversion is one-way.
            return null;
        }

        protected string GetObjectTCDisplayName(ObjectTC objTC)
        {
            // A null object gives an empty name, so the accessibility prefix becomes just " : ".
            if (objTC == null)
            {
                return String.Empty;
            }

            // Contacts fall back through display name, then phone number, then email address, and
            // each empty string moves on to the next. For example, a contact with only an email
            // address yields that address.
            if (objTC is Contact)
            {
                Contact contact = objTC as Contact;
                if (contact != null)
                {
                    if (!String.IsNullOrEmpty(contact.DisplayName))
                    {
                        return contact.DisplayName;
                    }

                    if (!String.IsNullOrEmpty(contact.PhoneNumber))
                    {
                        return contact.PhoneNumber;
                    }

                    if (!String.IsNullOrEmpty(contact.EmailAddress))
                    {
                        return contact.EmailAddress;
                    }
                }
            }

            // Non-contacts, and contacts with all three fields empty, use the object's
            // DisplayName.
            return objTC.DisplayName;
        }

    }

    /// <summary>
    /// Class for get result for query from Target
    /// </summary>
    public class ConverNbElementFound : IMultiValueConverter
    {
        /// <summary>
        /// Convert to result of target AKA Agent.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            //read vx file for label.
            LanguageDictionary current = LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture);
            // All three labels are translated before the inputs are checked; the count labels
            // carry a {0} placeholder for the number.
            string labelForLanguage = current.Translate("TeamCommunicator.TeamCommunicatorView.MatchingInternalContactRecords", "String", "{0} matching Internal Targets", typeof(string)) as string;
            string labelForLanguageExt = current.Translate("TeamCommunicator.TeamCommunicatorView.MatchingExternalContactRecords", "String", "{0} matching External Contacts", typeof(string)) as string;
            string labelForLanguageError = current.Translate("TeamCommunicator.TeamCommunicatorView.ErrorExternalContactRecords", "String", "Error retrieving External Contacts", typeof(string)) as string;

            // Two values are needed: the count as an int and a selector string naming which label
            // to show.
            if ((values == null) || (values.Length < 2))
            {
                return ("");
            }

            if (!(values[0] is int))
            {
                return ("");
            }

            if (!(values[1] is string))
            {
                return ("");
            }
            // The internal selector always shows the internal label, even for a negative count.
            // For example, values {5, "LabelNBContactInternalFoundMatching"} give "5 matching
            // Internal Targets" with the default text.
            if ((string)values[1] == "LabelNBContactInternalFoundMatching")
            {
                return String.Format(CultureInfo.InvariantCulture, labelForLanguage, values[0].ToString());
            }
            else if ((int)values[0] < 0)
            {
                // Any other selector with a negative count, such as -1, shows the error text in
                // place of a number.
                return labelForLanguageError;
            }
            else
            {
                // A zero or positive count with any other selector is shown as the external
                // contacts count.
                return String.Format(CultureInfo.InvariantCulture, labelForLanguageExt, values[0].ToString());
            }
        }

        /// <summary>
        /// Not used
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Class for get external target result query
    /// </summary>
    public class ConvertExternalMatchingElementFound : IMultiValueConverter
    {
        /// <summary>
        /// Convert to result of target AKA Contact.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            //read vx file for label.
            LanguageDictionary current = LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture);
            // This generic Translate call supplies no default text, so a missing key can leave the
            // default label empty.
            string defaultLabelForLanguage = current.Translate<string>("TeamCommunicator.TeamCommunicatorView.MatchingExternalSourceRecords", "String");

            if ((values == null) || (values.Length < 2))
            {
                return ("");
            }

            if (!(values[0] is int))
            {
                return ("");
            }

            // The second value is optional; anything that is not a source extension is treated as
            // absent.
            ITeamComExternalSourceExtension sourceExt = values[1] as ITeamComExternalSourceExtension;

            //Le Format ne gère pas le Null/Empty
            if ((sourceExt == null) || ((sourceExt != null) && (String.IsNullOrEmpty(sourceExt.MatchingElementLabelKey))))
            {
                // The default label is used when there is no extension or the extension has no
                // label key.
                return String.Format(CultureInfo.InvariantCulture, defaultLabelForLanguage, values[0].ToString());
            }

            // The extension's own key is translated against the same dictionary and property as
            // the default label.
            string extLabelForLanguage = current.Translate<string>(sourceExt.MatchingElementLabelKey, "String");
            if (String.IsNullOrEmpty(extLabelForLanguage))
            {
                // An extension key that translates to nothing also falls back to the default
                // label.
                return String.Format(CultureInfo.InvariantCulture, defaultLabelForLanguage, values[0].ToString());
            }

            // The extension's label is formatted with the count. For example, a label "{0}
            // results" with a count of 3 gives "3 results".
            return String.Format(CultureInfo.InvariantCulture, extLabelForLanguage, values[0].ToString());

        }

        /// <summary>
        /// Not used
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The multi-value conversion is one-way.
            return null;
        }
    }

}
