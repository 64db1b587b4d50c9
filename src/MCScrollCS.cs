/*
 * Sets the camera distance each frame by writing the local z of the MasterCameraCS scroller. When
 * collision is on, rays toward the camera colliders find the nearest obstacle, which replaces the
 * preferred distance if it is nearer. The result is held at LimitInner or more, and the scroller
 * eases toward it. The new z then decides whether the mesh's renderers are switched off or back
 * on.
 */
using UnityEngine;

/// <summary>
/// Simple camera distance handling with optional collision and mesh hiding.
/// </summary>
[RequireComponent(typeof(MasterCameraCS))]
public class MCScrollCS : MonoBehaviour {

    public bool EnableWheelScrolling = true;		//	Enable wheel scrolling
    /// <summary>
    /// Also caps each collision ray, so obstacles beyond this distance never pull the camera in.
    /// </summary>
    public float LimitOuter = 15f;					//	Limit for camera scrolling
    public float Speed = 0.5f;						// 	Camera Scrolling Speed
    public MeshHiding meshHiding = new MeshHiding ();
    private MasterCameraCS _mc;
    private bool _activateFps;
    public bool EnableCameraCollision;
    /// <summary>
    /// Floor applied after the collision step, so a very close hit still leaves the camera this far
    /// away.
    /// </summary>
    public float LimitInner;
    private float _setDistance;
    private Component[] _rends;

    /// <summary>
    /// Grab components and store them.
    /// </summary>
    void Awake () {

        _mc = GetComponent<MasterCameraCS>();

    }

    void Update () {

        if (EnableCameraCollision)
        {

            bool blockage = false;

            // Starts at the ray length so any hit is shorter; only the nearest hit over all
            // colliders survives.
            float travel = LimitOuter;
            for (int cc = 0; cc < _mc.cameraColliders.Length; cc++)
            {

                Vector3 rayDirC = _mc.cameraColliders[cc].transform.position - _mc.rotationObject.transform.position;
                RaycastHit hitDistance;

                // Rays run from the rotation object toward each collider, so anything between
                // pivot and collider shortens the distance.
                if (Physics.Raycast(_mc.rotationObject.transform.position, rayDirC, out hitDistance, LimitOuter, _mc.collisionLayerMask))
                {

                    if (travel > hitDistance.distance)
                    {

                        travel = hitDistance.distance;

                    }

                    blockage = true;

                }

            }

            // A hit farther than preferredDistance is ignored: with preferred 5, a hit at 8 keeps
            // 5 and a hit at 3 gives 3.
            if (blockage && travel < _mc.preferredDistance)
            {

                _setDistance = travel;

            }
            else
            {

                _setDistance = _mc.preferredDistance;

            }

        } else
        {

            _setDistance = _mc.preferredDistance;

        }

        if (_setDistance < LimitInner)
        {

            _setDistance = LimitInner;

        }

        // Moves half the remaining gap per frame and negates it so the camera sits behind the
        // pivot: z -10 with target 4 gives 7, so z becomes -7.
        _mc.scroller.transform.localPosition = new Vector3(_mc.scroller.transform.localPosition.x, _mc.scroller.transform.localPosition.y, Mathf.Lerp (Mathf.Abs (_mc.scroller.transform.localPosition.z), _setDistance, 0.5f) * -1f);
            
        // 	Assigned distance is Lerped and Set to Scroller.
        //	Camera will travel to scroller at Lerped Speed.

		// Hide character when camera close to the player.
		if (meshHiding.EnableMeshHiding) {

			// If current distance smaller than assigned Mesh Hide Distance.
			if (_mc.scroller.transform.localPosition.z > meshHiding.MeshHideDistance * -1f) {

				// If hide all child meshes enabled, disable them all.
				if (meshHiding.HideAllChildMesh) {

					// Fetched again every frame and includes MeshObject's own renderer, so
					// children added later are hidden too.
					_rends = meshHiding.MeshObject.GetComponentsInChildren<Renderer> ();

					for (int i = 0; i < _rends.Length; i++) {
						
                        _rends[i].GetComponent<Renderer>().enabled = false;

                    }

                // Otherwise, disable main mesh only.    
                } else {

					// Only MeshObject's own Renderer is switched; its children keep their state.
					meshHiding.MeshObject.GetComponent<Renderer> ().enabled = false;

				}

                //	Otherwise, enable mesh objects.
            } else {

			    // If full mesh hiding enabled, enable all childmesh objects.
			    if (meshHiding.HideAllChildMesh) {

					_rends = meshHiding.MeshObject.GetComponentsInChildren<Renderer> ();

					for (int i = 0; i < _rends.Length; i++) {
						
                        _rends[i].GetComponent<Renderer>().enabled = true;

                    }

                // Otherwise, just enable main mesh object.
                } else {

					meshHiding.MeshObject.GetComponent<Renderer> ().enabled = true;

				}

            }

        }

    }

	/// <summary>
	/// Camera will be close to player when this enabled and disabled.
	/// </summary>
	public class ToggleDistance {

		public bool EnableToggleDistance = true;				// 	Enable Toggle FPS
		public string FpsKeyInput = "g";						// 	Toggle FPS Key
		public float FpsDistance;								// 	FPS Distance
		public bool LockDistanceWhenToggled;					//	Locks Orbit And Limit(Inner Outer) Distances, Camera Distance Won't be Changed When Toggled
	}

	/// <summary>
	/// Mesh object will be hides when camera get in certain distance.
	/// </summary>
	[System.Serializable]
	public class MeshHiding {

		public bool EnableMeshHiding = false;					// 	Enables Mesh Hiding
		public GameObject MeshObject;							// 	Mesh Object
		public bool HideAllChildMesh = true;					// 	Search and hides all mesh objects attached as child objects
		/// <summary>
		/// Compared with the negated local z: at 0.5, a z of -0.3 hides the mesh.
		/// </summary>
		public float MeshHideDistance = 0.5f;					//  Distance

	}

}
