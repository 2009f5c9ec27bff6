/*
 * Lets a type expose its UserSession through one get-only Session property.
 */
namespace Torravan.Security.Sessions
{
    public interface ISessionInfo
    {
        UserSession Session { get; }
    }
}
