/*
 * Cycles through plane choices, showing the chosen sprite and swapping the player's animator to
 * the matching entry. Both arrays are paired by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class IxdalioPSPlaneSelect : MonoBehaviour {

	public RuntimeAnimatorController[] planeAnimators;
	public Sprite[] planeImages;

	public int iterator = 0;

	public void NextPlane()
	{
		iterator ++;
		// The index wraps forward: with 3 animators, it goes 2 to 0.
		iterator %= planeAnimators.Length;

		ChangePlane();
	}

	public void PrevPlane()
	{
		iterator --;
		if(iterator < 0)
		{
			// The index wraps backward: from 0 it goes to the last animator.
			iterator = planeAnimators.Length - 1;
		}

		ChangePlane();
	}

	public void ChangePlane()
	{
		GetComponent<Image>().sprite = planeImages[iterator];

		IxdalioPSPlayer.instance.gameObject.GetComponent<Animator>().runtimeAnimatorController = planeAnimators[iterator];
	}
}
