/*
 * Internal connection state; NoneInitialized is 0, the value a field holds before any assignment.
 */
namespace Torravan.Desktop.Modules.Contacts
{
    internal enum TypeConnection
    {
        NoneInitialized,
        Connection_OK,
        Connection_NOK
    }
}
