using UnityEngine;

/// <summary>
/// Rides an opponent like MotorControl, counting its laps on the bike's OpponentMotorAnimation1.
/// </summary>
public class OpponentMotorControll1 : MotorControl {
	protected override void CountLap () {
		GetComponent<OpponentMotorAnimation1>().lap++;
	}
}
