/*
 * Shows a promoted app's banner once a shared BannerManager has initialised and loaded it, and
 * opens the banner's link when tapped. Init must run first to find the manager and the close
 * button. UpdateBanner then either starts the waiting coroutine or closes at once. Closing loads
 * NextSceneName only when a close button child exists, and any GameEvent also closes the banner.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BannerLoader : MonoBehaviour {

	private BannerManager BM;

	public string NextSceneName = string.Empty;

	private GameObject BtnClose;

	public bool ShowBanner;

	private string BannerURL;

	public bool isShow;

	void eventHandler(GameEvent e){

		Debug.Log ("eventHandler");
		CloseBanner ();

	}

	public void Start(){

		Init();

	}

	private void Init(){

		isShow = false;

		GameObject BannerManager = GameObject.Find ("BannerManager");
		if (BannerManager) {
			BM = BannerManager.GetComponent<BannerManager> ();
			Events.instance.AddListener<GameEvent>(eventHandler);
		}


		if (transform.FindChild ("CloseButton")) {
			BtnClose = transform.FindChild ("CloseButton").gameObject;
		}

		if (BtnClose) {
			BtnClose.SetActive (false);
		}

	}

	public void UpdateBanner(){
		if (ShowBanner) {

			isShow = false;
			StartCoroutine(Show());

		} else {
			CloseBanner ();
		}
	}

	IEnumerator Show(){

		// загрузка баннера
		while (!BM) {
			yield return null;
		}

		while (!BM.isInit) {
			yield return null;
		}

		MyBanner myBannerNow = BM.MyBannerGet ();

		while (!myBannerNow.IsLoaded) {
			yield return null;
		}

		isShow = true;
		BannerURL = myBannerNow.bannerURL;

		Image thisImage = GetComponent<Image>();
		thisImage.sprite = myBannerNow.appSprite;
		thisImage.color = new Color(1, 1, 1, 1);

		
		if (BtnClose) {
			BtnClose.SetActive (true);
		}
	}

	public void CloseBanner(){
		
		if (BtnClose) {
			// SkipBanner starts the scene load before its first yield, so the load is already
			// under way when deactivation below stops the coroutine.
			StartCoroutine (SkipBanner ());
		}


		gameObject.SetActive(false);

	}

	public IEnumerator SkipBanner(){
		SceneManager.LoadSceneAsync (NextSceneName);

		yield return null;

	}

	public void BannerButton() {
		// BannerURL stays null until Show completes, so taps before then do nothing.
		if (null!=BannerURL) {
			Application.OpenURL (BannerURL);
		}
	}


	void OnDestroy(){
		Events.instance.RemoveListener<GameEvent>(eventHandler);
	}

}
