/// <summary>
/// Three ball shot modes, numbered implicitly 0, 1 and 2 in declared order.
/// </summary>
public enum BallShootType
{
    NORMAL,
    MIDDLE_ACCEL,
    ACCEL
}
