using UnityEngine;

/// <summary>
/// A skid line. WheelSquareManager sets released when its square is let go onto the road and clears
/// it when the square is spawned at a wheel again.
/// </summary>
public class SkidLine : MonoBehaviour {
		public bool released;
}
