/*
 * Holds global game state in static members behind a singleton: the wanted level, points and pools
 * of scene objects. Star status, set through StarStatus and drained over time by a coroutine,
 * decides the star count. Each star change resets how many cops and pedestrians their pools may
 * keep on the scene and fires the search events. Points are clamped at zero, shown on the score
 * fields and saved to PlayerPrefs together with the status. Awake must run before any static
 * member that uses Instance or a pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using PixelGTA.Scripts.ThirdPerson;
using UnityEngine;
using UnityEngine.UI;

namespace PixelGTA.Scripts
{
	public class GameData : Singleton<GameData>
	{
		public static readonly System.Random Rng = new System.Random();
		private const float BaseWidth = 1280f;
		public static string WayPointTag = "WayPoint";

		public static string SpawnTag = "Spawn";

		private static readonly float _starStatusLevel = 500;

		private static float _starStatus;

		public static string WeaponsInfoPath;

		private static Dictionary<ReusableGameObject.ReusableObjectType, List<ReusableGameObject>> _holdersType;

		private static Dictionary<string, ReusableGameObject> _holdersName;

		public static float Ratio;

		private static int _stars;

		private static int _maxPedestrians;

		private static ReusableGameObject _cops;

		private static ReusableGameObject _pedestrians;

		[SerializeField]
		private int _points;

		private Coroutine _display;

		public Text MassageField;

		public bool ResetData;

		public Text[] ScoreFields;

		public MassageBox ScoreMassageBox;

		public ShopController Shop;

		public static Action OnPointsChange;

		protected GameData()
		{
		}

		public static CopsBehaviour CopsBehaviour { get; private set; }

		public static int Stars
		{
			get { return _stars; }

			private set
			{
				// Unchanged star counts return early, so the message, caps and events fire only on
				// real changes.
				if (value == _stars)
					return;

				_stars = value;

				Instance.DisplayText(_stars + " STAR" + ((_stars == 1) ? string.Empty : "S"));

				switch (_stars)
				{
					case 0:
						// Caps scale from the pedestrian cap read in Awake. With 16 this gives 4
						// cops and 16 pedestrians at 0 stars, 10 and 10 at 1, 15 and 5 at 2, and
						// 20 and 0 at 3.
						_cops.MaxGameObjectsOnScene = _maxPedestrians / 4;
						_pedestrians.MaxGameObjectsOnScene = _maxPedestrians;
						if (StopSearchForPlayer != null) StopSearchForPlayer();

						CopsBehaviour = CopsBehaviour.None;
						break;

					case 1:
						_cops.MaxGameObjectsOnScene = _maxPedestrians * 5 / 8;
						_pedestrians.MaxGameObjectsOnScene = _maxPedestrians * 5 / 8;
						if (StartSearchForPlayer != null) StartSearchForPlayer();

						CopsBehaviour = CopsBehaviour.Searching;
						break;

					case 2:
						_cops.MaxGameObjectsOnScene = _maxPedestrians * 15 / 16;
						_pedestrians.MaxGameObjectsOnScene = _maxPedestrians * 5 / 16;
						if (StartSearchForPlayer != null) StartSearchForPlayer();

						CopsBehaviour = CopsBehaviour.Searching;
						break;

					case 3:
						_cops.MaxGameObjectsOnScene = _maxPedestrians * 5 / 4;
						_pedestrians.MaxGameObjectsOnScene = 0;
						break;

					default:
						// From four stars on, only the cop cap rises, by a quarter of the base per
						// star: 24 at four stars with a base of 16.
						_cops.MaxGameObjectsOnScene = _maxPedestrians * (_stars + 2) / 4;
						break;
				}
			}
		}

		public static float StarStatus
		{
			get { return _starStatus; }
			set
			{
				_starStatus = (value < 0) ? 0 : value;

				SetStars(_starStatus);
			}
		}

		public static int Points
		{
			get { return Instance._points; }
			set
			{
				if (Instance._points == value)
					return;

				var prevVal = Instance._points;
				Instance._points = (value < 0) ? 0 : value;

				if (OnPointsChange != null) OnPointsChange();

				// The popup shows the actual change after clamping; setting -50 from 30 shows -30.
				UpdateScore(Instance._points - prevVal);
			}
		}

		public static PlayerController Player { get; private set; }

		public static SpawnController SpawnController { get; private set; }

		public static event Action StartSearchForPlayer;

		public static event Action StopSearchForPlayer;

		/// <summary>
		/// Steps Stars one at a time so each level passed runs its setter: status 1200 from 0 stars
		/// climbs to 1, then 2, and stops because 1200 is not above 1500. A status exactly on a
		/// boundary, such as 1000, stays at whichever neighbouring count it came from.
		/// </summary>
		private static void SetStars(float starStatus)
		{
			if (starStatus < 0)
			{
				Stars = 0;
				return;
			}

			while (starStatus < _starStatusLevel * Stars) Stars--;

			while (starStatus > _starStatusLevel * (Stars + 1)) Stars++;
		}

		public void DisplayText(string text)
		{
			if (_display != null) StopCoroutine(_display);
			_display = StartCoroutine(Display(text));
		}

		public static void UpdateScore(float dif)
		{
			// The difference uses invariant formatting, while the totals below use the installed
			// UI culture.
			Instance.ScoreMassageBox.ShowText(dif.ToString(CultureInfo.InvariantCulture), (dif < 0) ? Color.red : Color.green);

			for (var i = 0; i < Instance.ScoreFields.Length; i++)
			{
				Instance.ScoreFields[i].text = Points.ToString(CultureInfo.InstalledUICulture);
			}
		}

		private IEnumerator Display(string text)
		{
			// Makes the field fully visible at once, shows the text for a second, then clears it
			// and starts a two-second fade.
			MassageField.CrossFadeAlpha(1f, 0f, true);

			MassageField.text = text;

			yield return new WaitForSeconds(1f);

			MassageField.text = string.Empty;

			MassageField.CrossFadeAlpha(0f, 2f, false);
		}

		#region Monobehaviour Methodes

		public override void Awake()
		{
			base.Awake();

			Player = FindObjectOfType<PlayerController>();
			SpawnController = FindObjectOfType<SpawnController>();
			WeaponsInfoPath = Application.persistentDataPath;

			for (var i = 0; i < Instance.ScoreFields.Length; i++)
			{
				Instance.ScoreFields[i].text = Points.ToString(CultureInfo.InstalledUICulture);
			}

			CopsBehaviour = CopsBehaviour.None;

			// Scales UI motion to screen width against 1280 pixels; a 1920-pixel screen gives 1.5.
			Ratio = Screen.width / BaseWidth;

			var holders = GameObject.FindGameObjectWithTag("Collections").transform;

			_holdersType = new Dictionary<ReusableGameObject.ReusableObjectType, List<ReusableGameObject>>();
			_holdersName = new Dictionary<string, ReusableGameObject>();

			var reusableGameObjects = holders.GetComponentsInChildren<ReusableGameObject>();
			for (var i = 0; i < reusableGameObjects.Length; i++)
			{
				// Holder names must be unique, since Dictionary.Add throws on a duplicate key;
				// holders of the same type are grouped in one list.
				_holdersName.Add(reusableGameObjects[i].name, reusableGameObjects[i]);

				if (_holdersType.ContainsKey(reusableGameObjects[i].Type))
				{
					_holdersType[reusableGameObjects[i].Type].Add(reusableGameObjects[i]);
				}
				else
				{
					_holdersType.Add(reusableGameObjects[i].Type, new List<ReusableGameObject> { reusableGameObjects[i] });
				}
			}

			_cops = GetHolder("Cops");
			_pedestrians = GetHolder("Pedestrians");

			_maxPedestrians = _pedestrians.MaxGameObjectsOnScene;
			_cops.MaxGameObjectsOnScene = _maxPedestrians / 4;

			_stars = 0;

			_starStatus = 0;

			StartCoroutine(ReduceStarStatus());

			if (ResetData)
			{
				Reset(true);
			}

			// Runs after Reset, so a reset reads back the values it just saved.
			Load();
		}
		#endregion

		public void Reset(bool completeReset)
		{
			StarStatus = 0;
			if (completeReset)
			{
				Points = 0;
			}
			else
			{
				// A partial reset keeps four fifths of the points with integer division: 1000
				// becomes 800, and 7 becomes 5.
				Points = Points * 4 / 5;
			}
			PlayerPrefs.SetInt("Points", Points);
			PlayerPrefs.SetFloat("Status", StarStatus);

			Shop.SaveWeapons(true);
		}

		public void Load()
		{
			Points = PlayerPrefs.GetInt("Points");
			StarStatus = PlayerPrefs.GetFloat("Status");

			Shop.LoadWeapons();
		}

		public void OnApplicationQuit()
		{
			Save();
		}

		public void Save()
		{
			MyAppodeal.instance.showRewardedVideo();

			PlayerPrefs.SetInt("Points", Points);
			PlayerPrefs.SetFloat("Status", StarStatus);

			Shop.SaveWeapons(false);
		}

		private IEnumerator ReduceStarStatus()
		{
			while (true)
			{
				// Drains faster at higher stars: at 2 stars it waits 6 seconds and removes 90
				// status.
				yield return new WaitForSeconds(2f * (Stars + 1));
				StarStatus -= 10f * Mathf.Pow(Stars + 1, 2);
			}
		}

		public static ReusableGameObject GetHolder(string name)
		{
			return _holdersName[name];
		}

		public static List<ReusableGameObject> GetHolders(ReusableGameObject.ReusableObjectType type)
		{
			return _holdersType[type];
		}
	}
}
