using UnityEngine;

/// <summary>
/// Trigger zone pushing the player along its up axis, pulsing between 0.25 and 2.25 times force at
/// a period of about 3.1 seconds.
/// </summary>
public class IxdalioPSWind : MonoBehaviour {
	
	/// <summary>
	/// When set, each physics step scales the push by a fresh value in 0..1, so it never points
	/// downward.
	/// </summary>
	public bool random;
	public float force = 250;

	public void OnTriggerStay2D (Collider2D other) {
		//If hitting the player
		if (other.CompareTag ("Player")) {
			//Start at zero
			Vector2 dir = Vector2.zero;
			//If random
			if(random)
			{
				//Add a random up or down
				dir = transform.up * Random.value;
			}
			else
			{
				//Add a normal force
				dir = transform.up;
			}
			//Add force
			other.GetComponent<Rigidbody2D>().AddForce(dir * force * Time.deltaTime * (Mathf.Sin (Time.time*2)+1.25f));
		}
	}
}
