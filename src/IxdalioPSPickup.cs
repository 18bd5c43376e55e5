/*
 * A collectible that hides itself when picked up. For the "Star" and "Speed" types it also plays
 * the pickup sound with two random arguments and effect 2 at its position. Any other type is only
 * hidden.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

#pragma warning disable 618,649


public class IxdalioPSPickup : MonoBehaviour
{

	public string type = "Star";

	public AudioClip goldPickupSound;

	public Animator anim; 
	
	public float boostPower = 500f; 
	public float enginePower = 3f; 

	IxdalioPSFXController FX; 

	#region Unity Methods

	public void Start()
	{

		// FX is cached here, so PickMeUp relies on Start having run first.
		FX = IxdalioPSFXController.instance; 

		anim = GetComponent<Animator>();
	}

	#endregion

	#region Class Methods

	public void PickMeUp()
	{
		// The rest of the method still runs after deactivation, and the effect plays at the
		// pickup's last position.
		gameObject.SetActive(false);

		if(type=="Star")
		{
			//Sound
			SoundController.instance.Play(goldPickupSound, Random.Range(0.75f, 0.5f), Random.Range(1.1f, 0.9f));
			FX.Play(2, transform.position);
		}
		else if(type =="Speed")
		{
			//Sound
			SoundController.instance.Play(goldPickupSound, Random.Range(0.75f, 0.5f), Random.Range(1.1f, 0.9f));
			FX.Play(2, transform.position);
		}
	}

	public void Disable()
	{
		//disable the pickup
		gameObject.SetActive(false);
	}

	#endregion
}
