/*
 * Builds a header string for each log file name after taking the global configuration; cloneable.
 */
using System;
using Torravan.Platform.Logging.Configuration;

namespace Torravan.Platform.Logging
{
    public interface IFileHeaderProvider : ICloneable
    {
        void ApplyConfiguration(ILogConfiguration configuration);

        string GetFileHeader(string fileName);
    }
}
