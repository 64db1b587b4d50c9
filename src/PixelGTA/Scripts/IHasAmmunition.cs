using UnityEngine;
using PixelGTA.Scripts.ThirdPerson;

namespace PixelGTA.Scripts
{
    /// <summary>
    /// Interface with weapons that have ammunition
    /// </summary>
    public interface IHasAmmunition : IRefreshable
    {
        int CurrentAmmunition { get; }
        int TotalAmmunition { get; set; }
        System.Action UpdateInfo { get; set; }
        float Accuracy { get; set; }
        bool Reload();
    }
}
