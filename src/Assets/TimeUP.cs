/*
 * Slides the object along negative z and fades its material in from transparent. It is destroyed
 * two seconds after Start.
 */
using UnityEngine;

public class TimeUP : MonoBehaviour {
	float life =2;
	float BirthTime;
	// Use this for initialization
	void Start () {
		BirthTime=Time.time;
		Color startColor=renderer.material.color;
		startColor.a=0;
		renderer.material.color=startColor;
	}

	// Update is called once per frame
	void Update () {
		if((Time.time-BirthTime)>life)
			Destroy(gameObject);
		Vector3 position=transform.position;
		position.z-=0.05f;
		transform.position=position;
		Color color=renderer.material.color;
		// At 0.05 per frame, alpha reaches full opacity after 20 frames.
		color.a+=0.05f;
		renderer.material.color=color;
	}
}
