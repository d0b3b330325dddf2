using UnityEngine;

/// <summary>
/// Puts the motorcycle on the road in the lane MusicalGenerate picks.
/// </summary>
public class MotorManager : MonoBehaviour {
		public GameObject motor;
		public Transform hole;

		// Lanes 0, 1, 2 are x -0.326, 0, 0.326, ahead of the hole as MusicalGenerate spawns cars.
		public void startSpawn (int lane) {
				float[] laneX = { -0.326f, 0, 0.326f };
				motor.SetActive(false);
				motor.transform.position = new Vector3(laneX[lane], 0.5f, hole.position.z + 3);
				motor.SetActive(true);
		}
}
