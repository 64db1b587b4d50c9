/*
 * Declares byte enums for person kinds (pedestrian, cop) and for cop behaviour states.
 */
using UnityEngine;

namespace PixelGTA.Scripts.ThirdPerson
{
    public enum PersonType : byte
    {
        Pedestrian,
        Cop
    }
}

namespace PixelGTA.Scripts
{
    public enum CopsBehaviour : byte
    {
        None,
        Searching,
        Hostile
    }
}
