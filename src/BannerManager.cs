/*
 * Reads the promoted apps' banners from the Banners data file in Resources, loads each banner's
 * image a frame later, and hands the banners out in turn. isInit turns true once the list is read
 * and holds at least one banner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BannerManager : MonoBehaviour {

	public bool isInit;

	private List<MyBanner> banners = new List<MyBanner>();

	private int next;

	void Start () {

		TextAsset file = Resources.Load ("Banners") as TextAsset;
		if (file) {
			foreach (BannerInfo info in JsonUtility.FromJson<BannerList> (file.text).banners) {
				MyBanner banner = new MyBanner (info.url);
				banners.Add (banner);
				StartCoroutine (LoadSprite (banner, info.image));
			}
		}

		isInit = banners.Count > 0;

	}

	IEnumerator LoadSprite(MyBanner banner, string image){

		yield return null;
		banner.appSprite = Resources.Load (image) as Sprite;

	}

	public MyBanner MyBannerGet(){

		MyBanner banner = banners [next];
		next = (next + 1) % banners.Count;
		return banner;

	}

	[Serializable]
	public class BannerList {
		public BannerInfo[] banners;
	}

	[Serializable]
	public class BannerInfo {
		public string url;
		public string image;
	}

}
