/*
 * Display contract for a voice media entry: formatted, change-notifying and comparable, so entries
 * can be sorted. Name is read-only, while its parts NameTarget, NameKey and NameMedia are
 * settable.
 */
using System;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.Voice.DisplayFormat
{
    public interface IFormattedDisplayMediaVoice : IFormattedObject, INotifyPropertyChanged, IComparable
    {
        String NameTarget { get; set; }

        String NameKey { get; set; }

        String NameMedia { get; set; }

        String Number { get; set; }

        String SwitchName { get; set; }

        String Name { get; }


    }
}
