 /// <summary>
 /// Mesh hiding.
 /// </summary>
 using System;
 using UnityEngine;
 
 [Serializable]
 public class MeshHiding
 {
     /// <summary>
     /// Enable mesh hiding.
     /// </summary>
     public bool enableMeshHiding = false;
 
     /// <summary>
     /// The mesh hiding distance.
     /// </summary>
     public float MeshHideDistance = 0.5f;
 
     /// <summary>
     /// The mesh object.
     /// </summary>
     public GameObject meshObject;
 
     /// <summary>
     /// Enabling will make all of the mesh objects under "Mesh Object" invisible.
     /// </summary>
     public bool hideAllChildMesh = true;
 }
