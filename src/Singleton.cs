/*
 * Lazily found singleton. Instance returns the scene's existing T, or else creates a persistent
 * GameObject holding one. It returns null once any instance of this T is destroyed, until another
 * Awake clears the flag. Static fields are separate for each T.
 */
using UnityEngine;

/// <summary>
/// An instantiatable singleton.
/// </summary>
public class Singleton<T>: MonoBehaviour where T: MonoBehaviour
{
	private static T _instance;

	protected static bool ApplicationIsQuitting = false;

	private static readonly object Lock = new object();
	
	/// <summary>
	/// Access singleton instance through this property.
	/// </summary>
	public static T Instance
	{
		get
		{
			if (ApplicationIsQuitting) 
			{
				return null;
			}
			
			lock(Lock)
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<T>();
					
					// With duplicates, logs an error and returns the first one found.
					if (FindObjectsOfType(typeof(T)).Length > 1)
					{
						Debug.LogError("[Singleton] Something went really wrong " +
							" - there should never be more than 1 singleton!" +
							" Reopening the scene might fix it.");
						return _instance;
					}
					
					if (_instance == null)
					{
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<T>();
						singleton.name = "(singleton) " + typeof(T);
						
						DontDestroyOnLoad(singleton);
					}
				}
				
				return _instance;
			}

		}
	}

	public virtual void Awake()
	{
		ApplicationIsQuitting = false;
	}
	
	public virtual void OnDestroy() 
	{
		ApplicationIsQuitting = true;
	}
}
