using UnityEngine;

/// <summary>
/// The skid squares under the player's wheels: spawnSquare puts one at each wheel when the car
/// leaves the hole, cancellAll lets the active ones go when it is back.
/// </summary>
public class AddSquare : MonoBehaviour {
		public WheelSquareManager[] squares;
		public Transform[] wheels;

		public void spawnSquare () {
				for (int i = 0; i < squares.Length; i++) {
						// Off first, so OnEnable runs again for a square that is still fading.
						squares[i].gameObject.SetActive(false);
						squares[i].transform.position = wheels[i].position;
						squares[i].gameObject.SetActive(true);
				}
		}

		public void cancellAll () {
				foreach (WheelSquareManager square in squares) {
						if (square.gameObject.activeSelf) {
								square.CancelAll();
						}
				}
		}
}
