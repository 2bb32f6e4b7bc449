namespace ValteTor.Core.License;

public enum LicenseStatus
{
    Evaluation,
    Full,
    Invalid,
    Trial
}

public enum VersionKind
{
    Vision,
    Free
}

/// <summary>
/// The licence the user entered (LicenseForm writes it as license.json).
/// </summary>
public class LicenseInfo
{
    public string Passphrase { get; set; } = string.Empty;
    public string Key { get; set; } = string.Empty;
}
