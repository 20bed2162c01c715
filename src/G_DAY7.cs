/// <summary>
/// Only the first member is set explicitly; the others follow as 10002 and 10003.
/// </summary>
public enum G_DAY7
{
    DAY7__MODULE_ATTENDANCE_SPACE_2 = 10001,
    DAY7__MODULE_BTN_STAR,
    DAY7__MODULE_STAGE_SELECT_NOAD
}
