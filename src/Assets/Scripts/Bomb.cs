/*
 * When anything enters its trigger, sends BombHit to every script on the main camera's object.
 */
using System;
using UnityEngine;

[Serializable]
public class Bomb : MonoBehaviour {
	
	public virtual void OnTriggerEnter(Collider other)
	{
		Camera.mainCamera.SendMessage("BombHit");
	}
}
