using UnityEngine;
using System.Collections.Generic;
using System;

 /// <summary>
 /// Line of Sight camera Fading.
 /// This component will look for obstructions that are visibly overlapping the player 
 /// and fade the material of those obstructions temporarily
 ///
 /// 1) Detects when an object is between the player and the camera
 /// 2) "Fades" object so that player may see themself.
 /// 3) Fade is based on the player's 2d pixel position; only objects that block 
 /// the player's body will be faded; the player's peripheral field of vision never changes
 /// 
 /// Shaders that work include the Base Unity Transparent/Diffuse shader
 /// </summary>
 [System.Serializable]
 public class MCLOSFade : MonoBehaviour
 {
     /// <summary>
     /// The desired opacity of the faded objects
     /// By default it's set to 0.20 so that there's a slight glimpse
     /// of the obstruction
     /// </summary>
     public float fadeOutAlpha = 0.2f;
     /// <summary>
     /// The fade layer.  Set this so that the fade layer is 
     /// different from the default "Player" layer
     /// </summary>
     public LayerMask fadeLayer;
     /// <summary>
     /// The fade shader string.
     /// By default it's the Diffuse Transparent shader
     /// </summary>
     public string fadeShader = "Transparent/Diffuse";
 
     //private variables
     private MasterCameraCS camController;
     private RaycastHit[] fadeHits;
     private List<Collider> fadeHitCollider;
     private List<Renderer> fadeHitRenderer;
     private List<Shader> fadeHitShader;
     private List<float> fadeHitShaderAlpha;
 
     public virtual void Awake()
     {
         camController = GetComponent<MasterCameraCS>();
         fadeHitCollider = new List<Collider>();
         fadeHitRenderer = new List<Renderer>();
         fadeHitShader = new List<Shader>();
         fadeHitShaderAlpha = new List<float>();
         //add the fading layer to the mixture so that the obstructions are detected
         camController.collisionLayerMask = fadeLayer.value | camController.collisionLayerMask.value;
     }

     
     public virtual void Update()
     {
         //get the direction from the camera towards the player
         Vector3 dir = (camController.rotationObject.transform.position) - camController.cam.transform.position;
 
         //draw a green trail so we can verify where the ray was sent in the Scene tab
         Debug.DrawRay(camController.cam.transform.position, dir, Color.green);
 
         //get all targets in this direcion and restrict them to the fade layer
         fadeHits = Physics.RaycastAll(camController.cam.transform.position, dir, dir.magnitude, fadeLayer.value);

         //examine our collider list to see if we need to revert the shader
         if (fadeHitCollider.Count > 0)
         {
             for (int i = fadeHitCollider.Count; i > 0; i--)
             {
                 int j = i - 1;
                 //each entry returns its own renderer, which is gone if the obstruction was destroyed
                 Renderer _renderer = fadeHitRenderer[j];

                 if (_renderer)
                 {
                     //return this object
                     _renderer.material.shader = fadeHitShader[j];
                     //check if this material has a color
                     if (_renderer.material.HasProperty("_Color"))
                     {
                         //get the color for this object
                         Color _color = _renderer.material.color;
                         //reassign the returning color with a the original color alpha
                         _renderer.material.color = new Color(_color.r, _color.g, _color.b, fadeHitShaderAlpha[j]);
                     }
                 }

                 //remove this entry from our lists
                 fadeHitShader.RemoveAt(fadeHitShader.Count - 1);
                 fadeHitShaderAlpha.RemoveAt(fadeHitShaderAlpha.Count - 1);
                 fadeHitCollider.RemoveAt(fadeHitCollider.Count - 1);
                 fadeHitRenderer.RemoveAt(fadeHitRenderer.Count - 1);
             }
         }

         //change the opacity of any objects that were hit
         foreach (RaycastHit _rayCastHit in fadeHits)
         {
             List<Renderer> renderers = new List<Renderer>();
             if (_rayCastHit.collider.GetComponent<Renderer>()) renderers.Add(_rayCastHit.collider.GetComponent<Renderer>());

             if (renderers.Count == 0)
             {
                 Component[] rends = _rayCastHit.collider.gameObject.GetComponentsInChildren(typeof(Renderer));
                 for (int j = 0; j < rends.Length; j++) renderers.Add((Renderer)rends[j]);
             }
 
             for (int j = 0; j < renderers.Count; j++)
             {
                 //don't modify if it's already the faded shader
                 if (renderers[j].material.shader.name == fadeShader) if (renderers[j].material.color.a == fadeOutAlpha) continue;
                 //add to our "currently fading" collection
                 fadeHitCollider.Add(_rayCastHit.collider);
                 fadeHitRenderer.Add(renderers[j]);
                 //store the previous shader
                 if (renderers[j])
                 {
                     fadeHitShader.Add(renderers[j].material.shader);
                     if (renderers[j].material.HasProperty("_Color")) fadeHitShaderAlpha.Add(renderers[j].material.color.a);
                     else fadeHitShaderAlpha.Add(1);
                     //apply fading shader to the objects
                     renderers[j].material.shader = Shader.Find(fadeShader);
                     //remove opacity
                     Color _color = renderers[j].material.color;
                     renderers[j].material.color = new Color(_color.r, _color.g, _color.b, fadeOutAlpha);
                 }
             }
         }

     }
 }
