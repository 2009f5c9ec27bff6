/*
 * Declares extension points for internal conference invite interactions. They cover an image key
 * and two icons for an interaction, one a WPF ImageSource and one a System.Drawing Icon.
 * CanDeclineTask is typed as text rather than bool, and the case data history update returns a
 * bool.
 */
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite;
using System.Collections.Generic;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using System.Windows.Media;
using Torravan.Desktop.Modules.Windows.Interactions;
using System.Drawing;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView
{
    public interface IInternalConferenceInviteControlExtension
    {
        string GetImageDefinitionKey(IInteraction interaction);

        ImageSource GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source);

        Icon GetInteractionMediaDrawingIcon(IInteraction interaction);

        string CanDeclineTask
        {
            get;
        }

        bool InteractionUpdateCaseDataHistoric(IInteractionInternalConferenceInvite interaction, IList<CaseData> caseDatas);
    }
}
