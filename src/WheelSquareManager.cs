using UnityEngine;
using UnityEngine.UI;

public class WheelSquareManager : MonoBehaviour {
		public GameObject motherOfMove;
		public GameObject mofStatic;
		public lineLocsl myLineScript;

		void OnEnable () {
				myLineScript.letttt = false;
				motherOfMove = GameObject.Find("All Static Objects");
				mofStatic = GameObject.Find("PlayerSS");
				transform.SetParent(mofStatic.transform);
				CancelInvoke("forDisable");
		}

		public void CancelAll () {
				Invoke("forDisable" , 4);
				motherOfMove = GameObject.Find("All Static Objects");
				transform.SetParent(motherOfMove.transform);
				myLineScript.letttt = true;
		}

		void forDisable () {
			gameObject.SetActive(false);
		}
}
