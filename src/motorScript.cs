using UnityEngine;

/// <summary>
/// The motorcycle. ScoreIdentifier invokes disableObject one second after the hole swallows it.
/// </summary>
public class motorScript : MonoBehaviour {

		public void disableObject () {
				gameObject.SetActive(false);
		}
}
