/// <summary>
/// Holds the lap of opponent 2.
/// </summary>
public class OpponentMotorAnimation2 : OpponentMotorAnimation1 {
}
