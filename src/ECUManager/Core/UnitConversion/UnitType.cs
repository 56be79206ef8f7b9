/*
 * Declares the unit categories that values can be tagged with, plus two event-handler signatures
 * for converter and unit-type notifications. Each UnitType member has an explicit integer, and the
 * values run without gaps from 0 to 92. So the number, not the position in the list, is what
 * identifies a unit, and a stored or compared UnitType keeps its meaning only while those numbers
 * stay fixed.
 */
#region

using System;
using com.Lorvabex.GenericLibrary.DisplaySupport.Win32;

#endregion

namespace com.Lorvabex.ECUManager.Core.UnitConversion
{
    /// <summary>
    /// Handler signature that receives the raising object and a UnitConverterEventArgs.
    /// </summary>
    public delegate void UnitConverterEventHandler(Object source, UnitConverterEventArgs e);

    /// <summary>
    /// Every value is set explicitly, so inserting a member cannot shift the numbers of the members
    /// after it; a new member needs the next unused number, which is 93 after Flowx10.
    /// </summary>
    public enum UnitType
    {
        Raw = 0,
        EngineSpeed = 1,
        Percentage = 2,
        Pressure = 3,
        Speed = 4,
        Temperature = 5,
        AFR = 6,
        Voltage = 7,
        BatteryVoltage = 8,
        Time_s = 9,
        Time_ms = 10,
        Time_us = 11,
        MassPerCyl = 12,
        Angle = 13,
        Mass = 14,
        EngineVolume = 15,
        MassOverTime = 16,
        InvertedLambda = 17,
        Flow = 18,
        RelativeLoad = 19,
        Acceleration = 20,
        AngularVelocity = 21,
        SM_Steps = 22,
        msPerEngCyl = 23,
        degPerEngCyl = 24,
        ShortDistance = 25,
        Frequency = 26,
        AbsPressure = 27,
        Density = 28,
        Stoichiometry = 29,

        //Percentage from 0 - 100 I.E. ECU value of 100 = 100
        Percentage1For1 = 30,
        PercentageInjAirTempCorr = 31,
        PercentageInjBaroCorr = 32,
        Time_us4For1 = 33,
        Percentage4For1 = 34,
        AngleIgnSprt2K = 35,
        AngleOffset10deg = 36,
        Time_s20For1 = 37,
        Time_s10For1 = 38,
        Time_s200For1 = 39,
        Percentage2For1 = 40,
        PercentageMapCorr = 41,
        PercentageEGTCorr = 42,
        Time_s100For1 = 43,
        Time_ms1For10 = 44,

        LongDistance = 45,
        Time_ms200For1 = 46,
        Gear = 47,
        Time_ms_as_s = 48,

        //Same as EngineSpeed
        RPMx1000 = 49,
        EngineAcceleration = 50,
        FuelVolume = 51,
        FuelEcomony = 52,
        Mileage = 53,
        FuelRate = 54,
        AbsPressurePerSecond = 55,
        MegaPressure = 56,
        PID500 = 57,
        PID1000 = 58,
        PID2000 = 59,
        PID2500 = 60,
        PID5000 = 61,
        PID40 = 62,
        PID50000 = 63,
        PID20000 = 64,
        PID3000 = 65,
        OffsetPressure = 66,
        Time_ms1For5 = 67,
        PID25000 = 68,
        PID10000 = 69,

        PulsesPerLongDistance = 70,
        MegaFuelVolume = 71,
        Torque = 72,
        RetardAngularVelocity = 73,
        RetardAngle = 74,

        StepRate = 75,
        Current = 76,
        InjFuelVolume = 77,
        GearRatio = 78,
        Decibel = 79,
        TemperatureRelative = 80,
        Resistance = 81,
        Raw2DecimalPlace = 82,
        CubicFeetMin = 83,
        MassFlow = 84,
        ShorterDistance = 85,
        PulsesPerRevolution = 86,
        Power = 87,
        MassPerEnergy = 88,
        Position = 89,
        MassRatio = 90,
        DensitySmall = 91,
        /// <summary>
        /// This member has the highest value and no trailing comma, so adding a member after it
        /// means adding a comma here as well.
        /// </summary>
        Flowx10 = 92

        /*** WARNING SOME STRING FIXED HERE. ADD ENUM IN CORRECT ORDER ***/

        /*** WARNING EXPANDING ***/
    }

    /// <summary>
    /// Handler signature that receives the raising object and a UnitTypeEventArgs.
    /// </summary>
    public delegate void UnitTypeEventHandler(object source, UnitTypeEventArgs e);
}
