/*
 * Sub-media type strings that CreateInteraction matches to create an SMS interaction: page mode,
 * MMS page mode and session mode.
 */
#region + Using Directives +

using Torravan.Enterprise.Model.Interaction;

#endregion

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    /// <summary>
    /// Sms mode
    /// </summary>
    public abstract class SmsMode
    {
        public const string PageMode = "sms";

        public const string MmsPageMode = "mms";

        public const string SessionMode = "smssession";
    }
}
