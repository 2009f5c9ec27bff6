/*
 * Exposes a profiling flag copied once, when the type is first used, from
 * PsdkCustomization.ProfilingEnabled.
 */
using System;
using Torravan.Configuration;

namespace Torravan.Diagnostics
{
    /// <summary>
    /// Configuration settings need to be provided in app.config.
    /// </summary>
    [Obsolete("Use PsdkCustomization.ProfilingEnabled property")]
    public static class ProfilingConfiguration
    {
        public const string ProfilingEnabledKey = "ProfilingEnabled";

        private static Boolean pcEnabled;

        public static bool ProfilingEnabled
        {
            get { return pcEnabled; }
        }

        #region Constructor
        static ProfilingConfiguration()
        {
            // The option converts implicitly to bool, giving its value as loaded from app settings
            // or else the default false.
            pcEnabled = PsdkCustomization.ProfilingEnabled;
        }
        #endregion
    }
}
