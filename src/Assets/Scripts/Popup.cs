/*
 * Floats an object upward and fades it out, destroying it after 2 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class Popup : MonoBehaviour {

	float life;
	float BirthTime;
	public Popup()
	{
		life = 2;
	}
	// Use this for initialization
	public virtual void Start () {
		
		BirthTime = Time.time;
		
	}
	
	// Update is called once per frame
	public virtual void Update () {
		
		if(Time.time - BirthTime > life)
		{
			Destroy(this.gameObject);
		}
		
		// Steps are per frame: 0.02 units up and 0.02 alpha off, so speed depends on frame rate.
		transform.position = new Vector3(transform.position.x,transform.position.y+0.02f,transform.position.z);
		
		renderer.material.color = new Color(renderer.material.color.r,renderer.material.color.g,renderer.material.color.b,renderer.material.color.a - 0.02f);
		
	}
}
