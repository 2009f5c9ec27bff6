/*
 * Immutable record of one spool file: the file, how many items it holds and the UTC time of its
 * last item, all fixed at construction.
 */
using System;

namespace Torravan.Platform.Logging.Internal
{
    internal class SpoolFileInfo
    {
        public System.IO.FileInfo File { get; private set; }
        public DateTime UtcLastItemTime { get; private set; }
        public int Count { get; private set; }

        /// <summary>
        /// file must be non-null and count at least zero, with zero allowed. utcLastItemTime is
        /// stored as given, without checking its Kind.
        /// </summary>
        public SpoolFileInfo(System.IO.FileInfo file, int count, DateTime utcLastItemTime)
        {
            if (file == null)
                throw new ArgumentNullException("file");
            if(count < 0)
            {
                throw new ArgumentException("count param can not be negative, and actual value is: " + count);
            }

            File = file;
            UtcLastItemTime = utcLastItemTime;
            Count = count;
        }
    }
}
