using System;
using System.Collections;

namespace Torravan.Platform.Commons.Protocols.License
{
   /// <summary>
    /// Represents a general license restriction verifier, created as a combination number of <see cref="ILicenseRestriction"/>.
    /// </summary>
    public class LicenseRestrictionCollection : ILicenseRestriction, IDisposable
    {
        /// <summary>
        /// Holds ILicenseRestriction items in the order they were added; the order in which
        /// IsAllowed checks them follows this list.
        /// </summary>
        private IList restrictions = new ArrayList();

        /// <summary>
        /// Adds a new license restriction to the combined verifier.
        /// </summary>
        /// <param name="restriction"><see cref="ILicenseRestriction"/> which we add to collection</param>
        public void Add(ILicenseRestriction restriction)
        {
            restrictions.Add(restriction);
        }

        /// <summary>
        /// Remove license restriction from the combined verifier.
        /// </summary>
        /// <param name="restriction"><see cref="ILicenseRestriction"/> which we remove from collection</param>
        public void Remove(ILicenseRestriction restriction)
        {
            restrictions.Remove(restriction);
        }

        /// <summary>
        /// Gets collection of license restrictions.
        /// </summary>
        /// <returns><see cref="IList"/> of <see cref="ILicenseRestriction"/></returns>
        public IList GetRestrictions()
        {
            // Returns the live list, so changes made by the caller affect this verifier directly.
            return restrictions;
        }

        #region Implementation of ILicenseRestriction

        /// <summary>
        /// Verifies restriction
        /// </summary>
        /// <param name="permission"><see cref="ILicensePermission"/></param>
        /// <returns><c>true</c> If all license restrictions return <c>true</c> on <see cref="ILicenseRestriction.IsAllowed"/>, <c>false</c> if at least one of them returns <c>false</c></returns>
        public bool IsAllowed(ILicensePermission permission)
        {
            if (restrictions.Count == 0)
            {
                return true; // There is no deny rules, so all is allowed
            }
            foreach (ILicenseRestriction restriction in restrictions)
            {
                if (!restriction.IsAllowed(permission))
                {
                    return false; // At least one rule denies
                }
            }
            return true; // All rules allow
        }
        #endregion

        private bool disposing;

        /// <summary>
        /// Clear collection and set object to <c>null</c>.
        /// </summary>
        public void Dispose()
        {
            if (disposing)
            {
                return;
            }
            else
            {
                disposing = true;
                restrictions.Clear();
                restrictions = null;
                GC.SuppressFinalize(this);
            }
        }
    }
}
