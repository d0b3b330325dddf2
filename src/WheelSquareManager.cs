using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// While enabled, the object is parented under "PlayerSS". CancelAll moves it under "All Static
/// Objects", marks the skid line released, and disables the object 4 seconds later.
/// </summary>
public class WheelSquareManager : MonoBehaviour {
		public GameObject motherOfMove;
		public GameObject mofStatic;
		public SkidLine myLineScript;

		void OnEnable () {
				myLineScript.released = false;
				motherOfMove = GameObject.Find("All Static Objects");
				mofStatic = GameObject.Find("PlayerSS");
				transform.SetParent(mofStatic.transform);
				// Cancels a pending disable from an earlier CancelAll, so a re-enabled object is
				// not switched off mid-use.
				CancelInvoke("forDisable");
		}

		public void CancelAll () {
				Invoke("forDisable" , 4);
				motherOfMove = GameObject.Find("All Static Objects");
				transform.SetParent(motherOfMove.transform);
				myLineScript.released = true;
		}

		void forDisable () {
			gameObject.SetActive(false);
		}
}
