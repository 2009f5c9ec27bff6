namespace Torravan.Desktop.Modules.VoiceMail.Views.Gadget
{
    using Torravan.Desktop.Infrastructure;

    /// <summary>
    /// Voice mail item of the gadget menu; the view manager creates and destroys it as a view.
    /// </summary>
    public interface IGadgetVoiceMailMenuView : IView
    {
    }
}
