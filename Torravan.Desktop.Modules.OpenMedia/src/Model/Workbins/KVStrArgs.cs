/*
 * Event arguments that carry string key/value pairs in a SortedList. A constructor call with a
 * null key or value logs an error and starts with no pairs.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Workbins
{
    internal class KVStrArgs : EventArgs
    {
        private SortedList<string, string> arguments;

        public KVStrArgs(string key, string value)
        {
            arguments = new SortedList<string, string>();
            if (key != null && value != null)
            {
                arguments.Add(key, value);
                return;
            }
            // The logger is resolved only for bad input. The "null" text is used only in the log
            // message, and the pair is not stored.
            ILogger logger = ContainerAccessPoint.Container.Resolve<ILogger>();
            if (key == null)
            {
                key = "null";
            }
            if (value == null)
            {
                value = "null";
            }
            logger.Error("Workbins: Bad Parameters for KVStrArgs: (key=" + key + " --> value=" + value + ")");
        }

        public void Add(string key, string value)
        {
            if (key != null && value != null)
            {
                // Null pairs are skipped without notice. A duplicate key makes SortedList.Add
                // throw ArgumentException.
                arguments.Add(key, value);
            }
        }

        public string Get(string key)
        {
            if (arguments.ContainsKey(key))
            {
                return arguments[key];
            }
            // A missing key returns null rather than throwing.
            return null;
        }
    }
}
