using System;
using UnityEngine;

 /// <summary>
 /// MasterCamera: Zoom Component
 /// With Toggle First Person viewing and Camera Collision Detection, Mesh Hiding added
 /// </summary>
[System.Serializable]
 public class MCScroll : MonoBehaviour
 {
    private bool activateFPS;
    private float setDistance;

     /// <summary>
     /// Enable Mouse Wheel Scrolling.
     /// </summary>
     public bool enableWheelScrolling = true;

     /// <summary>
     /// Enables the camera collision.
     /// </summary>
     public bool enableCameraCollision = false;

     /// <summary>
     /// The speed.
     /// </summary>
     public float Speed = 0.5f;

     /// <summary>
     /// The limit inner.
     /// </summary>
     public float LimitInner = 0;

     /// <summary>
     /// The limit outer.
     /// </summary>
     public float LimitOuter = 15;

    /// <summary>
    /// The Mesh Hiding settings.
    /// </summary>
    public MeshHiding meshHiding = new MeshHiding();

    /// <summary>
    /// The ToggleDistance settings.
    /// </summary>
    public ToggleDistance toggleDistance = new ToggleDistance();

    private MasterCameraCS mc;

    private Component[] rends;

     public virtual void Awake()
     {
         mc = GetComponent<MasterCameraCS>();
     }

     public virtual void Update()
     {

        //Set distance to override wheel zoom & camera colision detection when toggled
        if (toggleDistance.enableToggleDistance) if (Input.GetKeyDown(toggleDistance.FPSKeyInput)) activateFPS = !activateFPS;

        //Mouse Wheel Scrolling
        if (enableWheelScrolling) 
        {
            //Forward
            if ((Input.GetAxis("Mouse ScrollWheel") > 0) && (mc.preferredDistance >= LimitInner))
             {
                mc.preferredDistance -= Speed;
             }
            //Backwards
            else if ((Input.GetAxis("Mouse ScrollWheel") < 0) && (mc.preferredDistance < LimitOuter))
             {
                mc.preferredDistance += Speed;
             }
            //Ensure Minimum Value
            if (mc.preferredDistance < LimitInner) mc.preferredDistance = LimitInner;
        }

        //Update Camera Colliders
        if (enableCameraCollision)
        {
            bool hideMesh = false;
            Vector3 colliderDir = new Vector3();
            RaycastHit collideHit = new RaycastHit();
            float setColideDistance = LimitOuter;
            for (int i = 0; i < mc.cameraColliders.Length; i++)
            {
                //Subtract rotationObject.transform.rotation from camera collider transform rotation to get the direction vector
                colliderDir = mc.cameraColliders[i].transform.position - mc.rotationObject.transform.position;
                Debug.DrawRay(mc.rotationObject.transform.position, colliderDir, Color.red);

                //Do raycast to see if we hit something
                if (Physics.Raycast(mc.rotationObject.transform.position, colliderDir, out collideHit, LimitOuter, mc.collisionLayerMask.value))
                {
                    //If we hit something at a shorter distance, adjust to that object
                    if (setColideDistance > collideHit.distance) setColideDistance = collideHit.distance;
                    hideMesh = true;
                }
            }
            //Minimum Collider based on zoom level
            if (hideMesh && setColideDistance < mc.preferredDistance) setDistance = setColideDistance; else setDistance = mc.preferredDistance;
        }
        //Don't adjust distance if camera collision is turned off.
        else setDistance = mc.preferredDistance;
        //Reset if outside of Inner Limit
        if (setDistance < LimitInner) setDistance = LimitInner;

        if (activateFPS) setDistance = toggleDistance.FPSDistance;
        //Change the scroll axis offset
        mc.scroller.transform.localPosition = new Vector3(mc.scroller.transform.localPosition.x, mc.scroller.transform.localPosition.y, Mathf.Lerp(Mathf.Abs (mc.scroller.transform.localPosition.z), setDistance, 0.5f) * -1);

        //Mesh Hiding - hide mesh when it gets within a set distance to the camera
        if (meshHiding.enableMeshHiding) 
        {
         if(mc.scroller.transform.localPosition.z > meshHiding.MeshHideDistance * -1)
         {
             if (meshHiding.hideAllChildMesh) 
             {
                 rends = meshHiding.meshObject.GetComponentsInChildren(typeof(Renderer));
         
                 //Disable mesh renderer of all child objects
                 for (int i = 0; i < rends.Length; i++) rends[i].GetComponent<Renderer>().enabled = false;
             }
             else meshHiding.meshObject.GetComponent<Renderer>().enabled = false; 
         }
         else 
         {
             if (meshHiding.hideAllChildMesh) 
             {        
                 rends = meshHiding.meshObject.GetComponentsInChildren(typeof(Renderer));
                 //Enable mesh renderer of all child objects
                 for (int i = 0; i < rends.Length; i++) rends[i].GetComponent<Renderer>().enabled = true;
         }
             else meshHiding.meshObject.GetComponent<Renderer>().enabled = true; 
         }
        }
     }
}
