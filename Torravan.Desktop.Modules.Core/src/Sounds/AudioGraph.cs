/*
 * Holds the COM objects of one DirectShow playback graph in public fields that DSPlayer.BuildGraph
 * fills in and DSPlayer's control and event code reads. Dispose runs CloseGraph, which releases
 * the renderer filters, the tee filter and the graph builder. It drops the interface fields
 * without releasing them separately.
 */
using System;
using System.Collections.Generic;
using DirectShowLib;

namespace Torravan.Desktop.Modules.Core.Sounds
{
	public class AudioGraph : IDisposable
	{

        /// <summary>
        /// Set to true by BuildGraph only after the graph is fully built. While it is true,
        /// BuildGraph returns early and does not rebuild.
        /// </summary>
        public bool _isCreated;
        public IFilterGraph2 _graphBuilder;
        public IFileSourceFilter _filterSource;
        /// <summary>
        /// These three lists run in parallel. Entry i of _audioControls is the same renderer as
        /// entry i here, cast to IBasicAudio, and entry i of _currentVolumes starts at 0.
        /// </summary>
        public List<IBaseFilter> _audioRenderers;
        public List<IBasicAudio> _audioControls;
        public List<int> _currentVolumes;
        public IBaseFilter _infinitePinFilter;
        public IMediaControl _mediaControl;
        public IMediaEventEx _mediaEventEx;
        public IMediaSeeking _mediaSeeking;
        public string _fileToPlay;

		public AudioGraph()
		{
		}

		#region IDisposable

        public void Dispose()
        {
            // Dispose the graph
            CloseGraph();
        }

		#endregion

        /// <summary>
        /// Calls Clear directly on the three lists, so they must already exist when this runs.
        /// _mediaControl, _mediaSeeking and _mediaEventEx are only nulled because BuildGraph
        /// obtains them by casting _graphBuilder, which is released once below.
        /// </summary>
        private void CloseGraph()
        {
            _isCreated = false;

            // Clear the graph
            foreach (IBaseFilter filter in _audioRenderers)
            {
                // Marshal.ReleaseComObject throws ArgumentException for objects that are not
                // runtime-callable wrappers, so each release is guarded by IsCOMObject.
                if (filter.GetType().IsCOMObject)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(filter);
            }
            if (_mediaControl != null)
                _mediaControl = null;
            if (_mediaEventEx != null)
                _mediaEventEx = null;
            if (_mediaSeeking != null)
                _mediaSeeking = null;

            _audioRenderers.Clear();
            _audioRenderers = null;
            _audioControls.Clear();
            _audioControls = null;
            _currentVolumes.Clear();
            _currentVolumes = null;
            if (_infinitePinFilter != null && _infinitePinFilter.GetType().IsCOMObject)
                System.Runtime.InteropServices.Marshal.ReleaseComObject(_infinitePinFilter);
            _infinitePinFilter = null;
            if (_graphBuilder != null && _graphBuilder.GetType().IsCOMObject)
                System.Runtime.InteropServices.Marshal.ReleaseComObject(_graphBuilder);
            _graphBuilder = null;
      }
	}
}
