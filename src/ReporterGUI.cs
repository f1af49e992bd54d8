/*
 * Forwards every OnGUI call to the sibling Reporter's OnGUIDraw.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour {

	Reporter reporter;
	
	void Awake ()
	{
		reporter = gameObject.GetComponent<Reporter>();
	}
	
	void OnGUI ()
	{
		reporter.OnGUIDraw();
	}
}
