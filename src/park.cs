/*
 * Runs a timed parking check each frame: it counts "carsensor"-tagged objects inside this object's
 * collider bounds, counts down the time shown in countDown and reads the car's speed. With at
 * least four sensors inside, speed under 0.001 and time left, it sets stars from the time left and
 * calls Victory; when time runs out it sets zero stars and calls Defeat. Either outcome stops the
 * check, destroys the car objects and starts the ad coroutine.
 */
using UnityEngine;
using System.Collections;

public class park : MonoBehaviour {
	public GameObject unitypro20; 
	public GUIText countDown;
	public GameObject stage_master_obj;
	float carSpeed;
	float sure = 60.45f;
	GameObject car;
	/// <summary>
	/// Cleared by either outcome, so that branch runs once.
	/// </summary>
	bool bayrak = true;

	void Start () {
		// If no "Car" object exists at start, the check never runs.
		car = GameObject.FindWithTag("Car");
	}

	void Update () {
		int point = 0;
			if (bayrak && car) {
				Bounds b = gameObject.collider.bounds;
				GameObject[] carsensors = GameObject.FindGameObjectsWithTag ("carsensor");
				foreach (GameObject i in carsensors) {
					if (b.Contains (i.transform.position))
						++point;
				}
				if (sure > 0) {
					sure -= Time.deltaTime;
					countDown.text = Mathf.Round (sure).ToString ();
				}
				carSpeed = unitypro20.GetComponent<UnityCar20_TouchDrivePro> ().VehicleSpeed;
				if (point >= 4 && carSpeed < 0.001f && sure > 0) {
					StartCoroutine(ReklamGetir());
					bayrak = false;
					Destroy (GameObject.Find ("CarCollection"));
					Destroy (GameObject.Find ("_TouchDriveProManager"));
					// Example: 20.3 seconds left gives 2 stars, and 14.9 gives 1.
					if (sure >= 30) 
					{
						stage_master.star_number = 3;
					} 
					else if(sure >= 15 && sure <30)
					{
						stage_master.star_number = 2;
					}
					else if(sure < 15)
					{
						stage_master.star_number = 1;
					}
					stage_master stage_master_obj_c = (stage_master)stage_master_obj.GetComponent ("stage_master");
					stage_master_obj_c.Victory ();
				} 
				else if (sure <= 0)
				{
					StartCoroutine(ReklamGetir());
					countDown.text = "Level Failed!";
					bayrak = false;
					Destroy (GameObject.Find ("CarCollection"));
					Destroy (GameObject.Find ("_TouchDriveProManager"));
					stage_master.star_number = 0;
					stage_master stage_master_obj_c = (stage_master)stage_master_obj.GetComponent ("stage_master");
					stage_master_obj_c.Defeat ();
				}
			}
	}
	
	IEnumerator ReklamGetir()
	{
		print ("iste");
		bool wait = true;
		int cnt = 0;
		AdMob.requestInterstital
			("YOUR_ADMOB_INTERSTITIAL_UNIT_ID", 
			 "YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
		// Polls once a second for at most 15 tries, about 15 seconds.
		while (wait && cnt < 15)
		{
			wait = !AdMob.isInterstitalReady();
			yield return new WaitForSeconds(1.0f);
			cnt++;
		}
		
		// wait is false only if the ad reported ready.
		if (!wait)
		{
			AdMob.displayInterstital();
		}
		print ("reklam basti");
	}
}
