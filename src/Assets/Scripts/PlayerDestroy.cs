/*
 * Removes each ball that enters this trigger and reports to the main camera whether it had hit
 * something.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerDestroy : MonoBehaviour {

	// Update is called once per frame
	public virtual void Update () {
		
		
		
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		if(((Player)other.GetComponent(typeof(Player))).isHit)
		{
			Camera.mainCamera.SendMessage("ContinueHit");
		}
		else
		{
			Camera.mainCamera.SendMessage("MissHit");
		}
		
		
		Destroy(other.gameObject);
	}
	
}
