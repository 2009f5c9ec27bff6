/*
 * License restriction that refuses to send messages of one type. Only SendMessagePermission
 * requests are checked: a message of the type is refused with a ProtocolException, or with false
 * when exceptions were turned off in the constructor. Any other permission, and any other message,
 * is allowed.
 */
namespace Torravan.Platform.Commons.Protocols.License
{
    /// <summary>
    /// Denies sending messages of type <typeparamref name="T"/>.
    /// </summary>
    public class TypicalSendMessageRestriction<T> : ILicenseRestriction where T : IMessage
    {
        /// <summary>
        /// True by default, so the parameterless constructor produces a restriction that throws.
        /// </summary>
        private bool throwException = true;

        public TypicalSendMessageRestriction()
        {}

        public TypicalSendMessageRestriction(bool throwExceptionOnSend)
        {
            throwException = throwExceptionOnSend;
        }

        public bool IsAllowed(ILicensePermission permission)
        {
            // Any other kind of permission is not inspected and ends up allowed.
            SendMessagePermission p = permission as SendMessagePermission;
            if (p != null)
            {
                if (p.Message is T)
                {
                    if (throwException)
                    {
                        throw new ProtocolException(
                            "Message " + p.Message.Name + " is not allowed to be sent by default.");
                    }
                    return false;
                }

            }
            return true;
        }

    }
}
