// Stand-in for the driving asset UnityCar20_TouchDrivePro: only VehicleSpeed, the speed of the car it
// sits on, measured each frame from how far its transform moved.
using UnityEngine;

public class UnityCar20_TouchDrivePro : MonoBehaviour {
	public float VehicleSpeed;
	Vector3 last;

	void Start () {
		last = transform.position;
	}

	void Update () {
		VehicleSpeed = (transform.position - last).magnitude / Time.deltaTime;
		last = transform.position;
	}
}
