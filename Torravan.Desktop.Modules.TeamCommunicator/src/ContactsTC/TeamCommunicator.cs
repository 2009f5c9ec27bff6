using System;

namespace Torravan.Desktop.Modules.TeamCommunicator.ContactsTC
{
    /// <summary>
    /// Drawing flags for shell image lists; members are single bits and can be combined.
    /// </summary>
    [Flags]
    public enum ImageListDrawItemConstants
    {
        None = 0x0,
        IldTransparent = 0x00000001,
        IldBlend25 = 0x00000002,
        IldSelected = 0x00000004,
        IldMask = 0x00000010,
        IldImage = 0x00000020,
        IldRop = 0x00000040,
        /// <summary>
        /// Keeps the alpha channel of the destination image.
        /// </summary>
        IldPreserveAlpha = 0x00001000,  //This preserves the alpha channel in dest
        /// <summary>
        /// Scales the image to the given size instead of clipping it.
        /// </summary>
        IldScale = 0x00002000,   //Causes the image to be scaled to cx, cy instead of clipped
        IldDpiScale = 0x00004000
    }

    /// <summary>
    /// Image list drawing states; ILS_NORMAL is zero, so it adds nothing when combined.
    /// </summary>
    [Flags]
    public enum ImageListDrawStateConstants
    {
        ILS_NORMAL = 0x00000000,
        ILS_GLOW = 0x00000001,  //The color for the glow effect
        ILS_SHADOW = 0x00000002,  //The color for the shadow effect
        ILS_SATURATE = 0x00000004,  //The icon should be saturated
        ILS_ALPHA = 0x00000008 //The color for the alpha value
    }

    /// <summary>
    /// Size classes of the system image list; the values are not contiguous, as jumbo is 4.
    /// </summary>
    public enum SysImageListSize
    {
        largeIcons = 0,
        smallIcons = 1,
        extraLargeIcons = 2,
        jumbo = 4
    }

    /// <summary>
    /// Shell icon state flags; Normal is zero and adds nothing when combined.
    /// </summary>
    [Flags]
    public enum ShellIconStateConstants
    {
        ShellIconStateNormal = 0x00000000,
        ShellIconStateLinkOverlay = 0x00008000,
        ShellIconStateSelected = 0x00010000,
        ShellIconStateOpen = 0x00000002,
        ShellIconAddOverlays = 0x00000020
    }

    /// <summary>
    /// Actions an agent can start on a directory entry.
    /// </summary>
    public enum TeamCommunicatorAction
    {
        None,
        MakeIM,
        MakeCall,
        InitTransfer,
        SingleStepTransfer,
        InitConference,
        SingleStepConference,
        AddToFavorites,
        ModifyToFavorites,
        RemoveFromFavorites,
        CreateNewOutboundEmail
    }

    /// <summary>
    /// Tells internal contacts apart from external ones.
    /// </summary>
    public enum TypeLabelContact
    {
        InternalContact,
        ExternalContact
    }
}
