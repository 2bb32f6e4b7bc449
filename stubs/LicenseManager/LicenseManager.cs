/*
 * Stand-in for the maker's licence check, which cannot be had here. It refuses every licence: no
 * key is valid, so the program never passes its licence gate with this stand-in.
 */
namespace ValteTor.Core.License;

public static class LicenseManager
{
    public static LicenseStatus GetLicenseStatus(VersionKind version, LicenseInfo licenseInfo)
    {
        return LicenseStatus.Invalid;
    }
}
