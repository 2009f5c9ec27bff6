/*
 * Decides whether a file, given its header, is loaded in view of the headers already loaded, and
 * whether a previously loaded template is replaced.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Torravan.Platform.Logging.Utilities
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public interface ILmsFileLoadPolicy
    {
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        bool LoadFile(ICollection<LmsFileHeader> loadedHeaders, LmsFileHeader lmsFileHeaderToLoad);

        bool ReplacePreviouslyLoadedTemplate { get; }
    }
}
