/*
 * Builds a fixed three-level dictionary of voice actions and their display settings. The top level
 * holds the media type "Voice"; below it come "Call", "Transfert", "Conference" and
 * "Consultation", and "Consultation" holds "InitTransfert" and "InitConference". Each action leaf
 * has "Icon", "Label" and "ToolTip" strings, mostly empty, and values are typed object because a
 * level can hold either a nested dictionary or a string.
 */
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.TeamCommunicator.GestCapacity
{
    public class GestCapacity : IGestCapacity
    {
        private Dictionary<string, object> dicoCapacity;

        public GestCapacity()
        {
            dicoCapacity = new Dictionary<string, object>();
            Init();
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each key must stay unique within its own
        /// level.
        /// </summary>
        private void Init()
        {
            //1er niveau media type
            Dictionary<string, object> dicoVoice = new Dictionary<string, object>();
            dicoCapacity.Add("Voice", dicoVoice);

            //2eme niv : call 
            Dictionary<string, object> dicoCall = new Dictionary<string, object>();
            dicoVoice.Add("Call", dicoCall);

            // "Call" gets an empty icon name, while the transfer and conference entries name an
            // image.
            string iconCall = "";
            dicoCall.Add("Icon", iconCall);

            string labelCall = "";
            dicoCall.Add("Label", labelCall);

            string toolTipCall = "";
            dicoCall.Add("ToolTip", toolTipCall);

            //2eme niv transfert
            Dictionary<string, object> dicoTransferVoice = new Dictionary<string, object>();
            dicoVoice.Add("Transfert", dicoTransferVoice);

            string iconTransferVoice = "ImageInteractionVoiceTransfer";
            dicoTransferVoice.Add("Icon", iconTransferVoice);

            string labelTransferVoice = "";
            dicoTransferVoice.Add("Label", labelTransferVoice);

            string toolTipTransferVoice = "";
            dicoTransferVoice.Add("ToolTip", toolTipTransferVoice);

            //2eme conference
            Dictionary<string, object> dicoConferenceVoice = new Dictionary<string, object>();
            dicoVoice.Add("Conference", dicoConferenceVoice);

            string iconConferenceVoice = "ImageInteractionVoiceConference";
            dicoConferenceVoice.Add("Icon", iconConferenceVoice);

            string labelConferenceVoice = "";
            dicoConferenceVoice.Add("Label", labelConferenceVoice);

            string toolTipConferenceVoice = "";
            dicoConferenceVoice.Add("ToolTip", toolTipConferenceVoice);

            //2eme consultation
            Dictionary<string, object> dicoConsultationVoice = new Dictionary<string, object>();
            // "Consultation" has no Icon, Label or ToolTip of its own; it only groups the two init
            // actions.
            dicoVoice.Add("Consultation", dicoConsultationVoice);

            //3eme init transfert
            Dictionary<string, object> dicoInitTransfert = new Dictionary<string, object>();
            dicoConsultationVoice.Add("InitTransfert", dicoInitTransfert);

            // The init actions reuse the icon names of "Transfert" and "Conference".
            string iconInitTransfert = "ImageInteractionVoiceTransfer";
            dicoInitTransfert.Add("Icon", iconInitTransfert);

            string labelInitTransfert = "";
            dicoInitTransfert.Add("Label", labelInitTransfert);

            string toolTipInitTransfert = "";
            dicoInitTransfert.Add("ToolTip", toolTipInitTransfert);

            //3eme init conference
            Dictionary<string, object> dicoInitConference = new Dictionary<string, object>();
            dicoConsultationVoice.Add("InitConference", dicoInitConference);

            string iconInitConference = "ImageInteractionVoiceConference";
            dicoInitConference.Add("Icon", iconInitConference);

            string labelInitConference = "";
            dicoInitConference.Add("Label", labelInitConference);

            string toolTipInitConference = "";
            dicoInitConference.Add("ToolTip", toolTipInitConference);
        }
    }
}
