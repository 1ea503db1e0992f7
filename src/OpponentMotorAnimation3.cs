/// <summary>
/// Holds the lap of opponent 3.
/// </summary>
public class OpponentMotorAnimation3 : OpponentMotorAnimation1 {
}
