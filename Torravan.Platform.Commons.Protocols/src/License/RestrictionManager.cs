using System;

using Torravan.Configuration;

namespace Torravan.Platform.Commons.Protocols.License
{
    /// <summary>
    /// This class manages restrictions on protocol messages depending on the product type.
    /// Attempt of using protocol of different type will lead to exception in code.
    /// <p/>
    /// Customer can configure the option
    /// <code> Torravan.Platform.License </code> via <see cref="PsdkCustomization"/>. Value of this option should be full type name of verifier, which implements <see cref="ILicenseRestriction"/>
    /// By default, value of this option isn't given, and protocol messages aren't restricted.
    /// </summary>
    public static class RestrictionManager
    {
        private const string LicProperty = "Torravan.Platform.License";

        private static ILicenseRestriction restriction;
        private static bool loaded;


        /// <summary>
        /// Gets the Restriction by name from current context.
        /// </summary>
        /// <returns><see cref="ILicenseRestriction"/>.</returns>
        public static ILicenseRestriction GetRestriction(string protocolSignature, string protocolVersion)
        {
            // The lock makes concurrent first calls load the verifier only once. Both parameters
            // are ignored, so every protocol gets the same instance.
            lock (typeof(RestrictionManager))
            {
                if (!loaded)
                {
                    // loaded is set even when loading throws, so a bad type name fails only on the
                    // first call; later calls return null until Reset is called.
                    try
                    {
                        var value = PsdkCustomization.CustomOption(LicProperty);
                        if (value != null)
                        {
                            // Type.GetType returns null for an unknown name, and CreateInstance
                            // then throws. The type must have a public parameterless constructor.
                            Type restrictionType = Type.GetType(value);
                            restriction = (ILicenseRestriction)Activator.CreateInstance(restrictionType);
                        }
                    }
                    finally
                    {
                        loaded = true;
                    }
                }

                return restriction;
            }
        }

        /// <summary>
        /// Reset loaded flag, so at next call verifier will be re-read from configuration.
        /// This method is slow (because of reflection API), but it's recomended to call it when you need to 
        /// force protocol to reread configuration.
        /// </summary>
        public static void Reset()
        {
            lock (typeof(RestrictionManager))
            {
                // Only clears the flag. The old verifier is still returned until the next load
                // replaces it, and it stays if the option has since been removed.
                loaded = false;
            }
        }
    }
}
