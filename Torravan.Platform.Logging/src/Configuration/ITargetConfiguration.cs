/*
 * Settings shared by every log target, plus a separate interface carrying a message header
 * delimiter.
 */
namespace Torravan.Platform.Logging.Configuration
{
    public interface ITargetConfiguration
    {
        bool IsEnabled { get; set; }

        VerboseLevel Verbose { get; set; }

        /// <summary>
        /// Has no setter, unlike the other members here.
        /// </summary>
        bool IsReadOnly { get; }

        string Filter { get; set; }

        MessageHeaderFormat MessageHeaderFormat { get; set; }
    }

    public interface ITargetConfigurationEx
    {
        string MessageHeaderDelimiter { get; set; }
    }
}
