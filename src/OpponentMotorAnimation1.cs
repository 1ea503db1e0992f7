using UnityEngine;

/// <summary>
/// Holds the lap of an opponent, which Common reads.
/// </summary>
public class OpponentMotorAnimation1 : MonoBehaviour {
	public int lap;
}
