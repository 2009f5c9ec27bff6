/*
 * Turns a ChannelException into a published alert. Five known error codes map to the message id
 * "ChannelException.<enum name>" and carry the caller's parameters. Any other code publishes the
 * generic login error text with the exception's own message as the only parameter. Exceptions of
 * any other type are ignored, and nothing is published for them.
 */
using System;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.ExceptionAnalyze;
using Torravan.Enterprise.Exceptions.Channel;
using Torravan.Enterprise.Exceptions;

namespace Torravan.Desktop.Modules.Core.ExceptionAnalyze
{
    class ChannelExceptionAnalyzer : ExceptionAnalyzer, IChannelExceptionAnalyzer
    {
        public ChannelExceptionAnalyzer(IUnityContainer container)
            : base(container)
        {
        }

        public override void Analyze(Exception exp, string section, object[] parameters)
        {
            ChannelException channelErr = exp as ChannelException;
            if (channelErr != null)
            {

                string strCodeErr = "";

                // Each case turns the numeric code back into its enum name. For example, the
                // OperationTimeout code yields the id "ChannelException.OperationTimeout".
                switch (channelErr.ErrorCode)
                {
                    case (int)ChannelExceptionType.UnknownHost:
                        strCodeErr = ChannelExceptionType.UnknownHost.ToString();
                        break;
                    case (int)ChannelExceptionType.ConnectionIsNotOpen:
                        strCodeErr = ChannelExceptionType.ConnectionIsNotOpen.ToString();
                        break;
                    case (int)ChannelExceptionType.ConnectionIsNotOpened:
                        strCodeErr = ChannelExceptionType.ConnectionIsNotOpened.ToString();
                        break;
                    case (int)ChannelExceptionType.OperationTimeout:
                        strCodeErr = ChannelExceptionType.OperationTimeout.ToString();
                        break;
                    case (int)ChannelExceptionType.ErrorHeaderFormat:
                        strCodeErr = ChannelExceptionType.ErrorHeaderFormat.ToString();
                        break;
                    // Unknown codes publish here and return early, so the final publish is skipped
                    // and the caller's parameters are not used.
                    default:
                        PublishError(section, "Windows.ErrorLoginView.Error", "Text", new object[] { channelErr.Message });
                        return;
                }

                // For the five mapped codes, the caller's parameters pass through unchanged.
                PublishError(section, "ChannelException." + strCodeErr, "Text", parameters);
            }
        }
    }
}
