/*
 * Defines charging states and a read-only contract for remaining charge percent and state.
 */
namespace TalvaRio.Framework
{
    public enum BatteryStat
    {
        Charging,
        Discharging,
        Full,
        NotCharging,
        Unknown,
    }

    interface IBatteryStatus
    {
        int RemainingChargePercent { get; }

        BatteryStat Status { get; }
    }
}
