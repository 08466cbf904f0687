/*
 * On its first trigger entry only, a bottle calls getHit on the entering Player, adds
 * IncrementScore (default 1) to Score and sends its index to the camera's GotHit.
 */
using System;
using UnityEngine;

[Serializable]
public class BottleColider : MonoBehaviour {
	
	public bool isBroken = false;
	
	//index of this bottle in BottleGame.BottlePlane
	public int index;
	
	public virtual void OnTriggerEnter(Collider other)
	{
		if(!isBroken)
		{
			isBroken = true;
			((Player)other.GetComponent(typeof(Player))).getHit();
			PlayerPrefs.SetInt("Score",PlayerPrefs.GetInt("Score",0)+PlayerPrefs.GetInt("IncrementScore",1));
			Camera.mainCamera.SendMessage("GotHit",index);
		}
	}
}
