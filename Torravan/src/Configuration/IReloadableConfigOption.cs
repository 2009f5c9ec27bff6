namespace Torravan.Configuration
{
    /// <summary>
    /// Option that PsdkCustomization rereads when the application configuration file changes.
    /// </summary>
    public interface IReloadableConfigOption
    {
        string Key { get; }

        void Reload();

        void SetCustomValue(string newCfgValue);
    }

    public interface IRestoreDefaultValueSupport
    {
        void RestoreToDefault();
    }

    public delegate T ConvertPropertyValueFunction<T>(string value);

    public delegate string ConvertToStringFunction<T>(T value);

    /// <summary>
    /// Which network traffic the connection writes to its log. Read and Write are the names the
    /// socket code checks; they are the same flags as Input and Output.
    /// </summary>
    [System.Flags]
    public enum LogNetworkTraffic
    {
        None = 0,
        Input = 1,
        Output = 2,
        All = Input | Output,
        Read = Input,
        Write = Output
    }
}
