/*
 * Spins the object at a set rate, by default one turn per second.
 */
using UnityEngine;

public class RotatingScript : MonoBehaviour
{
	[SerializeField]
	private Vector3 rotation = new Vector3(0f, 0f, 360f);

	private void Update()
	{
		this.transform.Rotate(this.rotation * Time.deltaTime);
	}
}
