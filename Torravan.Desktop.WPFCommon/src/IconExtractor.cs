/*
 * Asks the shell for a file-type icon by name alone and converts the native icon handle into a
 * frozen WPF image. The handle is always released, even if the conversion fails.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Torravan.Desktop.WPFCommon
{
    /// <summary>
    /// Gives the shell's icon for a file name (by its extension; the file need not exist).
    /// </summary>
    public static class IconExtractor
    {
        /// <summary>
        /// The fixed string sizes and the Unicode character set must match the native SHFILEINFO,
        /// or the struct size passed to SHGetFileInfo would be wrong.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        private const uint SHGFI_ICON = 0x100;
        private const uint SHGFI_LARGEICON = 0x0;
        private const uint SHGFI_SMALLICON = 0x1;
        /// <summary>
        /// With this flag, the shell takes the attributes given in the call instead of reading the
        /// disk. FILE_ATTRIBUTE_NORMAL presents the name as an ordinary file, so only its extension
        /// decides the icon.
        /// </summary>
        private const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x80;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// The icon the shell shows for fileName, large or small; null when it has none.
        /// </summary>
        public static ImageSource FindIconForFilename(string fileName, bool large)
        {
            SHFILEINFO info = new SHFILEINFO();
            uint flags = SHGFI_ICON | SHGFI_USEFILEATTRIBUTES | (large ? SHGFI_LARGEICON : SHGFI_SMALLICON);
            // A zero return means the call failed. The icon handle is checked as well, because an
            // image can only be built from a handle.
            if (SHGetFileInfo(fileName, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info), flags) == IntPtr.Zero || info.hIcon == IntPtr.Zero)
            {
                return null;
            }
            try
            {
                // The pixels are copied into the BitmapSource, so the icon handle can be destroyed
                // afterward. Freeze makes the image read-only and usable from other threads.
                BitmapSource source = Imaging.CreateBitmapSourceFromHIcon(info.hIcon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                source.Freeze();
                return source;
            }
            finally
            {
                // The caller of SHGetFileInfo owns the handle, so it is released here even when
                // the conversion throws.
                DestroyIcon(info.hIcon);
            }
        }
    }
}
