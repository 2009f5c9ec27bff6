// Plain stand-in for the DirectShowLib calls the sound player makes (device listing, filter
// graph, pins, media control). There is no DirectShow here: no device is ever listed, and a
// filter graph refuses every operation with E_NOTIMPL.
using System;
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib
{
  public enum PinDirection { Input, Output }

  public enum EventCode { Complete = 0x01, ErrorAbort = 0x03, ErrorStPlaying = 0x08, ErrorAbortEx = 0x45 }

  [Flags]
  public enum AMSeekingSeekingFlags { NoPositioning = 0, AbsolutePositioning = 1 }

  public static class FilterCategory
  {
    public static readonly Guid AudioRendererCategory = new Guid("E0F158E1-CB04-11D0-BD4E-00A0C911CE86");
  }

  public class DsLong
  {
    /// <summary>
    /// The value is dropped here, whereas DirectShowLib's DsLong keeps it and converts back to a
    /// long.
    /// </summary>
    public DsLong(long value) { }
  }

  public interface IPin
  {
    int QueryDirection(out PinDirection pPinDir);
    int ConnectedTo(out IPin ppPin);
    int Disconnect();
  }

  public interface IEnumPins
  {
    int Next(int cPins, IPin[] ppPins, IntPtr pcFetched);
    int Reset();
  }

  public interface IBaseFilter
  {
    int EnumPins(out IEnumPins ppEnum);
  }

  public interface IFileSourceFilter { }

  public interface IBasicAudio { }

  public interface IFilterGraph2
  {
    int AddFilter(IBaseFilter pFilter, string pName);
    int RemoveFilter(IBaseFilter pFilter);
    int Connect(IPin ppinOut, IPin ppinIn);
    int RenderFile(string lpcwstrFile, string lpcwstrPlayList);
  }

  public interface IMediaControl
  {
    int Run();
    int Pause();
    int Stop();
  }

  public interface IMediaSeeking
  {
    int GetPositions(out long pCurrent, out long pStop);
    int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop, AMSeekingSeekingFlags dwStopFlags);
  }

  public interface IMediaEventEx
  {
    int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, int msTimeout);
    int FreeEventParams(EventCode lEvCode, IntPtr lParam1, IntPtr lParam2);
    int SetNotifyWindow(IntPtr hwnd, int lMsg, IntPtr lInstanceData);
  }

  public class FilterGraph : IFilterGraph2
  {
    private const int E_NOTIMPL = unchecked((int)0x80004001);

    public int AddFilter(IBaseFilter pFilter, string pName) { return E_NOTIMPL; }
    public int RemoveFilter(IBaseFilter pFilter) { return E_NOTIMPL; }
    public int Connect(IPin ppinOut, IPin ppinIn) { return E_NOTIMPL; }
    public int RenderFile(string lpcwstrFile, string lpcwstrPlayList) { return E_NOTIMPL; }
  }

  public static class DsFindPin
  {
    /// <summary>No filter has pins here.</summary>
    public static IPin ByDirection(IBaseFilter vSource, PinDirection vDir, int iIndex) { return null; }
  }

  public class DsDevice : IDisposable
  {
    public string Name { get; }
    public Guid ClassID { get; }
    public string DevicePath { get; }
    public IMoniker Mon { get; }

    /// <summary>Lists no device.</summary>
    public static DsDevice[] GetDevicesOfCat(Guid filterCategory) { return new DsDevice[0]; }

    /// <summary>
    /// Always returns null here, whereas DirectShowLib reads the named property from the device's
    /// property bag.
    /// </summary>
    public string GetPropBagValue(string sPropName) { return null; }

    /// <summary>
    /// Empty here, whereas DirectShowLib's Dispose releases the device moniker.
    /// </summary>
    public void Dispose() { }
  }
}
