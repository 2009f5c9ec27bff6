/*
 * Keys locations by a channel type string: GetCurrentLocation reads one, SetSwitchedOver passes in
 * a new one, and DataCenterSwitchedOver is an event callers can subscribe to.
 */
using System;

namespace Torravan.Desktop.Modules.Core.DataCenter
{
    public interface IDataCenterManager
    {
        event EventHandler<DataCenterSwitchedOverEventArgs> DataCenterSwitchedOver;
        string GetCurrentLocation(string channelType);
        void SetSwitchedOver(string channelType, string newLocation);
    }
}
