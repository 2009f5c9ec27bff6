namespace Torravan.Enterprise.Services.Model
{
    /// <summary>
    /// Current and maximum number of interactions of one media.
    /// </summary>
    public interface IMediaCapacityInfo
    {
        int MediaCapacity { get; }

        int MediaMaxCapacity { get; }
    }
}
