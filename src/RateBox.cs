/*
 * Hides its object at start unless SaveScore asks for a rating.
 */
using UnityEngine;

public class RateBox : MonoBehaviour
{
	#region Unity_Functions
	private void Start()
	{
		if(Singleton<SaveScore>.Instance.AskForRating == false)
		{
			this.gameObject.SetActive(false);
		}
	}

	#endregion
}
