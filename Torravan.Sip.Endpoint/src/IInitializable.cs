/*
 * Internal hook that Utilities.Initialize calls on objects implementing it.
 */
namespace Torravan.Sip.Endpoint
{
    internal interface IInitializable
    {
        void Initialize();
    }
}
