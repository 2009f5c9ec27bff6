using Torravan.Desktop.Infrastructure.ObjectFormat;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    /// <summary>
    /// Display form of an interactions bundle ("Bundle" key).
    /// </summary>
    public interface IFormattedBundle
        : IFormattedObject
    {
    }

    /// <summary>
    /// Display form of a case ("Case" key).
    /// </summary>
    public interface IFormattedCase
        : IFormattedObject
    {
    }

    /// <summary>
    /// Display form of a free label ("Label" key).
    /// </summary>
    public interface IFormattedDisplayLabel
        : IFormattedObject
    {
    }

    /// <summary>
    /// Gives the environment variables as "$Env.NAME$" tokens.
    /// </summary>
    public interface IFormattedEnv
        : IFormattedObject, IFormattedObjectDynamic
    {
    }
}
