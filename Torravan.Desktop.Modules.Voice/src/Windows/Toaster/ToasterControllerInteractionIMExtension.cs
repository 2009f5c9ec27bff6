namespace Torravan.Desktop.Modules.Voice.Windows.Toaster
{
    /// <summary>
    /// The toaster of an IM session: as a voice call's (an IM session is a call), under the IM type.
    /// </summary>
    class ToasterControllerInteractionIMExtension : ToasterControllerInteractionVoiceExtension
    {
        public override string Type
        {
            get { return "InteractionIM"; }
        }
    }
}
