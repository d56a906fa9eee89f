/*
 * Declares internal choices for which wheels are driven and the speed unit.
 */
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    enum CarDriveType
    {
        FrontWheelDrive,
        RearWheelDrive,
        FourWheelDrive
    }

    enum SpeedType
    {
        MPH,
        KPH
    }
}
