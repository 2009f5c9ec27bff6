/*
 * Keeps one process-wide mutable integer counter, starting at zero, with no synchronization.
 */
namespace Torravan.Platform.Commons.Collections.Internal
{
    public static class BucketCounter
    {
        public static int Counter = 0;
    }
}
