/*
 * Describes one DirectShow device: class id, path, COM moniker and names, plugged and default
 * flags, property bag lookup and disposal.
 */
using System;
using System.Runtime.InteropServices.ComTypes;

namespace Torravan.Desktop.Modules.Core.Sounds
{
    public interface IDSDeviceFrontEnd
    {
        Guid ClassID { get; }
        string DevicePath { get; }
        IMoniker Mon { get; }
        string Name { get; }
        string FriendlyName { get; set; }
        bool IsPlugged { get; set; }
        bool IsDefault { get; set; }
        void Dispose();
        string GetPropBagValue(string sPropName);
    }
}
