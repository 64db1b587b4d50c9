/*
 * Forwards every OnGUI call to the Reporter component on this object for drawing.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour
{
    private Reporter reporter;

	// Use this for initialization
	void Awake ()
    {
        reporter = gameObject.GetComponent<Reporter>();
    }

    void OnGUI()
    {
        reporter.OnGUIDraw();
    }
}
