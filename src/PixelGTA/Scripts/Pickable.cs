/*
 * A spinning pickup: when an object tagged Player collides with it, it either adds Resource to
 * GameData.Points or adds Resource to the reserve of each of the player's weapons that matches
 * WeaponType and has ammunition. It then returns itself through its SpawnHandler's holder.
 */
using UnityEngine;


namespace PixelGTA.Scripts
{
    [RequireComponent(typeof(SpawnHandler))]
    public class Pickable : MonoBehaviour
    {
        private Rigidbody _rigidbody;
        private SpawnHandler _sh;
        public int Resource;
        public PickableType Type;
        public float RotationSpeed = .1f;
        public WeaponHandler.WeaponType WeaponType = WeaponHandler.WeaponType.Automat;


        private void Start()
        {
            _sh = GetComponent<SpawnHandler>();
            _rigidbody = GetComponent<Rigidbody>();
        }

        private void Update()
        {
            // Needs a Rigidbody on the same object; torque about the object's up axis is added
            // every frame.
            _rigidbody.AddTorque(transform.up*RotationSpeed);
        }

        private void OnCollisionEnter(Collision col)
        {
            GameObject colObject = col.gameObject;
            if (colObject.tag != "Player")
            {
                return;
            }

            switch (Type)
            {
                case PickableType.Money:
                    GameData.Points += Resource;
                    break;
                case PickableType.Ammo:
                    var weapons = colObject
                        .GetComponent<ThirdPerson.PersonHandler>()
                        .Weapons;
                    for (int i = 0; i < weapons.Count; i++)
                    {
                        var gunHandler = weapons[i] as IHasAmmunition;
                        // Each matching weapon receives the full Resource, so two matching guns
                        // each gain it.
                        if (gunHandler != null && weapons[i].Type == WeaponType)
                        {
                            gunHandler.TotalAmmunition += Resource;
                        }
                    }
                    break;
            }

            // Despawns for every Type, including any type the switch does not handle.
            _sh.Holder.Despawn(gameObject, false);
        }
    }
}
