using System;

/// <summary>
/// Menu events: the ship leaves the hangar for a mission.
/// </summary>
public static class MenuEvents
{
    public static event Action LaunchShipEvent;

    public static void LaunchShip() => LaunchShipEvent?.Invoke();
}
