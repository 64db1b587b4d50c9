 /// <summary>
 /// Toggle FPS distance settings.
 /// </summary>
 using System;
 
 [Serializable]
 public class ToggleDistance
 {
     /// <summary>
     /// Enable toggle distance.
     /// </summary>
     public bool enableToggleDistance = true;
 
    /// <summary>
    /// Lock distance when toggled.
    /// </summary>
    public bool lockDistanceWhenToggled;
 
     /// <summary>
     /// The FPS key input.
     /// </summary>
     public string FPSKeyInput = "g";
 
     /// <summary>
     /// The FPS distance.
     /// </summary>
     public float FPSDistance;
 }
