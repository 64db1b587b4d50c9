using UnityEngine;

namespace PixelGTA.Scripts.ThirdPerson
{
    /// <summary>
    /// Interface that restores the value to its default when called
    /// </summary>
    public interface IRefreshable
    {
        void Refresh();
    }
}
