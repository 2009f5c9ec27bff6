/*
 * Keeps an image scale ratio between 1 and 5 inclusive; ApplyImageSizeRatio stores the ratio
 * through the property setter and reports whether it was accepted.
 */
using System.Windows;
using System.Windows.Controls;



using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Infrastructure.ImageSize
{
    internal class ImageSizeManager : IImageSizeManager
    {
        #region Members

        private double currentImageSizeRatio = 1.0;
        private readonly ILogger log;
        private readonly IUnityContainer container;
        #endregion

        public ImageSizeManager(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("ImageSizeManager");
            this.log.Debug("ImageSizeManager()");
        }

        public double CurrentImageSizeRatio
        {
            get { return currentImageSizeRatio; }
            private set
            {
                // Out-of-range values are dropped silently and the previous ratio stays, for
                // example 6 leaves 1.0 in place at start.
                if (value < 1 || value > 5)
                    return;

                currentImageSizeRatio = value;
                log.InfoFormat("[.ImageSizeRatio.] new Ration {0}", currentImageSizeRatio);
            }
        }

        public bool ApplyImageSizeRatio(double ratio)
        {
            CurrentImageSizeRatio = ratio;
            // False means the ratio was outside 1 to 5 and was not stored.
            return CurrentImageSizeRatio == ratio;
        }
    }
}
