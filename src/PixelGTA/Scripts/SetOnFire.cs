/*
 * When a collider on the damageable layer leaves this trigger while the fire particle system is
 * playing, sets that object on fire through its HPHandler with the configured damage and duration.
 */
using UnityEngine;


namespace PixelGTA.Scripts
{
    [RequireComponent(typeof(ParticleSystem))]
    public class SetOnFire : MonoBehaviour
    {
        [SerializeField] private ParticleSystem _fire;
        [SerializeField] private float _fireDamage;
        [SerializeField] private float _fireDuration;


        private void Start()
        {
            _fire = GetComponent<ParticleSystem>();
        }

        private void OnTriggerExit(Collider col)
        {
            if (col.gameObject.layer == StaticMethods.DamagableLayer && _fire.isPlaying)
            {
                // The HPHandler must be on the collider's own object.
                col.GetComponent<HPHandler>().SetOnFire(_fireDamage, _fireDuration);
            }
        }
    }
}
