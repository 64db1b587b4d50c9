/*
 * Shrinks child particle effects with their distance from the main camera. Every half second, each
 * playing system is restarted with a start size equal to its original size times one minus the
 * camera distance over the far clip plane. Systems pause when this renderer leaves view and resume
 * when it returns.
 */
using PixelGTA.Scripts;
using UnityEngine;


public class ScaleByDistance : MonoBehaviour
{
    [SerializeField] private Camera _cam;
    [SerializeField] private float[] _initSizes;
    [SerializeField] private ParticleSystem[] _systems;
    [SerializeField] private float _time;
    [SerializeField] private readonly float _period = .5f;


    private void Awake()
    {
        _cam = Camera.main;
        _systems = GetComponentsInChildren<ParticleSystem>();
        _initSizes = new float[_systems.Length];
        for (int i = 0; i < _systems.Length; i++)
        {
            _initSizes[i] = _systems[i].startSize;
        }
    }

    private void Update()
    {
        _time += Time.deltaTime;
        if (_time > _period)
        {
            for (int i = 0; i < _systems.Length; i++)
            {
                if (!_systems[i].isPlaying)
                {
                    continue;
                }
                _systems[i].Stop();
                // Scales from the size recorded in Awake, so repeated passes never compound; for
                // example, size 2 at distance 250 with farClipPlane 1000 gives 2 × 0.75 = 1.5, and
                // the factor reaches 0 at the far plane and goes negative beyond it.
                _systems[i].startSize = _initSizes[i]*
                                        (1 - Vector3.Distance(_cam.transform.position, transform.position)/
                                        _cam.farClipPlane);
                _systems[i].Play();
            }
            _time = 0;
        }
    }

    /// <summary>
    /// OnBecameInvisible and OnBecameVisible need a Renderer on this object.
    /// </summary>
    private void OnBecameInvisible()
    {
        for (int i = 0; i < _systems.Length; i++)
        {
            if (_systems[i].isPlaying)
            {
                _systems[i].Pause();
            }
        }
    }

    private void OnBecameVisible()
    {
        for (int i = 0; i < _systems.Length; i++)
        {
            if (_systems[i].isPaused)
            {
                _systems[i].Play();
            }
        }
    }

    public static void Rescale(ParticleSystem system)
    {
        if (!system.isPlaying)
        {
            return;
        }
        system.Stop();
        // Unlike Update, this multiplies the current start size, so each call on a playing system
        // shrinks it further.
        system.startSize*= 1 - Vector3.Distance(Camera.main.transform.position, system.transform.position)/
                                Camera.main.farClipPlane;
        system.Play();
    }
}
