/// <summary>
/// Rides opponent 3 as OpponentMotorControll1 rides opponent 1.
/// </summary>
public class OpponentMotorControll3 : OpponentMotorControll1 {
}
