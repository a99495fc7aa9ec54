/*
 * Shared option enums for which axes to act on, log severity, calendar time units, and angle
 * intervals, with each AngleSection's bounds noted inline.
 */
namespace TelroDex.Tags
{
    public enum Axis
    {
        XYZ,//全部
        X,
        Y,
        Z,
        XY,
        XZ,
        YZ,
        W,
    }

    public enum LogType
    {
        Normal,
        Warnning,
        Error,
        Expection
    }

    public enum TimeType
    {
        Year,
        Month,
        Day,
        Hour,
        Minute,
        Second
    }

    public enum AngleSection//角度区间，SectionAll范围内角度差不会变化
    {
        SectionAll,//全部区间
        Section360,//大于0度小于360度
        Section180,//大于等于-180度小于等于180度
        Section90//大于等于-90度小于等于90度
    }
}
