/*
 * Supplies the DirectShow objects a player needs through IDSFrontEnd: a new filter graph, the tee
 * filter bound from a moniker string, pin lookup, device enumeration and a system MMDevice
 * enumerator. No state is kept beyond the logger, so each member call stands alone.
 * GetDevicesOfCat also filters the enumeration so that a device whose name appears inside another
 * device's name is left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using DirectShowLib;
using Torravan.Desktop.Modules.Core.Sounds.Interfaces;
using System.Runtime.InteropServices;

namespace Torravan.Desktop.Modules.Core.Sounds
{
    public class DSFrontEnd : IDSFrontEnd, IDisposable
    {
        #region Private

        IUnityContainer container;

        readonly ILogger log;

        #endregion Private

        #region Construct

        public DSFrontEnd(IUnityContainer container, ILogger log)
        {
            this.container = container;
            // The child logger tags every message from this class.
            this.log = log.CreateChildLogger("DSFrontEnd");

            this.log.Debug("DSFrontEnd()");
        }

        public void Dispose()
        {
            log.Debug("Dispose()");
        }
        #endregion Construct

        #region IDSFrontEnd

        /// <summary>
        /// Every read creates a new FilterGraph COM object, and the caller owns it.
        /// AudioGraph.CloseGraph releases the one BuildGraph stores.
        /// </summary>
        public IFilterGraph2 NewGraphBuilder
        {
            get
            {
                return (IFilterGraph2)new FilterGraph();
            }
        }

        /// <summary>
        /// Each read binds the moniker display name again, which yields a new filter.
        /// Marshal.BindToMoniker throws when binding fails, and the as-cast yields null when the
        /// bound object is not an IBaseFilter. BuildGraph checks for null and catches exceptions.
        /// </summary>
        public IBaseFilter NewInfinitePinFilter
        {
            get
            {
                return Marshal.BindToMoniker(
                    @"@device:sw:{083863F1-70DE-11D0-BD40-00A0C911CE86}\{F8388A40-D5BB-11D0-BE5A-0080C706568E}")
                    as IBaseFilter;
            }
        }

        /// <summary>
        /// iIndex counts only pins of direction vDir, so 0 means the first input or first output
        /// pin. DsFindPin returns null when no such pin exists.
        /// </summary>
        public IPin FindPinByDirection(IBaseFilter vSource, PinDirection vDir, int iIndex)
        {
            return DsFindPin.ByDirection(vSource, vDir, iIndex);
        }

        /// <summary>
        /// Gets all audio DS device based on DirectShowLib 
        /// </summary>
        /// <param name="FilterCategory">One of the DirectShow.FilterCategory</param>
        /// <returns>IDSDeviceFrontEnd object array</returns>
        public IDSDeviceFrontEnd[] GetDevicesOfCat(Guid FilterCategory)
        {
            log.Debug("GetDevicesOfCat(Guid FilterCategory)");
            IDSDeviceFrontEnd[] ret = null;

            DsDevice[] adevDevices = DsDevice.GetDevicesOfCat(FilterCategory);
            // With no devices in the category, the result is an empty array, never null.
            if (adevDevices == null || adevDevices.Count() == 0)
            {
                ret = new IDSDeviceFrontEnd[0];
            }
            else
            {
                IList<IDSDeviceFrontEnd> devices = new List<IDSDeviceFrontEnd>();

                for (int j = 0; j < adevDevices.Count(); j++)
                {
                    log.DebugFormat("Audio device: {0}", adevDevices[j].Name);

                    // Device j is dropped when some other device's name contains j's name at a
                    // position greater than 0. For example, "Speakers" is dropped if "DirectSound:
                    // Speakers" exists, because IndexOf returns 13. A name that matches at
                    // position 0 keeps j, so two identical names are both kept.
                    bool isSubDevice = false;

                    //  Handle the case where this is an MME device.  If
                    //  there is also a WDM device whose name contains the
                    //  name of the MME device, it will be a sub-device.
                    for (int k = 0; k < adevDevices.Count(); k++)
                    {
                        if (j != k)
                        {
                            int pos = adevDevices[k].Name.IndexOf(adevDevices[j].Name);
                            if (pos > 0)
                            {
                                isSubDevice = true;
                            }
                        }
                    }
                    if (!isSubDevice)
                        devices.Add(new DSDeviceFrontEnd(adevDevices[j]));
                }

                ret = devices.ToArray();
            }
            return ret; 
        }

        /// <summary>
        /// Retrieves the MMDevice enumerator for the system
        /// </summary>
        /// <returns>MMDevice System Enumerator</returns>
        public IMMDeviceEnumerator GetMMDeviceEnumerator()
        {
            // The as-cast gives null instead of throwing if the created COM object does not expose
            // IMMDeviceEnumerator.
            return new MMDeviceEnumeratorComObject() as IMMDeviceEnumerator; 
        }

        #endregion IDSFrontEnd
    }
}
