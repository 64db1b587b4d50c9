/*
 * Shows a loading screen. It loads SceneName in the background from Start and turns the loading
 * image 45 degrees about its own centre every 0.2 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadLevelAsync : MonoBehaviour
{
    private AsyncOperation _ao;
    public Image LoadingImage;
    public string SceneName;
    private float _waitTime;

    // Use this for initialization
    private void Start()
    {
        StartCoroutine(LoadNextLevelAsync());
    }

    // Update is called once per frame
    private void Update()
    {
        _waitTime += Time.deltaTime;

        // Time accumulates across frames, so the image turns in steps rather than smoothly.
        if (_waitTime < 0.2f)
        {
            return;
        }

        LoadingImage.transform.RotateAround(LoadingImage.transform.position, Vector3.back, 45);

        _waitTime = 0;
    }

    private IEnumerator LoadNextLevelAsync()
    {
        _ao = Application.LoadLevelAsync(SceneName);
        yield return _ao;
    }
}
