/*
 * Drives the AdMob plugin: shows a bottom-center banner, removes it, and requests an interstitial
 * that is shown only if it loads in time.
 */
using UnityEngine;
using System.Collections;

public class admobManager : MonoBehaviour {

	public float sure=10;

	// Use this for initialization
	void Start () {
	}
	public void rklmalt()
	{
		AdMob.init ("pub-0000000000000000", "pub-0000000000000000");
		AdMob.createBanner("ca-app-pub-0000000000000000/0000000000", "ca-app-pub-0000000000000000/0000000000", AdMobBanner.Banner, AdMobLocation.BottomCenter);
	}
	public void rklmdestroy()
	{
		AdMob.destroyBanner();
	}
	// Update is called once per frame
	void Update () {

	}
	IEnumerator  ReklamGetir () {
		print ("iste");
		bool wait=true;
		int cnt=0;
		AdMob.requestInterstital ("ca-app-pub-0000000000000000/1111111111", 
		                          "ca-app-pub-0000000000000000/1111111111");
		
		// Checks readiness once per second for at most 15 checks, so the wait lasts about 15
		// seconds before giving up.
		while (wait==true && cnt<15)
		{
			wait = !AdMob.isInterstitalReady();
			yield return new WaitForSeconds(1f);
			cnt++;
		} 
		// If the interstitial never became ready, nothing is displayed.
		if (wait==false)
		{
			AdMob.displayInterstital();
		}
		print ("reklam basti");	
	}
}
