/// <summary>
/// Rides opponent 2 as OpponentMotorControll1 rides opponent 1.
/// </summary>
public class OpponentMotorControll2 : OpponentMotorControll1 {
}
