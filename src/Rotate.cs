using UnityEngine;

public class Rotate : MonoBehaviour {
	Vector3 angle;
	// Use this for initialization
	void Start () {
	angle = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
	
	// 100 degrees per second around y, independent of frame rate.
	angle.y += Time.deltaTime * 100.0f;
	
	// Euler angles are cached at Start and written back whole.
	transform.eulerAngles = angle;
	}
}
