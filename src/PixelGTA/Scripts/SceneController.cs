/*
 * Pauses by showing PauseCanvas and setting the time scale to zero. Restart unpauses first so the
 * reloaded scene runs at normal speed, then resets GameData, optionally clearing it, and reloads
 * the current scene.
 */
using UnityEngine;


namespace PixelGTA.Scripts
{
    public class SceneController : Singleton<SceneController>
    {
        public GameObject PauseCanvas;


        public void Restart(bool clearData)
        {
            Pause(false);
            GameData.Instance.Reset(clearData);
            Application.LoadLevel(Application.loadedLevelName);
        }

        public void Pause(bool pause)
        {
            PauseCanvas.SetActive(pause);
            Time.timeScale = pause ? 0f : 1f;
        }
    }
}
