using System;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Security;

/// <summary>
/// The studio location the user logged on to. It is set by ZalnoRoAuthentication at logon and
/// cleared at logoff; criteria read it through CurrentLocationId().
/// </summary>
public static class ZalnoRoSecuritySystem
{
    private static Location currentLocation;
    private static Guid? currentLocationId;

    /// <summary>
    /// The Oid of the current location, or null when nobody is logged on.
    /// </summary>
    public static Guid? CurrentLocationId => currentLocationId;

    public static Location CurrentLocation => currentLocation;

    public static void SetCurrentLocation(Location location)
    {
        currentLocation = location;
        currentLocationId = location?.Oid;
    }
}
