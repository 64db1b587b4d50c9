/*
 * Menu banner that loads on start and closes itself after fifteen seconds if nothing appeared.
 */
using UnityEngine;
using UnityEngine.UI;

public class BannerLoaderMenu : BannerLoader {


	public void Start(){

		base.Start ();

		UpdateBanner ();


		Invoke ("SkipBanner", 15f);

	}

	private void SkipBanner(){

		if (isShow == false) {
			CloseBanner ();
		}

	}


}
