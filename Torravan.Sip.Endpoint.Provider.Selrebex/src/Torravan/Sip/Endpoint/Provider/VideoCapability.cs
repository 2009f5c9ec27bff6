/*
 * Plain record of frame width, height, frame rate and raw render format.
 */
using System;

namespace Torravan.Sip.Endpoint.Provider
{
    public class VideoCapability
    {
        public Int32 width;
        public Int32 height;
        public Int32 fps;
        public VideoRenderFormat raw;
    }
}
