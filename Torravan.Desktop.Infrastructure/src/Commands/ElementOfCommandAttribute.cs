/*
 * Class-level marker whose '|'-separated parameters text DumpToLog lists per element.
 */
using System;

namespace Torravan.Desktop.Infrastructure.Commands
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ElementOfCommandAttribute : Attribute
    {
        public string description;
        public string parameters;
    }
}
