/*
 * Serializable settings: mouse sensitivity 15 and angle limits from -360 to 360.
 */
using System;

[Serializable]
public class ButtonHorizontal
{
    public float mouseSensitivity = 15.0f;
    public float minimumAngle = -360.0f;
    public float maximumAngle = 360.0f;
}
