/*
 * Declares enums for waypoint kinds (pedestrian, vehicle) and pickup kinds (money, ammo).
 */
using UnityEngine;

namespace PixelGTA.Scripts
{
    public enum WayPointType
    {
        Pedestrian,
        Vehicle
    }

    public enum PickableType
    {
        Money,
        Ammo
    }
}
