/*
 * A state object that receives connection callbacks and drives open, close and write for its
 * proxy.
 */
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Voice.Protocols.HA
{
    interface IHAConnState : IConnectionHandler
    {
        void Init();

        IConnectionProxy Proxy { get; }

        void Open();
        void Close();
        void Write(IMessage msg);
    }

}
