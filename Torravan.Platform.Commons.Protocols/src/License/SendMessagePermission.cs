namespace Torravan.Platform.Commons.Protocols.License
{
    /// <summary>
    /// Message which allows to sent message
    /// </summary>
    public class SendMessagePermission : ILicensePermission
    {
        private IMessage message;

        /// <summary>
        /// Create Message which we are going to check for license restictions
        /// </summary>
        /// <param name="message">Message which need to check for license</param>
        public SendMessagePermission(IMessage message)
        {
            this.message = message;
        }

        /// <summary>
        /// Message which we are going to check for license restictions
        /// </summary>
        public IMessage Message
        {
            get
            {
                return message;
            }
        }
    }
}
