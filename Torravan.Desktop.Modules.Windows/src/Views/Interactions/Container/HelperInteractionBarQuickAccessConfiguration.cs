/*
 * Turns the quick-access display-mode configuration in CoreOptions into DisplayMode values. The
 * per-media list is tried first, then the global list, then a built-in default. Names are
 * converted by exact, case-sensitive comparison with the enum names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    internal static class HelperInteractionBarQuickAccessConfiguration
    {
        /// <summary>
        /// Example: media values ["Other"] convert to an empty list, so the global setting is used.
        /// If that is also empty, the result is {Pinned, Floating}.
        /// </summary>
        public static DisplayMode[] GetDisplayModeByMediaType(String mediaType)
        {
            var valuesMedia = CoreOptions.Default.GetInteractionBarQuickAccessModes(mediaType);

            var displayTypesMedia = ConvertStringArray(valuesMedia);

            if (displayTypesMedia.Count() == 0)
            {
                var values = CoreOptions.Default.InteractionBarQuickAccessModes;

                var displayTypes = ConvertStringArray(values);
                if (displayTypes.Count() == 0)
                {
                    return new[] { DisplayMode.Pinned, DisplayMode.Floating };
                }

                return displayTypes;
            }
            else
            {
                return displayTypesMedia;
            }
        }

        /// <summary>
        /// A null input gives an empty array. Unrecognized names are dropped and duplicates are
        /// kept, so ["Floating","x","Pinned"] gives [Floating, Pinned].
        /// </summary>
        private static DisplayMode[] ConvertStringArray(String[] values)
        {
            if (values == null) return new DisplayMode[0];

            var displayTypes = new List<DisplayMode>();
            foreach (var viewMode in values)
            {
                if (viewMode == DisplayMode.Floating.ToString())
                {
                    displayTypes.Add(DisplayMode.Floating);
                }

                if (viewMode == DisplayMode.Pinned.ToString())
                {
                    displayTypes.Add(DisplayMode.Pinned);
                }
            }
            return displayTypes.ToArray();
        }

        public static String GetMediaType(IInteraction interaction)
        {
            return HelperInteractionBarMediaType.GetMediaType(interaction);
        }

        /// <summary>
        /// Returns DisplayMode.Unknow for null or any string other than the exact names Floating or
        /// Pinned.
        /// </summary>
        public static DisplayMode ConvertToDisplayMode(String displayMode)
        {
            var dm = DisplayMode.Unknow;
            if (displayMode == DisplayMode.Floating.ToString())
            {
                dm = DisplayMode.Floating;
            }

            if (displayMode == DisplayMode.Pinned.ToString())
            {
                dm = DisplayMode.Pinned;
            }

            return dm;
        }
    }
}
