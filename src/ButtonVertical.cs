/*
 * Serializable settings: mouse sensitivity 15 and narrower angle limits from -60 to 60.
 */
using System;

[Serializable]
public class ButtonVertical
{
    public float mouseSensitivity = 15.0f;
    public float minimumAngle = -60;
    public float maximumAngle = 60;
}
