/*
 * Lets a type expose its Subject through one get-only Subject property.
 */
namespace Torravan.Security.Sessions
{
    public interface ISubjectInfo
    {
        Subject Subject { get; }
    }
}
