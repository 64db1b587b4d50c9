/*
 * One promoted app's banner: the link it opens and its image, which BannerManager loads later.
 */
using UnityEngine;

public class MyBanner {

	public string bannerURL;

	public Sprite appSprite;

	public MyBanner(string url){
		bannerURL = url;
	}

	// True once the image has been loaded.
	public bool IsLoaded {
		get { return appSprite != null; }
	}

}
