using UnityEngine;

/// <summary>
/// A bird that the plane scares off: once hit, it flies away from the plane for good.
/// </summary>
public class IxdalioPSBird : MonoBehaviour {

	public float speed = 4;
	private Vector3 flyDirection;
	private bool flying;


	public void Activate () {
		// Only the first hit counts; later ones would turn it mid-flight.
		if (!flying) {
			flying = true;
			flyDirection = (transform.position - IxdalioPSPlayer.instance.transform.position + Vector3.up).normalized;
		}
	}


	public void Update () {
		if (flying) {
			transform.position = transform.position + flyDirection * speed * Time.deltaTime;
		}
	}

}
