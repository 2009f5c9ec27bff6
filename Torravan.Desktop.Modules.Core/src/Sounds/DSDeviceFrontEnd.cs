/*
 * Wraps a DsDevice behind IDSDeviceFrontEnd. Each identity property reads from the wrapped device
 * while it is set, and otherwise from private fields that only Dispose writes. FriendlyName,
 * IsPlugged and IsDefault are plain settable values with no link to the device.
 */
using System;
using DirectShowLib;

namespace Torravan.Desktop.Modules.Core.Sounds
{
    public class DSDeviceFrontEnd : IDSDeviceFrontEnd
    {
        private DsDevice _device;
        private Guid _classID;
        private String _devicePath;
        private System.Runtime.InteropServices.ComTypes.IMoniker _mon;
        private String _name;

        public DSDeviceFrontEnd(DsDevice device)
        {
            _device = device;
        }

        #region IDSDevice Members

        public Guid ClassID { get { return _device == null ? _classID : _device.ClassID; } }
        public String DevicePath { get { return _device == null ? _devicePath : _device.DevicePath; } }
        public System.Runtime.InteropServices.ComTypes.IMoniker Mon { get { return _device == null ? _mon : _device.Mon; } }
        public String Name { get { return _device == null ? _name : _device.Name; } }
        public String FriendlyName {get; set;}
        public bool IsPlugged {get; set;}
        public bool IsDefault {get; set;}

        /// <summary>
        /// The first call disposes the device and drops it, so later reads fall back to the private
        /// fields. A second call finds no device and clears those fields.
        /// </summary>
        public void Dispose()
        {
            if (_device != null)
            {
                _device.Dispose();
                _device = null;
            }
            else
            {
                _classID = Guid.Empty;
                _mon = null;
                _name = null;
                _devicePath = null;
            }
        }

        public String GetPropBagValue(String sPropName)
        {
            // Once the device is gone, this returns an empty string instead of calling into a
            // released object.
            return _device == null ? string.Empty : _device.GetPropBagValue(sPropName);
        }

        #endregion

    }
}
