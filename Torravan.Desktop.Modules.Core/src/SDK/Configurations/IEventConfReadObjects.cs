/*
 * Carries one packet of a configuration read: the XML elements, counts so far and in total,
 * reference and packet ids, error and finished flags.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations
{
    public interface IEventConfReadObjects
    {
        int ReferenceId { get; set; }
        bool IsError { get; set; }
        int Count { get; set; }
        int TotalCount { get; set; }
        bool IsFinished { get; set; }
        IEnumerable<XElement> Elements { get; set; }
        int PacketId { get; set; }
    }
}
