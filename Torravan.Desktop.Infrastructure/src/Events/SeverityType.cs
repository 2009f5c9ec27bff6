/*
 * Named severity levels; Warn and Info are values separate from Warning and Information.
 */
namespace Torravan.Desktop.Infrastructure.Events
{
    public enum SeverityType
    {
        Error,
        Warning,
        Message,
        Information,
        Track,
        Info,
        Warn,
        Critical
    }
}
