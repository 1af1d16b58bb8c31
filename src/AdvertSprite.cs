/*
 * Shows a banner advert on a UI texture and opens its link when visited. Start subscribes to the
 * banner event and, after a random 0.1 to 1 second delay, sets IsReceivingAds and requests a
 * standard banner. The handler accepts only a 450-pixel-wide image while that flag is set, then
 * stores its click URL and clears the flag so later banners are ignored. visitStore opens the
 * stored link and requests a new banner the same way.
 */
using UnityEngine;
using System.Collections;

public class AdvertSprite : MonoBehaviour
{
	public GameObject AdvertTexture2;
	private GameObject MoreGamersObject;

	private string StoreLink;
	private bool IsReceivingAds;
	
	
	private void Start()
	{

		MoreGamers.OnBannerReceived += new System.EventHandler<MG.Events.EventBannerArgs>(MoreGamers_OnBannerReceived);
		MoreGamersObject = GameObject.Find ("MoreGamers");

		//Start Ads on random amount of time

		StartCoroutine (RandomTimeForAdvert());
	}

	private void OnDestroy()
	{
		// A freshly built delegate still unsubscribes here, because delegate removal matches on
		// target object and method.
		MoreGamers.OnBannerReceived -= new System.EventHandler<MG.Events.EventBannerArgs>(MoreGamers_OnBannerReceived);
	}

	private void MoreGamers_OnBannerReceived(object sender, MG.Events.EventBannerArgs e)
	{

		if (((Texture)e.Image).width == 450 && IsReceivingAds) {

			AdvertTexture2.GetComponent<UITexture>().mainTexture = (Texture)e.Image;

			StoreLink = e.ClickURL;
			
			IsReceivingAds = false;
		}
	}

	private void FixedUpdate()
	{

	}

	//Visit store, and start new request for ads

	public void visitStore()
	{
		if (StoreLink != null) {
			Application.OpenURL (StoreLink);
			
			
			
			IsReceivingAds = true;
			
			MG.Utils.Singleton<MoreGamers>.Instance.banner(MG.Enums.BannerSize.Standard);
		}
	}

	IEnumerator RandomTimeForAdvert() {
		
		yield return new WaitForSeconds(Random.Range(0.1f,1f));
		
		
		
		IsReceivingAds = true;
		
		MG.Utils.Singleton<MoreGamers>.Instance.banner(MG.Enums.BannerSize.Standard);
		
		
	}


}
