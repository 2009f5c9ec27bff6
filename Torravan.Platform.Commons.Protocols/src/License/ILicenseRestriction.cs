namespace Torravan.Platform.Commons.Protocols.License
{
    /// <summary>
    /// A licence rule: tells whether an action (the permission asked for) is allowed.
    /// </summary>
    public interface ILicenseRestriction
    {
        bool IsAllowed(ILicensePermission permission);
    }

    /// <summary>
    /// An action checked against the licence rules.
    /// </summary>
    public interface ILicensePermission
    {
    }
}
