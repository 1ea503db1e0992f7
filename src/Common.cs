/*
 * Holds the race state that CoinAct reads and sets: the player's lap, the leading opponent's lap,
 * a seconds countdown, the player's place and a brake flag. Awake publishes the static instance
 * and holds all four bikes still. Each Update then sets every bike's start flag to the opposite of
 * brake. While CoinAct's race_mode is "Idle", Update also ticks the countdown, raises OppLap to
 * the highest opponent lap and recomputes the place.
 */
using UnityEngine;

public class Common : MonoBehaviour {
	public int lap;
	public int Midlap;
	public int TimeLaps;
	/// <summary>
	/// Only ever raised, so it holds the highest lap any opponent has reached.
	/// </summary>
	public int OppLap;
	public int position;
	
	public GameObject bike1;
	public GameObject bike2;
	public GameObject bike3;
	public GameObject playerBike;
	public bool brake;
	
	public static Common instance = null;
	
	// Use this for initialization
	void Start () {
		klevel = PlayerPrefs.GetInt ("KnockOutLevel");
	}
	
	//Awake is always called before any Start functions
	void Awake()
	{
		instance = this;


		bike1.GetComponent<OpponentMotorControll1> ().start = false;
		bike2.GetComponent<OpponentMotorControll2> ().start = false;
		bike3.GetComponent<OpponentMotorControll3> ().start = false;
		playerBike.GetComponent<MotorControl>().start = false;
	}
	
	int klevel;
	float clock;
	
	
	// Update is called once per frame
	void Update () {
		// Re-applied every frame, so setting brake stops all four bikes on the next Update.
		if(!brake)
		{
			
			bike1.GetComponent<OpponentMotorControll1>().start = true;
			bike2.GetComponent<OpponentMotorControll2>().start = true;
			bike3.GetComponent<OpponentMotorControll3>().start= true;
			playerBike.GetComponent<MotorControl>().start = true;
			
		}else
		{

			bike1.GetComponent<OpponentMotorControll1>().start = false;
			bike2.GetComponent<OpponentMotorControll2>().start = false;
			bike3.GetComponent<OpponentMotorControll3>().start= false;
			playerBike.GetComponent<MotorControl>().start = false;
		}
		
		
		if(transform.root.GetComponent<CoinAct>().race_mode.Equals("Idle"))
		{
			
			// TimeLaps counts down the whole seconds left of a timed race.
			clock += Time.deltaTime;
			// Carries the remainder forward. For example, frames of 0.4 s reach 1.2, which leaves
			// 0.2 and takes one second off TimeLaps.
			if(clock >= 1)
			{
				clock -= 1;
				TimeLaps--;
			}
			
			if(OppLap < bike1.GetComponent<OpponentMotorAnimation1>().lap)
				OppLap = bike1.GetComponent<OpponentMotorAnimation1>().lap;
			
			if(OppLap < bike2.GetComponent<OpponentMotorAnimation2>().lap)
				OppLap = bike2.GetComponent<OpponentMotorAnimation2>().lap;
			
			if(OppLap < bike3.GetComponent<OpponentMotorAnimation3>().lap)
				OppLap = bike3.GetComponent<OpponentMotorAnimation3>().lap;
			
			// Counts one place for each opponent on a higher lap, or on the same lap at a further
			// waypoint. Bike2 counts only when klevel is below 3, and bike3 only when it is below
			// 2.
			position = 1;
			if(playerBike.GetComponent<MotorControl>().currentWaypoint < bike1.GetComponent<OpponentMotorControll1>().currentWaypoint && lap == bike1.GetComponent<OpponentMotorAnimation1>().lap)
			{
				position++;
				
			}
			else if(lap < bike1.GetComponent<OpponentMotorAnimation1>().lap)
			{
				position++;
			}
			
			if(playerBike.GetComponent<MotorControl>().currentWaypoint< bike2.GetComponent<OpponentMotorControll2>().currentWaypoint && lap == bike2.GetComponent<OpponentMotorAnimation2>().lap)
			{
				if(klevel < 3)
					position++;
			}
			else if(lap < bike2.GetComponent<OpponentMotorAnimation2>().lap && klevel <3 )
			{
				position++;
			}
			
			if(playerBike.GetComponent<MotorControl>().currentWaypoint < bike3.GetComponent<OpponentMotorControll3>().currentWaypoint&& lap == bike3.GetComponent<OpponentMotorAnimation3>().lap)
			{
				if(klevel<2)
					position++;
				
			}
			else if(lap < bike3.GetComponent<OpponentMotorAnimation3>().lap && klevel<2)
			{
				position++;
			}
		}
	}
}
