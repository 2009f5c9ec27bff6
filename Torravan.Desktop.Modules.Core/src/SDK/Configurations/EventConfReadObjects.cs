/*
 * Plain holder for one batch of configuration results as XML elements, with ReferenceId, PacketId,
 * ObjectType, Count, TotalCount and error and finished flags. It is the argument type of
 * ReferenceReadObjects.Action.
 */
using System.Xml.Linq;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations
{
    [ExcludeFromCodeCoverage]
    internal class EventConfReadObjects : IEventConfReadObjects
    {

        public int ReferenceId { get; set; }

        public CfgObjectType ObjectType { get; set; }

        public  bool IsError { get; set; }

        public  int Count { get; set; }

        public  int TotalCount { get; set; }

        public  bool IsFinished { get; set; }

        public  IEnumerable<XElement> Elements { get; set; }

        public  int PacketId { get; set; }
    }
}
