/*
 * A short-lived reflector that sends entering objects back along z.
 */
using System;
using UnityEngine;

[Serializable]
public class Shield : MonoBehaviour {
	
	public AudioClip reflectSound;
	
	float life;
	float BirthTime;
	
	// Use this for initialization
	public virtual void Start () {
		// Lifetime is a whole number of seconds from 4 to 7.
		life = UnityEngine.Random.Range(4,8);
		BirthTime = Time.time;
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
		if(Time.time - BirthTime > life)
		{
			Destroy(this.gameObject);
		}
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		// Only the z velocity flips sign; x and y are kept.
		other.rigidbody.velocity = new Vector3(other.rigidbody.velocity.x,other.rigidbody.velocity.y,other.rigidbody.velocity.z * -1);
		audio.PlayOneShot(reflectSound);
	}
}
