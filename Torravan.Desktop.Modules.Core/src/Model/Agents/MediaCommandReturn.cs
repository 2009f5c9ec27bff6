/*
 * Holds the outcome of a media command such as LogOnEx: success, error kind and code, stop and
 * abort flags.
 */
namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    public class MediaCommandReturn
    {
        public bool IsSuccess { get; set; }
        public MediaTypeError MediaTypeError { get; set; }
        public int ErrorCode { get; set; }
        public bool IsStoppedFailure { get; set; }
        public bool IsAborted { get; set; }
    }
}
