using UnityEngine;

/// <summary>
/// The spawn trigger of one lane. letMe is true while an obstacle is in it, so MusicalGenerate.MSpawn
/// does not put the motorcycle there.
/// </summary>
public class autoSpawnMotor : MonoBehaviour {
		public bool letMe;

		void OnTriggerEnter (Collider other) {
				if (other.tag == "obstacles" || other.tag == "obstacles2") {
						letMe = true;
				}
		}

		void OnTriggerExit (Collider other) {
				if (other.tag == "obstacles" || other.tag == "obstacles2") {
						letMe = false;
				}
		}
}
