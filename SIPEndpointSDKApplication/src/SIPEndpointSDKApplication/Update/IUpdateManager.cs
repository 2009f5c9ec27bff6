namespace SIPEndpointSDKApplication.Update
{
    /// <summary>
    /// Updates a network-deployed copy of the application.
    /// </summary>
    public interface IUpdateManager
    {
        void CheckAndUpdate();

        void Restart();
    }
}
