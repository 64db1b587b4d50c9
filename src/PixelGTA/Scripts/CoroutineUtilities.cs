/*
 * Waits a delay in real time, unaffected by Time.timeScale, checking once per frame. A zero or
 * negative delay ends at once.
 */
using System.Collections;
using UnityEngine;

namespace PixelGTA.Scripts
{
	public static class CoroutineUtilities
	{
		public static IEnumerator WaitForRealTime(float delay)
		{
			float pauseEndTime = Time.realtimeSinceStartup + delay;
			while (Time.realtimeSinceStartup < pauseEndTime)
			{
				yield return 0;
			}
		}
	}
}
