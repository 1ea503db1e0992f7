using UnityEngine;

/// <summary>
/// Rides the player's bike along pointNo waypoints 10 m apart while start is set; passing the
/// last waypoint crosses the start line and counts a lap.
/// </summary>
public class MotorControl : MonoBehaviour {
	public bool start;
	public int currentWaypoint;
	public int pointNo;
	// Metres per second.
	public float speed;
	
	// Metres ridden past currentWaypoint.
	float distance;
	
	void Update () {
		if(start)
		{
			distance += speed * Time.deltaTime;
			while(distance >= 10)
			{
				distance -= 10;
				currentWaypoint++;
				if(currentWaypoint == pointNo)
				{
					currentWaypoint = 0;
					CountLap();
				}
			}
		}
	}
	
	protected virtual void CountLap () {
		Common.instance.lap++;
	}
}
