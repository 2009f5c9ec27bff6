/*
 * Handles client registration on a solution control server channel. The constructor asks the
 * channel for its registration message and passes it, with the channel, to the base handler.
 * IsResponseAccepted then judges each reply: it accepts EventClientRegistered, throws on
 * EventError, and rejects anything else.
 */
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using static Torravan.Platform.Commons.Protocols.ClientChannel;
using Torravan.Platform.Management.Protocols.SolutionControlServer.Events;
using System;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer
{
    class SCSRegistrationHandler : SimpleRegistrationHandler, IDisposable
    {
        SolutionControlServerProtocol scsChannel;
        ILogger log;

        public SCSRegistrationHandler(SolutionControlServerProtocol channel, ILogger log)
            : base(channel.CreateRegistrationMessage(), channel)
        {
            this.scsChannel = channel;
            this.log = log;
        }

        protected override bool IsResponseAccepted(IMessage responce)
        {
            // The is test also rejects null, so a null reply falls through to the warning and
            // returns false.
            if (responce != null && responce is EventClientRegistered)
            {
                return true;
            }

            EventError errReg = responce as EventError;
            if (errReg != null)
            {
                throw new RegistrationException("Error registering. Code: " + errReg.ErrorCode + "; " + errReg.Description);
            }

            if (log.IsWarnEnabled)
            {
                log.Warn("Unexpected message registering client: " + responce);
            }

            return false;
        }

        #region IDisposable Members

        /// <summary>
        /// Only drops the references held here; the channel itself is not closed by this method.
        /// </summary>
        public override void Dispose()
        {
            scsChannel = null;
            log = null;
        }

        #endregion
    }


}
