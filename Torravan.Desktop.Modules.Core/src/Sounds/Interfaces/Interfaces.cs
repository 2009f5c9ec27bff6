/*
 * Declares two structs with sequential layout and 4-byte packing so that they marshal with fixed
 * field order and alignment. PropertyKey pairs a format GUID with a property ID, and Blob pairs a
 * length with a pointer to data.
 */
using System;
using System.Runtime.InteropServices;

namespace Torravan.Desktop.Modules.Core.Sounds.Interfaces
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
    public struct PropertyKey
    {
        public Guid formatId;
        public Int32 propertyId;

        // Construct a PropertyKey object
        public PropertyKey(Guid formatId, Int32 propertyId)
        {
            this.formatId = formatId;
            this.propertyId = propertyId;
        }
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
    internal struct Blob
    {
        public Int32 Length;
        public IntPtr Data;

        private void FixCS0649()
        {
            Length = 0;
            Data = IntPtr.Zero;
        }
    };
}
