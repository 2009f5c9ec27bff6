/*
 * Builds the list of contact attributes to request by merging the caller's attribute names with
 * the extra attributes declared by every IContactExtension registered in the Unity container. The
 * extensions are resolved once, lazily, under a lock, on the first call to
 * GetRequestContactAttributes.
 */
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows.CrossData.Contact;
using System.Linq;

using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.Contacts.CrossData
{
    internal class ContactExtensionManager : IContactExtensionManager
    {
        private object lockInit = new object();
        #region CrossData

        #region .ctor
        public ContactExtensionManager(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("ContactExtensionManager");

            // initalize list
            requestContactAttributes = new List<string>();
        }
        #endregion

        #region IContactExtensionManager Members
        public string[] GetRequestContactAttributes(string[] array)
        {
            // Collection happens here on first use, so only registrations made in the container
            // before the first call are included.
            Initialize();

            // A null array yields a copy of the extension attributes alone; an empty extension
            // list returns the caller's array instance unchanged.
            if (array == null)
                return requestContactAttributes.ToArray();

            if (requestContactAttributes.Count == 0)
                return array;

            IList<string> result = new List<string>(requestContactAttributes);
            // Each missing caller item is inserted at index 0, so caller items end up in reverse
            // order ahead of the extension ones. For example, extensions [A, B] with array [X, Y,
            // A] give [X, A, B], then [Y, X, A, B], and A is skipped as a duplicate.
            foreach (var item in array)
            {
                if (!result.Contains(item))
                {
                    // add to beginning to keep order
                    result.Insert(0, item);
                }
            }

            return result.ToArray();
        }
        #endregion

        private void Initialize()
        {
            lock (this.lockInit)
            {
                if (!initialized)
                {
                    // The flag is set before resolving, so if resolution fails, later calls do not
                    // retry it.
                    initialized = true;

                    var extensions = container.ResolveAll<IContactExtension>();
                    if (extensions != null)
                    {
                        foreach (var extension in extensions)
                        {
                            var ccase = extension.AdditionalContactAttributes;
                            if (ccase != null)
                            {
                                foreach (var attribute in ccase)
                                {
                                    // Duplicates across extensions are dropped, keeping the first
                                    // occurrence in resolution order.
                                    if (!requestContactAttributes.Contains(attribute))
                                    {
                                        if (log.IsDebugEnabled) { log.DebugFormat("RequestContactAttributes add '{0}' by '{1}'", attribute, extension.Name); }
                                        requestContactAttributes.Add(attribute);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #region private members
        private IUnityContainer container;
        private bool initialized = false;
        private readonly ILogger log;

        private IList<string> requestContactAttributes;
        #endregion

        #endregion
    }
}
