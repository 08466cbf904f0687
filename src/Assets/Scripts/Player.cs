/*
 * Marks a ball as having hit something; PlayerDestroy reads the flag.
 */
using System;
using UnityEngine;

[Serializable]
public class Player : MonoBehaviour {
	
	public bool isHit=false;
	
	// Use this for initialization
	public virtual void Start () {
		isHit = false;
	}
	
	public virtual void getHit()
	{
		isHit = true;
	}
}
