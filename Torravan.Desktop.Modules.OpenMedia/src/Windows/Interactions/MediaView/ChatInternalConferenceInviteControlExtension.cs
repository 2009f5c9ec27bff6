/*
 * Supplies the chat-specific details used by the internal conference invite control: an image
 * definition key, WPF and Windows Forms icons, and the configuration key that decides whether
 * declining is allowed. It also relabels the "Origin" case-data entry of an invite, so the entry
 * names the chat media and says whether the interaction came from a consultation or arrived
 * inbound. The methods share no state. The container is used only to look up the media controller
 * that gives the media display name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.WPFCommon;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView
{
    /// <summary>
    /// This adapter is an impelmantation of <see cref="IInternalConferenceInviteControlExtension"/>
    /// </summary>
    internal class ChatInternalConferenceInviteControlExtension : IInternalConferenceInviteControlExtension
    {
        #region Constructor

        private readonly IUnityContainer container;

        public ChatInternalConferenceInviteControlExtension(IUnityContainer container)
        {
            this.container = container;
        }


        #endregion // Constructor

        /// <summary>
        /// Get the key to access the media image
        /// </summary>
        /// <param name="interaction"></param>
        /// <returns></returns>
        public string GetImageDefinitionKey(IInteraction interaction)
        {
            return "Common.Images.Media.Chat";
        }

        /// <summary>
        /// Get media icon according for the regular user or the experimented user
        /// </summary>
        /// <param name="interaction"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        public System.Windows.Media.ImageSource GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source)
        {
            // The template source gets a BitmapImage whose path comes from the localized
            // "ImageUrl" entry. Its UriSource must be set between BeginInit and EndInit. Every
            // other source gets a frame decoded from the localized "Ico" path.
            if (source.Equals(InteractionMediaIconSource.Itemplate))
            {
                var bImg = new System.Windows.Media.Imaging.BitmapImage();
                bImg.BeginInit();
                bImg.UriSource = new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.Chat", "ImageUrl"), UriKind.RelativeOrAbsolute);
                bImg.EndInit();
                return bImg;
            }

            return System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.Chat", "Ico"), UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// Get media icon to display with windows form style
        /// </summary>
        /// <param name="interaction"></param>
        /// <returns></returns>
        public System.Drawing.Icon GetInteractionMediaDrawingIcon(IInteraction interaction)
        {
            // Loads the icon from the chat.ico resource of the WPF common assembly, whatever the
            // interaction is.
            return Utils.GetIcon(new Uri("/Torravan.Desktop.WPFCommon;component/Images/Media/chat.ico", UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// Configuration property to check if decline button should be visible
        /// </summary>
        public string CanDeclineTask
        {
            // Returns the name of a configuration option, not its value. The caller looks the
            // setting up itself.
            get { return "InteractionWorkspace.Chat.canDeclineChat"; }
        }

        /// <summary>
        /// Returns true only when an "Origin" entry exists and was rewritten. Null arguments, or a
        /// list without that entry, return false and change nothing. The list is expected to be an
        /// ObservableCollection of CaseData.
        /// </summary>
        public bool InteractionUpdateCaseDataHistoric(IInteractionInternalConferenceInvite interaction, IList<CaseData> caseDatas)
        {
            bool bResult = false;
            if (interaction == null || caseDatas == null)
            {
                return false;
            }

            var reqType = interaction.GetAttachedData("IW_RoutingBasedRequestType") as string;

            var collection = caseDatas as ObservableCollection<CaseData>;

            // Only the first entry keyed "Origin" is updated. Any later duplicates keep their
            // values.
            CaseData origin = (from caseData in collection.Cast<CaseData>() where caseData.Key == "Origin" select caseData).FirstOrDefault();

            if (origin != null)
            {
                string mediaTypeName = container.Resolve<IMediaController>().GetMediaDisplayName(interaction.MediaType);

                string textOrigin = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameOrigin", "Text");

                origin.Visibility = System.Windows.Visibility.Visible;

                origin.DisplayName = textOrigin;

                // The routing request type attached to the invite chooses the template.
                // "InitConsultation" uses the consultation text, and any other value, including a
                // missing one, uses the inbound text. The media display name fills {0}, so a
                // template like "{0} consultation" with a media name of "Chat" gives "Chat
                // consultation".
                if (reqType == "InitConsultation")
                {
                    string text = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextConsultation", "Text");
                    origin.DataValue = string.Format(CultureInfo.InvariantCulture, text,
                                                     string.Format("{0}", mediaTypeName));
                    bResult = true;
                }
                else
                {
                    string text = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextInbound", "Text");
                    origin.DataValue = string.Format(CultureInfo.InvariantCulture, text,
                                                     string.Format("{0}", mediaTypeName));
                    bResult = true;
                }
            }
            return bResult;
        }
    }
}
