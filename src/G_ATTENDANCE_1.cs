/// <summary>
/// Gives three members fixed integer values; the last two are consecutive, 40002 and 40003.
/// </summary>
public enum G_ATTENDANCE_1
{
    ATTENDANCE_1__MODULE_ATTENDANCE_CHECK_1 = 10005,
    ATTENDANCE_1__ANI_CHECKING = 40002,
    ATTENDANCE_1__ANI_CHECKED = 40003
}
