/*
 * Builds and owns a catalogue of unit converters that turn raw channel values into displayed
 * readings. It sorts them into groups and unit items and keeps one selected converter for each
 * channel type. The constructor fills a UnitConverterCollection tree through Add, which also makes
 * the first converter registered for each channel type its selected one. It then restores the
 * saved selections by path from UnitSettings. When the collection reports a selection through
 * UnitConverterSelected, ApplyConverter updates the per-type dictionary and raises
 * UnitConverterChanged, and Save writes the selected paths back. GetSelectedConverter and
 * ConvertRawToRaw read that dictionary to display or rescale raw values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using com.Lorvabex.GenericLibrary.Tools;
using com.Lorvabex.ECUManager.Resources;

namespace com.Lorvabex.ECUManager.Core.UnitConversion
{
    /// <summary>
    /// Besides holding the converter tree, a UnitManager can be enumerated directly: a foreach over
    /// it walks the collection's converters by index through GetEnumerator, and
    /// GetSelectedConverter relies on that walk when its dictionary has no entry.
    /// </summary>
    public class UnitManager : IEnumerable<UnitConverter>
    {
        /// <summary>
        /// Shared instance used across the program; it is built by the static field initializer
        /// below, so the whole converter table is created and the saved selections restored before
        /// this property first returns it.
        /// </summary>
        public static UnitManager GlobalUnitManager { get { return m_unitManager; } }

        /// <summary>
        /// Running the constructor here means the first use of the shared manager reads
        /// UnitSettings.Default.SelectedUnits once; later changes to the settings are not read
        /// again by this instance.
        /// </summary>
        private static UnitManager m_unitManager = new UnitManager();

        /// <summary>
        /// Maps a scaled or offset variant of a quantity to the base type it shares a scale with,
        /// for example every angle variant to Angle. ConvertRawToRaw calls it on both types and
        /// refuses to convert unless the two results are equal.
        /// </summary>
        public static UnitType GetPatriarchalUnitType(UnitType unitType)
        {
            switch (unitType)
            {
                // Example: AngleIgnSprt2K raw 250 reads 5 degrees (nodes (0,-20) and (200,0), so
                // 0.1 degree per raw step), and the Angle converter's node (10,1) turns 5 degrees
                // back into raw 50.
                case UnitType.AngleIgnSprt2K:
                case UnitType.AngleOffset10deg:
                case UnitType.RetardAngle:
                    return UnitType.Angle;
                // Example: RPMx1000 raw 30 reads 3000 RPM (node 1000 to 100000, so 100 RPM per
                // step), and the EngineSpeed converter, which reads raw as RPM, gives raw 3000.
                case UnitType.RPMx1000:
                    return UnitType.EngineSpeed;
                // These percentage variants all convert through the Percentage converter's scale
                // of 0.1 percent per raw step. For example, Percentage2For1 raw 100 reads 50
                // percent, which is Percentage raw 500.
                case UnitType.Percentage1For1:
                case UnitType.PercentageInjAirTempCorr:
                case UnitType.PercentageInjBaroCorr:
                case UnitType.Percentage4For1:
                case UnitType.Percentage2For1:
                case UnitType.PercentageMapCorr:
                case UnitType.PercentageEGTCorr:
                    return UnitType.Percentage;
                // Example with the kPa item selected: MegaPressure raw 151 reads 50 kPa (zero at
                // raw 101, 1 kPa per step), which the Pressure kPa converter (zero at raw 1013,
                // 0.1 kPa per step) turns into raw 1513.
                case UnitType.MegaPressure:
                    return UnitType.Pressure;
                // Example: Time_s20For1 raw 10 reads 0.5 s (0.05 s per step), and Time_s10For1 at
                // 0.1 s per step gives raw 5. Both map to Time_s, so ConvertRawToRaw accepts the
                // pair.
                case UnitType.Time_s20For1:
                case UnitType.Time_s10For1:
                case UnitType.Time_s200For1:
                case UnitType.Time_s100For1:
                case UnitType.Time_ms_as_s:
                    return UnitType.Time_s;
                // Example: Time_us4For1 raw 250 reads 1 ms (raw 1000 reads 4 ms), and Time_us,
                // whose raw 1000 reads 1 ms, gives raw 1000.
                case UnitType.Time_us:
                case UnitType.Time_us4For1:
                case UnitType.Time_ms1For10:
                case UnitType.Time_ms200For1:
                case UnitType.Time_ms1For5:
                    return UnitType.Time_ms;
                // Example: BatteryVoltage raw 5000 reads 5 V (1 mV per step), and the Voltage
                // converter's node (1023,5) gives raw 1023.
                case UnitType.BatteryVoltage:
                    return UnitType.Voltage;
            }
            // Any type not listed is its own base. Unlisted types such as Temperature and
            // TemperatureRelative therefore stay distinct, and ConvertRawToRaw will not convert
            // between them.
            return unitType;
        }
        
        /// <summary>
        /// Raised by ApplyConverter with the channel type whose selected converter was replaced. It
        /// is not raised when the same converter is selected again.
        /// </summary>
        public event UnitTypeEventHandler UnitConverterChanged;
        /// <summary>
        /// Tree of groups, items and converters. Add places a converter under groupName and
        /// itemName. The same converter instance can sit under more than one item, for example the
        /// kPa per second and the absolute psi converters, which is why Ripen walks every owner.
        /// </summary>
        private UnitConverterCollection m_unitConverterCollection;
        /// <summary>
        /// Maps a ChannelType, the int value of a UnitType, to the converter currently used for it.
        /// Add fills it (the first registration for a type wins), ApplyConverter replaces entries
        /// when a selection is reported, and GetSelectedConverter adds entries lazily on a miss.
        /// </summary>
        private Dictionary<int, UnitConverter> m_selectedConverters;

        /// <summary>
        /// Builds the full converter table, then restores saved selections. The order matters:
        /// every Add must run before the handler is attached and the saved paths are applied, so
        /// that the restored selections can replace the first-registered defaults.
        /// </summary>
        public UnitManager()
        {

            //-------------------------------------------------
            //
            //    Init
            //
            //-------------------------------------------------
            m_unitConverterCollection = new UnitConverterCollection();
            m_unitConverterCollection.Name = "UnitConverters";
            // Created before the first Create*Group call, because every Add writes into it.
            m_selectedConverters = new Dictionary<int, UnitConverter>();

            // The order of these calls and of the Adds that follow sets the defaults. For a
            // channel type registered more than once, the converter added first stays selected
            // until a saved or new selection replaces it, so reordering changes the readings shown
            // when nothing is saved.
            CreateEngineSpeedGroup(UnitStrings.Group_EngineSpeed);
            CreateFuelVolumeGroup(UnitStrings.Group_FuelVolume);
            CreatePressureGroup(UnitStrings.Group_Pressure);
            CreateDistanceGroup(UnitStrings.Group_Distance);
            CreateAFRGroup(UnitStrings.Group_AFR);
            CreateTemperatureGroup(UnitStrings.Group_Temperature);
            CreateVoltageGroup(UnitStrings.Group_Voltage);
            CreateEngineVolumeGroup(UnitStrings.Group_EngineVolume);
            CreateAccelerationGroup(UnitStrings.Group_Acceleration);
            CreateTorqueGroup(UnitStrings.Group_Torque);
            CreateAngleGroup(UnitStrings.Group_Angle);
            CreateDecibelGroup(UnitStrings.Group_Decibel);
            CreateMassFlowGroup(UnitStrings.Group_MassFlow);
            CreateShorterGroup(UnitStrings.Group_ShorterDistance);
            CreatePowerGroup(UnitStrings.Group_Power);
            CreateMassPerEnergyGroup(UnitStrings.Group_MassPerEnergy);
            CreatePositionGroup(UnitStrings.Group_Position);
            CreateMassRatioGroup(UnitStrings.Group_MassRatio);
            CreateDensityGroup(UnitStrings.Units_Density);

            //Raw
            UnitConverter rawUnitConverter = new UnitConverter(string.Empty);
            // UnitType.Raw is the fallback for every unknown channel type in
            // GetSelectedConverter, so this converter must always be registered.
            rawUnitConverter.ChannelType = (int)UnitType.Raw;
            // Raw 0 reads 0 and raw 1000 reads 1000, so this converter shows the raw value
            // unchanged, labelled [Raw].
            rawUnitConverter.AddNode(0, 0, "[Raw]");
            rawUnitConverter.AddNode(1000, 1000, "[Raw]");

            // Each converter registered outside the Create*Group methods gets its own group named
            // after it, except where a comment below notes a shared name.
            Add("Raw", "Raw", rawUnitConverter, true);

            //Current
            UnitConverter currentUnitConverter = new UnitConverter("mA");
            currentUnitConverter.ChannelType = (int)UnitType.Current;
            currentUnitConverter.LargeIncrement = 30;
            currentUnitConverter.NormalIncrement = 5;
            currentUnitConverter.SmallIncrement = 1;
            // The two nodes make current an identity scale: raw 100 reads 100 mA.
            currentUnitConverter.AddNode(0, 0, "mA");
            currentUnitConverter.AddNode(100, 100, "mA");

            Add("Current", "mA", currentUnitConverter, true);

            //Resistance
            UnitConverter resistanceUnitConverter = new UnitConverter("Ohms");
            resistanceUnitConverter.ChannelType = (int)UnitType.Resistance;
            resistanceUnitConverter.LargeIncrement = 1000;
            resistanceUnitConverter.NormalIncrement = 100;
            resistanceUnitConverter.SmallIncrement = 1;
            resistanceUnitConverter.DecimalPlaces = 1;
            // Raw 10 reads 1 ohm, so each raw step is 0.1 ohm; DecimalPlaces 1 shows that step.
            resistanceUnitConverter.AddNode(0, 0, "Ω");
            resistanceUnitConverter.AddNode(10, 1, "Ω");

            Add("Resistance", "Ω", resistanceUnitConverter, true);

            //Economy
            UnitConverter economyUnitConverter = new UnitConverter("L / 100km");
            economyUnitConverter.ChannelType = (int)UnitType.FuelEcomony;
            economyUnitConverter.LargeIncrement = 30;
            economyUnitConverter.NormalIncrement = 5;
            economyUnitConverter.SmallIncrement = 1;
            economyUnitConverter.AddNode(0, 0, "L/100km");
            // Raw 100 reads 10 L/100km, so each raw step is 0.1; the item is registered under the
            // name "L".
            economyUnitConverter.AddNode(100, 10, "L/100km");
            economyUnitConverter.DecimalPlaces = 2;

            Add("Economy", "L", economyUnitConverter, true);

            //Percentage
            UnitConverter percentageUnitConverter = new UnitConverter("%");
            percentageUnitConverter.ChannelType = (int)UnitType.Percentage;
            percentageUnitConverter.LargeIncrement = 100;
            percentageUnitConverter.NormalIncrement = 10;
            percentageUnitConverter.SmallIncrement = 2;
            percentageUnitConverter.AddNode(0, 0, "%");
            // Raw 1000 reads 100 percent, so a raw step is 0.1 percent. The percentage variants in
            // GetPatriarchalUnitType are rescaled against this converter.
            percentageUnitConverter.AddNode(1000, 100, "%");
            percentageUnitConverter.DecimalPlaces = 1;

            Add("Percentage", "%", percentageUnitConverter, true);

            //Seconds
            UnitConverter secondsUnitConverter = new UnitConverter("Seconds");
            secondsUnitConverter.ChannelType = (int)UnitType.Time_s;
            // Identity scale in seconds. The Time_s variants convert through whatever converter is
            // selected for Time_s, which is this one unless another Time_s converter is registered
            // or picked.
            secondsUnitConverter.AddNode(0, 0, "s");
            secondsUnitConverter.AddNode(1000, 1000, "s");

            Add("Seconds", "s", secondsUnitConverter, true);

            //Milliseconds
            UnitConverter millisecondsUnitConverter = new UnitConverter("Milliseconds");
            // Identity scale in milliseconds, used as the common scale for the Time_ms variants in
            // GetPatriarchalUnitType.
            millisecondsUnitConverter.ChannelType = (int)UnitType.Time_ms;
            millisecondsUnitConverter.AddNode(0, 0, "ms");
            millisecondsUnitConverter.AddNode(1000, 1000, "ms");

            Add("Milliseconds", "ms", millisecondsUnitConverter, true);

            //FuelTime
            UnitConverter fuelTimeUnitConverter = new UnitConverter("Fuel Time");
            fuelTimeUnitConverter.ChannelType = (int)UnitType.Time_us;
            fuelTimeUnitConverter.LargeIncrement = 500;
            fuelTimeUnitConverter.NormalIncrement = 50;
            fuelTimeUnitConverter.SmallIncrement = 4;
            // Raw 1000 reads 1 ms, so the raw value is in microseconds while the label shows
            // milliseconds with three decimals.
            fuelTimeUnitConverter.AddNode(0, 0, "ms");
            fuelTimeUnitConverter.AddNode(1000, (1), "ms");
            fuelTimeUnitConverter.DecimalPlaces = 3;

            Add("Fuel Time", "ms", fuelTimeUnitConverter, true);

            //Inverted Lambda
            UnitConverter invertLambdaUnitConverter = new UnitConverter("Inverted Lambda");
            invertLambdaUnitConverter.ChannelType = (int)UnitType.InvertedLambda;
            invertLambdaUnitConverter.DecimalPlaces = 3;
            invertLambdaUnitConverter.SmallIncrement = 2;
            invertLambdaUnitConverter.AddNode(0, 0, "");
            // Raw 1000 reads 1 with no unit label, so a raw step is 0.001. It is registered under
            // the group name "MAF Tune".
            invertLambdaUnitConverter.AddNode(1000, 1, "");

            Add("MAF Tune", "Inverted Lambda", invertLambdaUnitConverter, true);

            //RelativeLoad
            UnitConverter loadRelativeUnitConverter = new UnitConverter("Relative Load");
            loadRelativeUnitConverter.ChannelType = (int)UnitType.RelativeLoad;
            loadRelativeUnitConverter.DecimalPlaces = 1;
            loadRelativeUnitConverter.AddNode(0, 0, "%EBP");
            // Raw 1000 reads 100 %EBP, so a raw step is 0.1.
            loadRelativeUnitConverter.AddNode(1000, (100), "%EBP");

            Add("Relative Load", "Relative Load", loadRelativeUnitConverter, true);

            //Steps 
            UnitConverter stepsUnitConverter = new UnitConverter("steps");
            stepsUnitConverter.ChannelType = (int)UnitType.SM_Steps;
            stepsUnitConverter.LargeIncrement = 20;
            stepsUnitConverter.NormalIncrement = 10;
            stepsUnitConverter.SmallIncrement = 1;
            stepsUnitConverter.AddNode(0, 0, "steps");
            // Identity scale: one raw step is one step, with no decimals.
            stepsUnitConverter.AddNode(1, (1), "steps");
            stepsUnitConverter.DecimalPlaces = 0;

            Add("steps", "steps", stepsUnitConverter, true);

            //StepRate 
            UnitConverter stepsRateUnitConverter = new UnitConverter("stepRate");
            stepsRateUnitConverter.ChannelType = (int)UnitType.StepRate;
            stepsRateUnitConverter.LargeIncrement = 20;
            stepsRateUnitConverter.NormalIncrement = 10;
            stepsRateUnitConverter.SmallIncrement = 1;
            stepsRateUnitConverter.AddNode(0, 0, "steps/s");
            stepsRateUnitConverter.AddNode(1, (1), "steps/s");
            stepsRateUnitConverter.DecimalPlaces = 0;

            // Registered under the same group and item names as the steps converter above, but
            // with a different ChannelType (StepRate rather than SM_Steps).
            Add("steps", "steps", stepsRateUnitConverter, true);

            //Milliseconds per engine cycle
            UnitConverter millisecondsPerEngCycleUnitConverter = new UnitConverter("ms/engCycle");
            millisecondsPerEngCycleUnitConverter.ChannelType = (int)UnitType.msPerEngCyl;
            millisecondsPerEngCycleUnitConverter.LargeIncrement = 100;
            millisecondsPerEngCycleUnitConverter.NormalIncrement = 50;
            millisecondsPerEngCycleUnitConverter.SmallIncrement = 10;
            millisecondsPerEngCycleUnitConverter.AddNode(0, 0, "ms/ECyc");
            // Raw 1000 reads 1 ms/ECyc, so a raw step is 0.001, shown with three decimals.
            millisecondsPerEngCycleUnitConverter.AddNode(1000, 1, "ms/ECyc");
            millisecondsPerEngCycleUnitConverter.DecimalPlaces = 3;

            // Shares the "Milliseconds"/"ms" names used for UnitType.Time_ms, but this converter is
            // UnitType.msPerEngCyl.
            Add("Milliseconds", "ms", millisecondsPerEngCycleUnitConverter, true);

            //Metres 
            UnitConverter metresUnitConverter = new UnitConverter("Metres");
            metresUnitConverter.ChannelType = (int)UnitType.ShortDistance;
            metresUnitConverter.LargeIncrement = 10;
            metresUnitConverter.NormalIncrement = 5;
            metresUnitConverter.SmallIncrement = 1;
            metresUnitConverter.AddNode(0, 0, "m");
            // Raw 10 reads 1 m, so a raw step is 0.1 m.
            metresUnitConverter.AddNode(10, (1), "m");
            metresUnitConverter.DecimalPlaces = 1;

            Add("Metres", "Metres", metresUnitConverter, true);

            //Hertz 
            UnitConverter hertzUnitConverter = new UnitConverter("Hertz");
            hertzUnitConverter.ChannelType = (int)UnitType.Frequency;
            hertzUnitConverter.LargeIncrement = 100;
            hertzUnitConverter.NormalIncrement = 50;
            hertzUnitConverter.SmallIncrement = 1;
            hertzUnitConverter.AddNode(0, 0, "Hz");
            // Identity scale in hertz.
            hertzUnitConverter.AddNode(1, (1), "Hz");
            hertzUnitConverter.DecimalPlaces = 0;

            Add("Hertz", "Hertz", hertzUnitConverter, true);

            //141 Percent
            UnitConverter _141PercentageUnitConverter = new UnitConverter("%141");
            _141PercentageUnitConverter.ChannelType = (int)UnitType.Percentage1For1;
            _141PercentageUnitConverter.LargeIncrement = 10;
            _141PercentageUnitConverter.NormalIncrement = 1;
            _141PercentageUnitConverter.SmallIncrement = 1;
            _141PercentageUnitConverter.AddNode(0, 0, "%");
            // Raw 100 reads 100 percent, one percent per raw step. This is a different scale from
            // the Percentage converter it maps to in GetPatriarchalUnitType.
            _141PercentageUnitConverter.AddNode(100, 100, "%");
            _141PercentageUnitConverter.DecimalPlaces = 0;

            Add("%141", "%141", _141PercentageUnitConverter, true);

            //Inj Air Temp Percentage
            UnitConverter percentageInjAirTempCorrUnitConverter = new UnitConverter("InjAirCorr%");
            percentageInjAirTempCorrUnitConverter.ChannelType = (int)UnitType.PercentageInjAirTempCorr;
            percentageInjAirTempCorrUnitConverter.LargeIncrement = 10;
            percentageInjAirTempCorrUnitConverter.NormalIncrement = 5;
            percentageInjAirTempCorrUnitConverter.SmallIncrement = 1;
            // Raw 125 reads 0 and raw 0 reads -12.5 percent, so each raw step adds 0.1 percent.
            // The scale is centred on raw 125, and raw values below that read negative.
            percentageInjAirTempCorrUnitConverter.AddNode(125, 0, "%");
            percentageInjAirTempCorrUnitConverter.AddNode(0, -12.5F, "%");
            percentageInjAirTempCorrUnitConverter.DecimalPlaces = 1;

            Add("InjAirCorr%", "InjAirCorr%", percentageInjAirTempCorrUnitConverter, true);

            //Inj Baro Percentage
            UnitConverter percentageInjBaroCorrUnitConverter = new UnitConverter("InjBaroCorr%");
            percentageInjBaroCorrUnitConverter.ChannelType = (int)UnitType.PercentageInjBaroCorr;
            percentageInjBaroCorrUnitConverter.LargeIncrement = 10;
            percentageInjBaroCorrUnitConverter.NormalIncrement = 5;
            percentageInjBaroCorrUnitConverter.SmallIncrement = 1;
            // Raw 100 reads 0 and raw 0 reads -50 percent, so each raw step is 0.5 percent. For
            // example, raw 120 reads +10 percent.
            percentageInjBaroCorrUnitConverter.AddNode(100, 0, "%");
            percentageInjBaroCorrUnitConverter.AddNode(0, -50, "%");
            percentageInjBaroCorrUnitConverter.DecimalPlaces = 1;

            Add("InjBaroCorr%", "InjBaroCorr%", percentageInjBaroCorrUnitConverter, true);

            //ms441
            UnitConverter ms441UnitConverter = new UnitConverter("ms441");
            ms441UnitConverter.ChannelType = (int)UnitType.Time_us4For1;
            ms441UnitConverter.LargeIncrement = 1000;
            ms441UnitConverter.NormalIncrement = 500;
            ms441UnitConverter.SmallIncrement = 250;
            // Raw 1000 reads 4 ms, so a raw step is 0.004 ms. The larger node is given first here;
            // the shown code does not depend on that order.
            ms441UnitConverter.AddNode(1000, 4, "ms");
            ms441UnitConverter.AddNode(0, 0, "ms");
            ms441UnitConverter.DecimalPlaces = 3;

            Add("ms441", "ms441", ms441UnitConverter, true);

            //441 %
            UnitConverter percentage441UnitConverter = new UnitConverter("%441");
            percentage441UnitConverter.ChannelType = (int)UnitType.Percentage4For1;
            percentage441UnitConverter.LargeIncrement = 20;
            percentage441UnitConverter.NormalIncrement = 4;
            percentage441UnitConverter.SmallIncrement = 1;
            // Raw 1 reads 0.25 percent, so raw 400 reads 100 percent.
            percentage441UnitConverter.AddNode(1, 0.25F, "%");
            percentage441UnitConverter.AddNode(0, 0, "%");
            percentage441UnitConverter.DecimalPlaces = 2;

            Add("%441", "%441", percentage441UnitConverter, true);

            //Angle 2K
            UnitConverter angleIgnSprt2KUnitConverter = new UnitConverter("AngleIgnSprt2K");
            angleIgnSprt2KUnitConverter.ChannelType = (int)UnitType.AngleIgnSprt2K;
            angleIgnSprt2KUnitConverter.LargeIncrement = 100;
            angleIgnSprt2KUnitConverter.NormalIncrement = 10;
            angleIgnSprt2KUnitConverter.SmallIncrement = 2;
            // Raw 0 reads -20 degrees and raw 200 reads 0, so the scale is 0.1 degree per step
            // offset by -20. Raw 450, for example, reads +25 degrees.
            angleIgnSprt2KUnitConverter.AddNode(0, -20, "°");
            angleIgnSprt2KUnitConverter.AddNode(200, 0, "°");
            angleIgnSprt2KUnitConverter.DecimalPlaces = 1;

            Add("AngleIgnSprt2K", "AngleIgnSprt2K", angleIgnSprt2KUnitConverter, true);

            //Angle Offset From 10
            UnitConverter angleOffset10degUnitConverter = new UnitConverter("Offset10degAngle");
            angleOffset10degUnitConverter.ChannelType = (int)UnitType.AngleOffset10deg;
            angleOffset10degUnitConverter.LargeIncrement = 20;
            angleOffset10degUnitConverter.NormalIncrement = 10;
            angleOffset10degUnitConverter.SmallIncrement = 2;
            // Same 0.1 degree step as above but offset by -10, so raw 100 reads 0 and raw 300
            // reads +20 degrees.
            angleOffset10degUnitConverter.AddNode(0, -10, "°");
            angleOffset10degUnitConverter.AddNode(100, 0, "°");
            angleOffset10degUnitConverter.DecimalPlaces = 1;

            Add("Offset10degAngle", "Offset10degAngle", angleOffset10degUnitConverter, true);

            //Time 20% Step 1
            UnitConverter timeS20For1UnitConverter = new UnitConverter("s20For1");
            timeS20For1UnitConverter.ChannelType = (int)UnitType.Time_s20For1;
            timeS20For1UnitConverter.LargeIncrement = 20;
            timeS20For1UnitConverter.NormalIncrement = 10;
            timeS20For1UnitConverter.SmallIncrement = 2;
            timeS20For1UnitConverter.AddNode(0, 0, "s");
            // Raw 1 reads 0.05 s, so raw 20 reads one second.
            timeS20For1UnitConverter.AddNode(1, 0.05F, "s");
            timeS20For1UnitConverter.DecimalPlaces = 2;

            Add("s20For1", "s20For1", timeS20For1UnitConverter, true);

            //Time 10% Step 1
            UnitConverter timeS10For1UnitConverter = new UnitConverter("s10For1");
            timeS10For1UnitConverter.ChannelType = (int)UnitType.Time_s10For1;
            timeS10For1UnitConverter.LargeIncrement = 20;
            timeS10For1UnitConverter.NormalIncrement = 10;
            timeS10For1UnitConverter.SmallIncrement = 2;
            timeS10For1UnitConverter.AddNode(0, 0, "s");
            // Raw 1 reads 0.1 s.
            timeS10For1UnitConverter.AddNode(1, 0.1F, "s");
            timeS10For1UnitConverter.DecimalPlaces = 1;

            Add("s10For1", "s10For1", timeS10For1UnitConverter, true);

            //Time 2% Step 1
            UnitConverter timeS200For1UnitConverter = new UnitConverter("s200For1");
            timeS200For1UnitConverter.ChannelType = (int)UnitType.Time_s200For1;
            timeS200For1UnitConverter.LargeIncrement = 20;
            timeS200For1UnitConverter.NormalIncrement = 10;
            timeS200For1UnitConverter.SmallIncrement = 2;
            timeS200For1UnitConverter.AddNode(0, 0, "s");
            // Raw 1 reads 0.005 s, so raw 200 reads one second; three decimals are needed to show
            // a single step.
            timeS200For1UnitConverter.AddNode(1, 0.005F, "s");
            timeS200For1UnitConverter.DecimalPlaces = 3;

            Add("s200For1", "s200For1", timeS200For1UnitConverter, true);

            //241 Percent
            UnitConverter _241PercentageUnitConverter = new UnitConverter("%241");
            _241PercentageUnitConverter.ChannelType = (int)UnitType.Percentage2For1;
            _241PercentageUnitConverter.LargeIncrement = 25;
            _241PercentageUnitConverter.NormalIncrement = 5;
            _241PercentageUnitConverter.SmallIncrement = 1;
            // Raw 1 reads 0.5 percent, so raw 200 reads 100 percent.
            _241PercentageUnitConverter.AddNode(1, 0.5F, "%");
            _241PercentageUnitConverter.AddNode(0, 0, "%");
            _241PercentageUnitConverter.DecimalPlaces = 1;

            Add("%241", "%241", _241PercentageUnitConverter, true);

            //Stoich
            UnitConverter stoichUnitConverter = new UnitConverter("Stoichiometry");
            stoichUnitConverter.ChannelType = (int)UnitType.Stoichiometry;
            stoichUnitConverter.LargeIncrement = 2000;
            stoichUnitConverter.NormalIncrement = 1000;
            stoichUnitConverter.SmallIncrement = 100;
            // Raw 1000 reads 1 and raw 0 reads 0, so a raw step is 0.001 labelled AFR.
            // UnitType.Stoichiometry is its own base in GetPatriarchalUnitType.
            stoichUnitConverter.AddNode(1000, 1, "AFR");
            stoichUnitConverter.AddNode(0, 0, "AFR");
            stoichUnitConverter.DecimalPlaces = 1;

            Add("Stoichiometry", "Stoichiometry", stoichUnitConverter, true);

            //Percentage Map Correction
            UnitConverter percentageMapCorrUnitConverter = new UnitConverter("PercentageMapCorr");
            percentageMapCorrUnitConverter.ChannelType = (int)UnitType.PercentageMapCorr;
            percentageMapCorrUnitConverter.LargeIncrement = 10;
            percentageMapCorrUnitConverter.NormalIncrement = 2;
            percentageMapCorrUnitConverter.SmallIncrement = 1;
            // Raw 200 reads 0 and raw 0 reads -100 percent, so each step is 0.5 percent. For
            // example, raw 300 reads +50 percent.
            percentageMapCorrUnitConverter.AddNode(200, 0, "%");
            percentageMapCorrUnitConverter.AddNode(0, -100, "%");
            percentageMapCorrUnitConverter.DecimalPlaces = 1;

            Add("PercentageMapCorr", "PercentageMapCorr", percentageMapCorrUnitConverter, true);

            //Percentage EGT Correction
            UnitConverter percentageEGTCorrUnitConverter = new UnitConverter("PercentageEGTCorr");
            percentageEGTCorrUnitConverter.ChannelType = (int)UnitType.PercentageEGTCorr;
            percentageEGTCorrUnitConverter.LargeIncrement = 10;
            percentageEGTCorrUnitConverter.NormalIncrement = 2;
            percentageEGTCorrUnitConverter.SmallIncrement = 1;
            // Raw 100 reads 0 and raw 0 reads -100 percent, so each step is 1 percent.
            percentageEGTCorrUnitConverter.AddNode(100, 0, "%");
            percentageEGTCorrUnitConverter.AddNode(0, -100, "%");
            percentageEGTCorrUnitConverter.DecimalPlaces = 1;

            Add("PercentageEGTCorr", "PercentageEGTCorr", percentageEGTCorrUnitConverter, true);

            //Time Step 100% Step 1
            UnitConverter timeS100For1UnitConverter = new UnitConverter("Time_s100For1");
            timeS100For1UnitConverter.ChannelType = (int)UnitType.Time_s100For1;
            timeS100For1UnitConverter.LargeIncrement = 10;
            timeS100For1UnitConverter.NormalIncrement = 2;
            timeS100For1UnitConverter.SmallIncrement = 1;
            // Raw 100 reads 1 s, so a raw step is 0.01 s.
            timeS100For1UnitConverter.AddNode(100, 1, "s");
            timeS100For1UnitConverter.AddNode(0, 0, "s");
            timeS100For1UnitConverter.DecimalPlaces = 2;

            Add("Time_s100For1", "Time_s100For1", timeS100For1UnitConverter, true);

            //Time 10% Step 1
            UnitConverter timeMs1For10UnitConverter = new UnitConverter("Time_ms1For10");
            timeMs1For10UnitConverter.ChannelType = (int)UnitType.Time_ms1For10;
            timeMs1For10UnitConverter.LargeIncrement = 500;
            timeMs1For10UnitConverter.NormalIncrement = 100;
            timeMs1For10UnitConverter.SmallIncrement = 50;
            timeMs1For10UnitConverter.AddNode(0, 0, "s");
            // Raw 1 reads 0.01, labelled s. This type maps to Time_ms in GetPatriarchalUnitType.
            timeMs1For10UnitConverter.AddNode(1, .01F, "s");
            timeMs1For10UnitConverter.DecimalPlaces = 2;

            Add("Time_ms1For10", "Time_ms1For10", timeMs1For10UnitConverter, true);

            //Time 20% Step 1
            UnitConverter timeMs1For5UnitConverter = new UnitConverter("Time_ms1For5");
            timeMs1For5UnitConverter.ChannelType = (int)UnitType.Time_ms1For5;
            timeMs1For5UnitConverter.LargeIncrement = 250;
            timeMs1For5UnitConverter.NormalIncrement = 50;
            timeMs1For5UnitConverter.SmallIncrement = 25;
            timeMs1For5UnitConverter.AddNode(0, 0, "ms");
            // Raw 1 reads 5 ms.
            timeMs1For5UnitConverter.AddNode(1, 5, "ms");
            timeMs1For5UnitConverter.DecimalPlaces = 2;

            Add("Time_ms1For5", "Time_ms1For5", timeMs1For5UnitConverter, true);


            //Time 2% Step 1
            UnitConverter timeMs200For1UnitConverter = new UnitConverter("ms200For1");
            timeMs200For1UnitConverter.ChannelType = (int)UnitType.Time_ms200For1;
            timeMs200For1UnitConverter.LargeIncrement = 20;
            timeMs200For1UnitConverter.NormalIncrement = 10;
            timeMs200For1UnitConverter.SmallIncrement = 2;
            timeMs200For1UnitConverter.AddNode(0, 0, "ms");
            // Same nodes as the Time_ms1For5 converter: raw 1 reads 5 ms. DecimalPlaces is 0 here
            // rather than 2.
            timeMs200For1UnitConverter.AddNode(1, 5, "ms");
            timeMs200For1UnitConverter.DecimalPlaces = 0;

            // From here on, several converters use their own Name as both group and item name, so
            // each forms a one-item group.
            Add(timeMs200For1UnitConverter.Name, timeMs200For1UnitConverter.Name, timeMs200For1UnitConverter, true);
            //Gear
            UnitConverter gearUnitConverter = new UnitConverter("Gear");
            gearUnitConverter.ChannelType = (int)UnitType.Gear;
            gearUnitConverter.LargeIncrement = 2;
            gearUnitConverter.NormalIncrement = 1;
            gearUnitConverter.SmallIncrement = 1;
            gearUnitConverter.AddNode(0, 0, "gear");
            // Identity scale for gear numbers.
            gearUnitConverter.AddNode(1, 1, "gear");
            gearUnitConverter.DecimalPlaces = 0;

            Add(gearUnitConverter.Name, gearUnitConverter.Name, gearUnitConverter, true);
            //Time milliseconds to Seconds
            UnitConverter timeMsAsSUnitConverter = new UnitConverter("Time ms as seconds");
            timeMsAsSUnitConverter.ChannelType = (int)UnitType.Time_ms_as_s;
            timeMsAsSUnitConverter.LargeIncrement = 1000;
            timeMsAsSUnitConverter.NormalIncrement = 500;
            timeMsAsSUnitConverter.SmallIncrement = 100;
            timeMsAsSUnitConverter.AddNode(0, 0, "s");
            // Raw 1000 reads 1 s, so a millisecond raw value is shown in seconds. The type still
            // maps to Time_s for conversions.
            timeMsAsSUnitConverter.AddNode(1000, 1, "s");
            timeMsAsSUnitConverter.DecimalPlaces = 3;

            Add(timeMsAsSUnitConverter.Name, timeMsAsSUnitConverter.Name, timeMsAsSUnitConverter, true);

            //PID 500 multiplier
            UnitConverter PID500UnitConverter = new UnitConverter("PID500");
            PID500UnitConverter.ChannelType = (int)UnitType.PID500;
            PID500UnitConverter.LargeIncrement = 50;
            PID500UnitConverter.NormalIncrement = 5;
            PID500UnitConverter.SmallIncrement = 1;
            PID500UnitConverter.AddNode(0, 0, "");
            // Each PID converter below follows one pattern: raw N, taken from the converter's
            // name, reads 100 with no unit label. Here raw 500 reads 100, so a raw step is 0.2 and
            // raw 250 reads 50.
            PID500UnitConverter.AddNode(500, 100F, "");
            PID500UnitConverter.DecimalPlaces = 1;

            Add(PID500UnitConverter.Name, PID500UnitConverter.Name, PID500UnitConverter, true);

            //PID 1000 multiplier
            UnitConverter PID1000UnitConverter = new UnitConverter("PID1000");
            PID1000UnitConverter.ChannelType = (int)UnitType.PID1000;
            PID1000UnitConverter.LargeIncrement = 100;
            PID1000UnitConverter.NormalIncrement = 10;
            PID1000UnitConverter.SmallIncrement = 1;
            PID1000UnitConverter.AddNode(0, 0, "");
            PID1000UnitConverter.AddNode(1000, 100F, "");
            PID1000UnitConverter.DecimalPlaces = 1;

            Add(PID1000UnitConverter.Name, PID1000UnitConverter.Name, PID1000UnitConverter, true);

            //PID 2000 multiplier
            UnitConverter PID2000UnitConverter = new UnitConverter("PID2000");
            PID2000UnitConverter.ChannelType = (int)UnitType.PID2000;
            PID2000UnitConverter.LargeIncrement = 200;
            PID2000UnitConverter.NormalIncrement = 20;
            PID2000UnitConverter.SmallIncrement = 1;
            PID2000UnitConverter.AddNode(0, 0, "");
            // Raw 2000 reads 100, 0.05 per step, shown with two decimals.
            PID2000UnitConverter.AddNode(2000, 100F, "");
            PID2000UnitConverter.DecimalPlaces = 2;

            Add(PID2000UnitConverter.Name, PID2000UnitConverter.Name, PID2000UnitConverter, true);


            //PID 2500 multiplier
            UnitConverter PID2500UnitConverter = new UnitConverter("PID2500");
            PID2500UnitConverter.ChannelType = (int)UnitType.PID2500;
            PID2500UnitConverter.LargeIncrement = 250;
            PID2500UnitConverter.NormalIncrement = 25;
            PID2500UnitConverter.SmallIncrement = 1;
            PID2500UnitConverter.AddNode(0, 0, "");
            PID2500UnitConverter.AddNode(2500, 100F, "");
            PID2500UnitConverter.DecimalPlaces = 2;

            Add(PID2500UnitConverter.Name, PID2500UnitConverter.Name, PID2500UnitConverter, true);

            //PID 5000 multiplier
            UnitConverter PID5000UnitConverter = new UnitConverter("PID5000");
            PID5000UnitConverter.ChannelType = (int)UnitType.PID5000;
            PID5000UnitConverter.LargeIncrement = 500;
            PID5000UnitConverter.NormalIncrement = 50;
            PID5000UnitConverter.SmallIncrement = 1;
            PID5000UnitConverter.AddNode(0, 0, "");
            PID5000UnitConverter.AddNode(5000, 100F, "");
            PID5000UnitConverter.DecimalPlaces = 1;

            Add(PID5000UnitConverter.Name, PID5000UnitConverter.Name, PID5000UnitConverter, true);

            
            //PID 50000 multiplier
            UnitConverter PID50000UnitConverter = new UnitConverter("PID50000");
            PID50000UnitConverter.ChannelType = (int)UnitType.PID50000;
            PID50000UnitConverter.LargeIncrement = 5000;
            PID50000UnitConverter.NormalIncrement = 500;
            PID50000UnitConverter.SmallIncrement = 1;
            PID50000UnitConverter.AddNode(0, 0, "");
            // Raw 50000 reads 100, so a raw step is 0.002. With DecimalPlaces 1, a single step
            // does not show in the reading.
            PID50000UnitConverter.AddNode(50000, 100F, "");
            PID50000UnitConverter.DecimalPlaces = 1;

            Add(PID50000UnitConverter.Name, PID50000UnitConverter.Name, PID50000UnitConverter, true);

            //PID 25000 multiplier
            UnitConverter PID25000UnitConverter = new UnitConverter("PID25000");
            PID25000UnitConverter.ChannelType = (int)UnitType.PID25000;
            PID25000UnitConverter.LargeIncrement = 2500;
            PID25000UnitConverter.NormalIncrement = 250;
            PID25000UnitConverter.SmallIncrement = 1;
            PID25000UnitConverter.AddNode(0, 0, "");
            PID25000UnitConverter.AddNode(25000, 100F, "");
            PID25000UnitConverter.DecimalPlaces = 1;

            Add(PID25000UnitConverter.Name, PID25000UnitConverter.Name, PID25000UnitConverter, true);

            //PID 10000 multiplier
            UnitConverter PID10000UnitConverter = new UnitConverter("PID10000");
            PID10000UnitConverter.ChannelType = (int)UnitType.PID10000;
            PID10000UnitConverter.LargeIncrement = 1000;
            PID10000UnitConverter.NormalIncrement = 100;
            PID10000UnitConverter.SmallIncrement = 1;
            PID10000UnitConverter.AddNode(0, 0, "");
            PID10000UnitConverter.AddNode(10000, 100F, "");
            PID10000UnitConverter.DecimalPlaces = 1;

            Add(PID10000UnitConverter.Name, PID10000UnitConverter.Name, PID10000UnitConverter, true);

            //PID 40 multiplier
            UnitConverter PID40UnitConverter = new UnitConverter("PID40");
            PID40UnitConverter.ChannelType = (int)UnitType.PID40;
            PID40UnitConverter.LargeIncrement = 4;
            PID40UnitConverter.NormalIncrement = 1;
            PID40UnitConverter.SmallIncrement = 1;
            PID40UnitConverter.AddNode(0, 0, "");
            // The smallest of the PID scales: raw 40 reads 100, so each raw step is 2.5.
            PID40UnitConverter.AddNode(40, 100F, "");
            PID40UnitConverter.DecimalPlaces = 1;

            Add(PID40UnitConverter.Name, PID40UnitConverter.Name, PID40UnitConverter, true);

            //PID 20000 multiplier
            UnitConverter PID20000UnitConverter = new UnitConverter("PID20000");
            PID20000UnitConverter.ChannelType = (int)UnitType.PID20000;
            PID20000UnitConverter.LargeIncrement = 2000;
            PID20000UnitConverter.NormalIncrement = 200;
            PID20000UnitConverter.SmallIncrement = 1;
            PID20000UnitConverter.AddNode(0, 0, "");
            PID20000UnitConverter.AddNode(20000, 100F, "");
            PID20000UnitConverter.DecimalPlaces = 1;

            Add(PID20000UnitConverter.Name, PID20000UnitConverter.Name, PID20000UnitConverter, true);

            //PID 3000 multiplier
            UnitConverter PID3000UnitConverter = new UnitConverter("PID3000");
            PID3000UnitConverter.ChannelType = (int)UnitType.PID3000;
            PID3000UnitConverter.LargeIncrement = 300;
            PID3000UnitConverter.NormalIncrement = 30;
            PID3000UnitConverter.SmallIncrement = 1;
            PID3000UnitConverter.AddNode(0, 0, "");
            PID3000UnitConverter.AddNode(3000, 100F, "");
            PID3000UnitConverter.DecimalPlaces = 1;

            Add(PID3000UnitConverter.Name, PID3000UnitConverter.Name, PID3000UnitConverter, true);

            //Raw 2 decimals
            UnitConverter raw2DecimalPlacesUnitConverter = new UnitConverter("Raw2DecimalPlaces");
            raw2DecimalPlacesUnitConverter.ChannelType = (int)UnitType.Raw2DecimalPlace;
            raw2DecimalPlacesUnitConverter.AddNode(0, 0, "[Raw]" );
            // Raw 100 reads 1, so the raw value is shown divided by 100 with two decimals, still
            // labelled [Raw].
            raw2DecimalPlacesUnitConverter.AddNode(100, 1, "[Raw]");
            raw2DecimalPlacesUnitConverter.DecimalPlaces = 2;

            Add(raw2DecimalPlacesUnitConverter.Name, raw2DecimalPlacesUnitConverter.Name, raw2DecimalPlacesUnitConverter, true);

            //cu.ft. / min
            UnitConverter cubicFeetMinUnitConverter = new UnitConverter("CubicFeetMin");
            cubicFeetMinUnitConverter.ChannelType = (int)UnitType.CubicFeetMin;
            cubicFeetMinUnitConverter.AddNode(0, 0, "cfm");
            // Raw 100 reads 1 cfm, a step of 0.01.
            cubicFeetMinUnitConverter.AddNode(100, 1, "cfm");
            cubicFeetMinUnitConverter.DecimalPlaces = 2;

            Add(cubicFeetMinUnitConverter.Name, cubicFeetMinUnitConverter.Name, cubicFeetMinUnitConverter, true);

            UnitConverter pulsesPerRevUnitConverter = new UnitConverter("PulsesPerRev");
            pulsesPerRevUnitConverter.ChannelType = (int)UnitType.PulsesPerRevolution;
            pulsesPerRevUnitConverter.AddNode(0, 0, "Pulses/Rev");
            // Raw 1000 reads 1, a step of 0.001, shown with two decimals.
            pulsesPerRevUnitConverter.AddNode(1000, 1, "Pulses/Rev");
            pulsesPerRevUnitConverter.DecimalPlaces = 2;

            Add(pulsesPerRevUnitConverter.Name, pulsesPerRevUnitConverter.Name, pulsesPerRevUnitConverter, true);

            // The handler is attached only after every converter is registered and before the
            // saved selections are applied. Any UnitConverterSelected raised while restoring
            // therefore reaches ApplyConverter and replaces the first-registered default for that
            // channel type.
            m_unitConverterCollection.UnitConverterSelected += new UnitConverterEventHandler(m_unitConverterCollection_UnitConverterSelected);
            
            Branch<UnitConverter> _item;
            // Each entry is a tree path written by Save. Paths are applied in array order, so if
            // two saved paths cover the same channel type, the one applied later is the one left
            // in m_selectedConverters.
            foreach (string path in UnitSettings.Default.SelectedUnits)
            {
                // A saved path that no longer matches a branch, for example after an item is
                // renamed, yields null and is skipped. That type keeps its default.
                _item = m_unitConverterCollection.GetGrowth(path);
                if (_item != null)
                {
                    // Picks every child of the restored branch, the same call the UI uses, so a
                    // restored item selects all the converters under it.
                    SetSelectedGroupItem(_item);
                }
            }
        }

        /// <summary>
        /// All five angle converters sit under the single item "Degrees" but have different channel
        /// types, so picking that item can set Angle, RetardAngle, RetardAngularVelocity,
        /// AngularVelocity and degPerEngCyl together.
        /// </summary>
        private void CreateAngleGroup(string name)
        {
            UnitConverter degreesUnitConverter = new UnitConverter("Degrees");
            degreesUnitConverter.ChannelType = (int)UnitType.Angle;
            degreesUnitConverter.LargeIncrement = 100;
            degreesUnitConverter.NormalIncrement = 10;
            degreesUnitConverter.SmallIncrement = 2;
            degreesUnitConverter.AddNode(0, 0, "°");
            // Raw 10 reads 1 degree, a step of 0.1. This is the scale the angle variants in
            // GetPatriarchalUnitType convert through.
            degreesUnitConverter.AddNode(10, 1, "°");
            degreesUnitConverter.DecimalPlaces = 1;

            Add(name, "Degrees", degreesUnitConverter, true);

            //Retard Degrees
            UnitConverter retardDegreesUnitConverter = new UnitConverter("RetardDegrees");
            retardDegreesUnitConverter.ChannelType = (int)UnitType.RetardAngle;
            // The increments carry the same negative sign as this converter's slope, where raw 10
            // reads -1 degree.
            retardDegreesUnitConverter.LargeIncrement = -100;
            retardDegreesUnitConverter.NormalIncrement = -10;
            retardDegreesUnitConverter.SmallIncrement = -2;
            retardDegreesUnitConverter.AddNode(0, 0, "°");
            // Raw 10 reads -1 degree, so RetardAngle raw 50 reads -5 degrees, and ConvertRawToRaw
            // to Angle gives raw -50.
            retardDegreesUnitConverter.AddNode(10, -1, "°");
            retardDegreesUnitConverter.DecimalPlaces = 1;

            Add(name, "Degrees", retardDegreesUnitConverter, true);

            //RetardDegreesPerSec
             UnitConverter retardDegreesPerSecUnitConverter = new UnitConverter("RetardDegrees/second");
            retardDegreesPerSecUnitConverter.ChannelType = (int)UnitType.RetardAngularVelocity;
            retardDegreesPerSecUnitConverter.LargeIncrement = -100;
            retardDegreesPerSecUnitConverter.NormalIncrement = -10;
            retardDegreesPerSecUnitConverter.SmallIncrement = -1;
            retardDegreesPerSecUnitConverter.AddNode(0, 0, "°/s");
            // Raw 1000 reads -100 degrees per second, a step of -0.1. Its increments are negative
            // for the same reason as RetardAngle's.
            retardDegreesPerSecUnitConverter.AddNode(1000, -100, "°/s");
            retardDegreesPerSecUnitConverter.DecimalPlaces = 1;
            
            Add(name, "Degrees", retardDegreesPerSecUnitConverter, true);

            //Degrees Per Second
            UnitConverter degreesPerSecUnitConverter = new UnitConverter("degrees/second");
            degreesPerSecUnitConverter.ChannelType = (int)UnitType.AngularVelocity;
            degreesPerSecUnitConverter.LargeIncrement = 100;
            degreesPerSecUnitConverter.NormalIncrement = 10;
            degreesPerSecUnitConverter.SmallIncrement = 1;
            degreesPerSecUnitConverter.AddNode(0, 0, "°/s");
            // Raw 1000 reads 100 degrees per second, a step of 0.1. AngularVelocity is its own
            // base and does not convert to Angle.
            degreesPerSecUnitConverter.AddNode(1000, 100, "°/s");
            degreesPerSecUnitConverter.DecimalPlaces = 1;
            
            Add(name, "Degrees", degreesPerSecUnitConverter, true);

            //DegreesPerEngCycle
            UnitConverter degreesPerEngCyclesUnitConverter = new UnitConverter("deg/engCycle");
            degreesPerEngCyclesUnitConverter.ChannelType = (int)UnitType.degPerEngCyl;
            degreesPerEngCyclesUnitConverter.LargeIncrement = 10;
            degreesPerEngCyclesUnitConverter.NormalIncrement = 5;
            degreesPerEngCyclesUnitConverter.SmallIncrement = 1;
            degreesPerEngCyclesUnitConverter.AddNode(0, 0, "°/ECyc");
            // Raw 10 reads 1 degree per engine cycle, a step of 0.1.
            degreesPerEngCyclesUnitConverter.AddNode(10, 1, "°/ECyc");
            degreesPerEngCyclesUnitConverter.DecimalPlaces = 1;

            Add(name, "Degrees", degreesPerEngCyclesUnitConverter, true);
        }

        /// <summary>
        /// The distance group has two items, "km" and "miles". Each holds one converter for Speed,
        /// GearRatio, LongDistance and PulsesPerLongDistance, so picking an item switches all four
        /// types together.
        /// </summary>
        private void CreateDistanceGroup(string name)
        {
            UnitConverter kmHourUnitConverter = new UnitConverter("km/h");
            kmHourUnitConverter.ChannelType = (int)UnitType.Speed;
            kmHourUnitConverter.LargeIncrement = 100;
            kmHourUnitConverter.NormalIncrement = 10;
            kmHourUnitConverter.SmallIncrement = 1;
            kmHourUnitConverter.AddNode(0, 0, "km/h");
            // Raw 1000 reads 100 km/h, so a raw step is 0.1 km/h. The mph converter reads the same
            // raw value.
            kmHourUnitConverter.AddNode(1000, 100, "km/h");
            kmHourUnitConverter.DecimalPlaces = 1;

            Add(name, "km", kmHourUnitConverter, true);

            //Km/H per 1000RPM
            UnitConverter kmHourPerRPMUnitConverter = new UnitConverter("km/h per 1000RPM");
            // Same 0.1 per raw step as km/h, but on its own channel type so it can be selected
            // apart from Speed.
            kmHourPerRPMUnitConverter.ChannelType = (int)UnitType.GearRatio;
            kmHourPerRPMUnitConverter.LargeIncrement = 100;
            kmHourPerRPMUnitConverter.NormalIncrement = 10;
            kmHourPerRPMUnitConverter.SmallIncrement = 1;
            kmHourPerRPMUnitConverter.AddNode(0, 0, "km/h per 1000RPM");
            kmHourPerRPMUnitConverter.AddNode(1000, 100, "km/h per 1000RPM");
            kmHourPerRPMUnitConverter.DecimalPlaces = 1;

            Add(name, "km", kmHourPerRPMUnitConverter, true);

            //MPH
            UnitConverter MPHUnitConverter = new UnitConverter("mph");
            // Shares UnitType.Speed with km/h. Because km/h was added first, km/h is the default
            // until the user picks mph.
            MPHUnitConverter.ChannelType = (int)UnitType.Speed;
            MPHUnitConverter.LargeIncrement = 100;
            MPHUnitConverter.NormalIncrement = 10;
            MPHUnitConverter.SmallIncrement = 1;
            MPHUnitConverter.AddNode(0, 0, "mph");
            // Raw 1000 reads 62.137119 mph where km/h reads 100, so every reading is 0.62137119
            // times the km/h reading.
            MPHUnitConverter.AddNode(1000, 62.137119F, "mph");
            MPHUnitConverter.DecimalPlaces = 1;

            Add(name, "miles", MPHUnitConverter, true);

            //MPH per 1000RPM
            UnitConverter MPHPerRPMUnitConverter = new UnitConverter("mph per 1000RPM");
            MPHPerRPMUnitConverter.ChannelType = (int)UnitType.GearRatio;
            MPHPerRPMUnitConverter.LargeIncrement = 100;
            MPHPerRPMUnitConverter.NormalIncrement = 10;
            MPHPerRPMUnitConverter.SmallIncrement = 1;
            MPHPerRPMUnitConverter.AddNode(0, 0, "mph per 1000RPM");
            MPHPerRPMUnitConverter.AddNode(1000, 62.137119F, "mph per 1000RPM");
            MPHPerRPMUnitConverter.DecimalPlaces = 1;

            Add(name, "miles", MPHPerRPMUnitConverter, true);

            //Kilometres 
            UnitConverter kmUnitConverter = new UnitConverter("km");
            kmUnitConverter.ChannelType = (int)UnitType.LongDistance;
            kmUnitConverter.LargeIncrement = 500;
            kmUnitConverter.NormalIncrement = 100;
            kmUnitConverter.SmallIncrement = 50;
            kmUnitConverter.AddNode(0, 0, "km");
            // Identity scale: the raw value is whole kilometres.
            kmUnitConverter.AddNode(1, 1, "km");
            kmUnitConverter.DecimalPlaces = 0;

            Add(name, "km", kmUnitConverter, true);

            //Miles
            UnitConverter milesUnitConverter = new UnitConverter("miles");
            milesUnitConverter.ChannelType = (int)UnitType.LongDistance;
            milesUnitConverter.LargeIncrement = 500;
            milesUnitConverter.NormalIncrement = 100;
            milesUnitConverter.SmallIncrement = 50;
            milesUnitConverter.AddNode(0, 0, "mi");
            // Raw 10000 reads 6213.7119 mi, the same 0.62137119 ratio applied to a raw value in
            // kilometres.
            milesUnitConverter.AddNode(10000, (6213.7119F), "mi");
            milesUnitConverter.DecimalPlaces = 0;

            Add(name, "miles", milesUnitConverter, true);
            
            //1/Kilometres 
            UnitConverter per1KmUnitConverter = new UnitConverter("1/km");
            per1KmUnitConverter.ChannelType = (int)UnitType.PulsesPerLongDistance;
            per1KmUnitConverter.LargeIncrement = 500;
            per1KmUnitConverter.NormalIncrement = 100;
            per1KmUnitConverter.SmallIncrement = 50;
            per1KmUnitConverter.AddNode(0, 0, "Pulses/km");
            // Identity scale for pulses per kilometre.
            per1KmUnitConverter.AddNode(1, 1, "Pulses/km");
            per1KmUnitConverter.DecimalPlaces = 0;

            Add(name, "km", per1KmUnitConverter, true);

            //1/Mile
            UnitConverter per1MileUnitConverter = new UnitConverter("1/miles");
            per1MileUnitConverter.ChannelType = (int)UnitType.PulsesPerLongDistance;
            per1MileUnitConverter.LargeIncrement = 500;
            per1MileUnitConverter.NormalIncrement = 100;
            per1MileUnitConverter.SmallIncrement = 50;
            per1MileUnitConverter.AddNode(0, 0, "Pulses/mi");
            // Raw 10000 reads 16093.44 pulses per mile. Because the raw value is per kilometre,
            // the mile reading is 1.609344 times larger.
            per1MileUnitConverter.AddNode(10000, (16093.44F), "Pulses/mi");
            per1MileUnitConverter.DecimalPlaces = 0;

            Add(name, "miles", per1MileUnitConverter, true);
        }

        /// <summary>
        /// The three converters here share UnitType.ShorterDistance and each sits in its own item,
        /// so choosing mm, cm or inches switches that one type.
        /// </summary>
        private void CreateShorterGroup(string name)
        {
            UnitConverter mmUnitConverter = new UnitConverter("mm");
            mmUnitConverter.ChannelType = (int)UnitType.ShorterDistance;
            mmUnitConverter.LargeIncrement = 100;
            mmUnitConverter.NormalIncrement = 10;
            mmUnitConverter.SmallIncrement = 1;
            mmUnitConverter.AddNode(0, 0, "mm");
            // Raw 1000 reads 1 mm, so a raw step is a thousandth of a millimetre.
            mmUnitConverter.AddNode(1000, 1, "mm");
            mmUnitConverter.DecimalPlaces = 2;

            Add(name, "mm", mmUnitConverter, true);

            UnitConverter cmUnitConverter = new UnitConverter("cm");
            cmUnitConverter.ChannelType = (int)UnitType.ShorterDistance;
            cmUnitConverter.LargeIncrement = 100;
            cmUnitConverter.NormalIncrement = 10;
            cmUnitConverter.SmallIncrement = 1;
            cmUnitConverter.AddNode(0, 0, "cm");
            // Shares UnitType.ShorterDistance with mm. Raw 10000 reads 1 cm, so the raw value is
            // micrometres in all three converters here.
            cmUnitConverter.AddNode(10000, 1, "cm");
            cmUnitConverter.DecimalPlaces = 2;

            Add(name, "cm", cmUnitConverter, true);

            UnitConverter inchesUnitConverter = new UnitConverter("inches");
            inchesUnitConverter.ChannelType = (int)UnitType.ShorterDistance;
            inchesUnitConverter.LargeIncrement = 100;
            inchesUnitConverter.NormalIncrement = 10;
            inchesUnitConverter.SmallIncrement = 1;
            inchesUnitConverter.AddNode(0, 0, "inches");
            // Raw 25400 reads 1 inch, on the same raw scale as mm and cm, so raw 50800 reads 2
            // inches.
            inchesUnitConverter.AddNode(25400, 1, "inches");
            inchesUnitConverter.DecimalPlaces = 2;

            Add(name, "inches", inchesUnitConverter, true);
        }
        
        /// <summary>
        /// The three local strings are the item names. "Litre / CC" and "US Gallon" each hold
        /// converters for volume, mega volume, injector volume, flow, flow x10, fuel rate and
        /// mileage. "Injector Pound" holds only flow, flow x10, injector volume and mileage, so
        /// choosing it leaves the other types unchanged.
        /// </summary>
        private void CreateFuelVolumeGroup(string name)
        {
            string litres = "Litre / CC";
            string usGallons = "US Gallon";
            string injLbs = "Injector Pound";

            //Litre
            UnitConverter litreUnitConverter = new UnitConverter("L");
            litreUnitConverter.ChannelType = (int)UnitType.FuelVolume;
            litreUnitConverter.LargeIncrement = 1000;
            litreUnitConverter.NormalIncrement = 300;
            litreUnitConverter.SmallIncrement = 30;
            litreUnitConverter.AddNode(0, 0, "L");
            // Raw 10000 reads 100 L, so a raw step is 0.01 L. The gallon converter on the same
            // type reads raw 10000 as 26.42 gal.
            litreUnitConverter.AddNode(10000, 100, "L");
            litreUnitConverter.DecimalPlaces = 2;

            Add(name, litres, litreUnitConverter, true);

            //Litre/10
            UnitConverter mLitreUnitConverter = new UnitConverter("MegaLitre");
            mLitreUnitConverter.ChannelType = (int)UnitType.MegaFuelVolume;
            mLitreUnitConverter.LargeIncrement = 10;
            mLitreUnitConverter.NormalIncrement = 1;
            mLitreUnitConverter.SmallIncrement = 1;
            mLitreUnitConverter.AddNode(0, 0, "L");
            // Raw 10 reads 1 L, a coarser step of 0.1 L on a separate channel type from
            // FuelVolume.
            mLitreUnitConverter.AddNode(10, 1, "L");
            mLitreUnitConverter.DecimalPlaces = 1;

            Add(name, litres, mLitreUnitConverter, true);

            //MicroLitre
            UnitConverter microLitreUnitConverter = new UnitConverter("Fuel Inj Volume metric");
            microLitreUnitConverter.ChannelType = (int)UnitType.InjFuelVolume;
            microLitreUnitConverter.LargeIncrement = 1000;
            microLitreUnitConverter.NormalIncrement = 100;
            microLitreUnitConverter.SmallIncrement = 10;
            microLitreUnitConverter.AddNode(0, 0, "µL");
            // Raw 100 reads 1 microlitre, a step of 0.01. The other InjFuelVolume converters below
            // read the same raw values.
            microLitreUnitConverter.AddNode(100, 1, "µL");
            microLitreUnitConverter.DecimalPlaces = 2;

            Add(name, litres, microLitreUnitConverter, true);

            //Cubic Per Min 
            UnitConverter ccMinUnitConverter = new UnitConverter("cc/min");
            ccMinUnitConverter.ChannelType = (int)UnitType.Flow;
            ccMinUnitConverter.DecimalPlaces = 0;
            ccMinUnitConverter.AddNode(0, 0, "cc/min");
            // Identity scale: the raw flow value is cc per minute. gal/hr and Inj lb/hr convert
            // the same raw value.
            ccMinUnitConverter.AddNode(1, 1, "cc/min");

            Add(name, litres, ccMinUnitConverter, true);

            //Cubic Per Min * 10
            UnitConverter ccMinPer10UnitConverter = new UnitConverter("cc/min * 10");
            ccMinPer10UnitConverter.ChannelType = (int)UnitType.Flowx10;
            ccMinPer10UnitConverter.DecimalPlaces = 0;
            ccMinPer10UnitConverter.AddNode(0, 0, "cc/min");
            // Raw 1 reads 10 cc/min, so the Flowx10 raw value counts tens of cc per minute.
            ccMinPer10UnitConverter.AddNode(1, 10, "cc/min");

            Add(name, litres, ccMinPer10UnitConverter, true);

            //Gallons
            UnitConverter gallonUnitConverter = new UnitConverter("gal");
            gallonUnitConverter.ChannelType = (int)UnitType.FuelVolume;
            gallonUnitConverter.LargeIncrement = 1000;
            gallonUnitConverter.NormalIncrement = 300;
            gallonUnitConverter.SmallIncrement = 30;
            gallonUnitConverter.AddNode(0, 0, "gal");
            // Raw 10000 reads 26.42 gal where the litre converter reads 100 L, so gallons are
            // 0.2642 times litres.
            gallonUnitConverter.AddNode(10000, 26.42F, "gal");
            gallonUnitConverter.DecimalPlaces = 2;

            Add(name, usGallons, gallonUnitConverter, true);

            //Gallons/10
            UnitConverter mGallonUnitConverter = new UnitConverter("MegaGallon");
            mGallonUnitConverter.ChannelType = (int)UnitType.MegaFuelVolume;
            mGallonUnitConverter.LargeIncrement = 10;
            mGallonUnitConverter.NormalIncrement = 1;
            mGallonUnitConverter.SmallIncrement = 1;
            mGallonUnitConverter.AddNode(0, 0, "gal");
            // Raw 10 reads 0.26417205 gal where the mega litre converter reads 1 L.
            mGallonUnitConverter.AddNode(10, (0.26417205F), "gal");
            mGallonUnitConverter.DecimalPlaces = 1;

            Add(name, usGallons, mGallonUnitConverter, true);

            //MicroGallons
            UnitConverter microGallonUnitConverter = new UnitConverter("Fuel Inj Volume imperial");
            microGallonUnitConverter.ChannelType = (int)UnitType.InjFuelVolume;
            microGallonUnitConverter.LargeIncrement = 1000;
            microGallonUnitConverter.NormalIncrement = 100;
            microGallonUnitConverter.SmallIncrement = 10;
            microGallonUnitConverter.AddNode(0, 0, "US fl oz");
            // Raw 100 reads 0.000033814023 US fl oz where the metric converter reads 1 microlitre,
            // so four decimals show only readings above roughly 3 microlitres.
            microGallonUnitConverter.AddNode(100, 0.000033814023F, "US fl oz");
            microGallonUnitConverter.DecimalPlaces = 4;

            Add(name, usGallons, microGallonUnitConverter, true);

            //Fuel Volume Teaspoons
            UnitConverter microGallonTeaSpoonsUnitConverter = new UnitConverter("Fuel Inj Volume teaspoons");
            microGallonTeaSpoonsUnitConverter.ChannelType = (int)UnitType.InjFuelVolume;
            microGallonTeaSpoonsUnitConverter.LargeIncrement = 1000;
            microGallonTeaSpoonsUnitConverter.NormalIncrement = 100;
            microGallonTeaSpoonsUnitConverter.SmallIncrement = 10;
            microGallonTeaSpoonsUnitConverter.AddNode(0, 0, "US tsp");
            // Raw 492892 reads 1 teaspoon. At 0.01 microlitre per raw step, that is 4928.92
            // microlitres per teaspoon. This and the fl oz converter both sit under the US Gallon
            // item with the same channel type.
            microGallonTeaSpoonsUnitConverter.AddNode(492892, 1, "US tsp");
            microGallonTeaSpoonsUnitConverter.DecimalPlaces = 4;

            Add(name, usGallons, microGallonTeaSpoonsUnitConverter, true);

            //Gallons/Hour
            UnitConverter gallonsHourUnitConverter = new UnitConverter("gal/hr");
            gallonsHourUnitConverter.ChannelType = (int)UnitType.Flow;
            gallonsHourUnitConverter.DecimalPlaces = 2;
            gallonsHourUnitConverter.AddNode(0, 0, "gal/hr");
            // Raw 1000 reads 15.850323 gal/hr, the ratio used for UnitType.Flow, whose metric
            // converter shows the raw value as cc/min.
            gallonsHourUnitConverter.AddNode(1000, (15.850323F), "gal/hr");

            Add(name, usGallons, gallonsHourUnitConverter, true);

            //Gallons/Hour
            UnitConverter gallonsHourPer10UnitConverter = new UnitConverter("gal/hr * 10");
            gallonsHourPer10UnitConverter.ChannelType = (int)UnitType.Flowx10;
            gallonsHourPer10UnitConverter.DecimalPlaces = 2;
            gallonsHourPer10UnitConverter.AddNode(0, 0, "gal/hr");
            // Ten times the gal/hr node above, matching the x10 scale of Flowx10.
            gallonsHourPer10UnitConverter.AddNode(1000, 158.50323F, "gal/hr");

            Add(name, usGallons, gallonsHourPer10UnitConverter, true);

            //Liters/Hour 
            UnitConverter litersHourUnitConverter = new UnitConverter("L / hr");
            litersHourUnitConverter.ChannelType = (int)UnitType.FuelRate;
            litersHourUnitConverter.LargeIncrement = 100;
            litersHourUnitConverter.NormalIncrement = 10;
            litersHourUnitConverter.SmallIncrement = 2;
            litersHourUnitConverter.AddNode(0, 0, "L/hr");
            // Raw 1000 reads 10 L/hr, so a raw step is 0.01 L/hr.
            litersHourUnitConverter.AddNode(1000, 10, "L/hr");
            litersHourUnitConverter.DecimalPlaces = 2;

            Add(name, litres, litersHourUnitConverter, true);

            //Gallons/Hour
            UnitConverter fuelRateGallonsHourUnitConverter = new UnitConverter("gal / hr");
            fuelRateGallonsHourUnitConverter.ChannelType = (int)UnitType.FuelRate;
            fuelRateGallonsHourUnitConverter.LargeIncrement = 100;
            fuelRateGallonsHourUnitConverter.NormalIncrement = 10;
            fuelRateGallonsHourUnitConverter.SmallIncrement = 2;
            fuelRateGallonsHourUnitConverter.AddNode(0, 0, "gal/hr");
            // Raw 1000 reads 2.642 gal/hr where L/hr reads 10, the same 0.2642 ratio used for fuel
            // volume.
            fuelRateGallonsHourUnitConverter.AddNode(1000, (2.642F), "gal/hr");
            fuelRateGallonsHourUnitConverter.DecimalPlaces = 2;

            Add(name, usGallons, fuelRateGallonsHourUnitConverter, true);

            //Injector lb/h
            UnitConverter injLbsUnitConverter = new UnitConverter("Inj lb/hr");
            injLbsUnitConverter.ChannelType = (int)UnitType.Flow;
            injLbsUnitConverter.LargeIncrement = 100;
            injLbsUnitConverter.NormalIncrement = 10;
            injLbsUnitConverter.SmallIncrement = 1;
            injLbsUnitConverter.DecimalPlaces = 2;
            injLbsUnitConverter.AddNode(0, 0, "Inj lb/hr");
            // Raw 1000 reads 95.2381 lb/hr where the cc/min converter reads 1000, so each cc/min
            // is shown as 0.0952381 lb/hr.
            injLbsUnitConverter.AddNode(1000, (95.2381F), "Inj lb/hr");

            Add(name, injLbs, injLbsUnitConverter, true);

            //Injector lb/h * 10
            UnitConverter injLbsPer10UnitConverter = new UnitConverter("Inj lb/hr * 10");
            injLbsPer10UnitConverter.ChannelType = (int)UnitType.Flowx10;
            injLbsPer10UnitConverter.LargeIncrement = 100;
            injLbsPer10UnitConverter.NormalIncrement = 10;
            injLbsPer10UnitConverter.SmallIncrement = 1;
            injLbsPer10UnitConverter.DecimalPlaces = 2;
            injLbsPer10UnitConverter.AddNode(0, 0, "Inj lb/hr");
            // Ten times the ratio above, for the ×10 UnitType.Flowx10.
            injLbsPer10UnitConverter.AddNode(1000, (952.381F), "Inj lb/hr");

            Add(name, injLbs, injLbsPer10UnitConverter, true);

            //Injector Grains 
            UnitConverter injGrainsUnitConverter = new UnitConverter("Inj Grains");
            injGrainsUnitConverter.ChannelType = (int)UnitType.InjFuelVolume;
            injGrainsUnitConverter.LargeIncrement = 10;
            injGrainsUnitConverter.NormalIncrement = 1;
            injGrainsUnitConverter.SmallIncrement = 1;
            injGrainsUnitConverter.DecimalPlaces = 1;
            injGrainsUnitConverter.AddNode(0, 0, "Inj Grains");
            // Shares InjFuelVolume with the microlitre converter, whose raw 100 reads 1; here raw
            // 100 reads 11.11 with one decimal.
            injGrainsUnitConverter.AddNode(100, (11.11F), "Inj Grains");

            Add(name, injLbs, injGrainsUnitConverter, true);

            //Km per Litre
            UnitConverter kmPerLitreUnitConverter = new UnitConverter("km / L");
            kmPerLitreUnitConverter.ChannelType = (int)UnitType.Mileage;
            kmPerLitreUnitConverter.LargeIncrement = 50;
            kmPerLitreUnitConverter.NormalIncrement = 5;
            kmPerLitreUnitConverter.SmallIncrement = 1;
            kmPerLitreUnitConverter.AddNode(0, 0, "km/L");
            // Raw 100 reads 10 km/L, a step of 0.1 km/L.
            kmPerLitreUnitConverter.AddNode(100, 10, "km/L");
            kmPerLitreUnitConverter.DecimalPlaces = 2;

            Add(name, litres, kmPerLitreUnitConverter, true);

            //Miles per Gallon
            UnitConverter milesPerGallonUnitConverter = new UnitConverter("mpg - US gal");
            milesPerGallonUnitConverter.ChannelType = (int)UnitType.Mileage;
            milesPerGallonUnitConverter.LargeIncrement = 50;
            milesPerGallonUnitConverter.NormalIncrement = 5;
            milesPerGallonUnitConverter.SmallIncrement = 1;
            milesPerGallonUnitConverter.AddNode(0, 0, "mpg");
            // Raw 100 reads 23.5215 mpg where km/L reads 10, so mpg is 2.35215 times the km/L
            // reading.
            milesPerGallonUnitConverter.AddNode(100, (23.5215F), "mpg");
            milesPerGallonUnitConverter.DecimalPlaces = 2;

            Add(name, usGallons, milesPerGallonUnitConverter, true);

            //Miles per Gallon
            UnitConverter milesPerLbsUnitConverter = new UnitConverter("mpg - Injector lb/hr");
            milesPerLbsUnitConverter.ChannelType = (int)UnitType.Mileage;
            milesPerLbsUnitConverter.LargeIncrement = 50;
            milesPerLbsUnitConverter.NormalIncrement = 5;
            milesPerLbsUnitConverter.SmallIncrement = 1;
            milesPerLbsUnitConverter.AddNode(0, 0, "mpg");
            milesPerLbsUnitConverter.AddNode(100, (23.5215F), "mpg");
            milesPerLbsUnitConverter.DecimalPlaces = 2;

            // Identical nodes to the US gallon mpg converter. Listing it under the Injector Pound
            // item gives that item a Mileage converter of its own.
            Add(name, injLbs, milesPerLbsUnitConverter, true);
        }

        /// <summary>
        /// All three converters share the item "RPM" but differ in channel type, so picking RPM
        /// sets EngineSpeed, EngineAcceleration and RPMx1000 together.
        /// </summary>
        private void CreateEngineSpeedGroup(string name)
        {
            UnitConverter rpmUnitConverter = new UnitConverter("RPM");
            rpmUnitConverter.ChannelType = (int)UnitType.EngineSpeed;
            rpmUnitConverter.LargeIncrement = 50;
            rpmUnitConverter.NormalIncrement = 10;
            rpmUnitConverter.SmallIncrement = 1;
            rpmUnitConverter.AddNode(0, 0, "RPM");
            // Identity scale in RPM. RPMx1000 converts through it in ConvertRawToRaw.
            rpmUnitConverter.AddNode(100, 100, "RPM");

            Add(name, "RPM", rpmUnitConverter, true);


            UnitConverter rpmPerSUnitConverter = new UnitConverter("RPM / s");
            rpmPerSUnitConverter.ChannelType = (int)UnitType.EngineAcceleration;
            rpmPerSUnitConverter.LargeIncrement = 1000;
            rpmPerSUnitConverter.NormalIncrement = 100;
            rpmPerSUnitConverter.SmallIncrement = 10;
            rpmPerSUnitConverter.AddNode(0, 0, "RPM/s");
            // Identity scale in RPM per second.
            rpmPerSUnitConverter.AddNode(100, 100, "RPM/s");
            
            Add(name, "RPM", rpmPerSUnitConverter, true);

            UnitConverter rpm1000UnitConverter = new UnitConverter("RPMx1000");
            rpm1000UnitConverter.ChannelType = (int)UnitType.RPMx1000;
            rpm1000UnitConverter.LargeIncrement = 100;
            rpm1000UnitConverter.NormalIncrement = 10;
            rpm1000UnitConverter.SmallIncrement = 2;
            rpm1000UnitConverter.AddNode(0, 0, "RPM");
            // Raw 1000 reads 100000 RPM, so a raw step is 100 RPM, and raw 65 reads 6500 RPM.
            rpm1000UnitConverter.AddNode(1000, (100000), "RPM");

            Add(name, "RPM", rpm1000UnitConverter, true);
        }

        /// <summary>
        /// Each item here (kPa, Absolute kPa, Absolute Millibar, bar, kg/cm², psi, psi / inHg)
        /// gathers one converter per pressure channel type. Picking an item can therefore switch
        /// Pressure, MegaPressure, OffsetPressure, AbsPressure and AbsPressurePerSecond at once.
        /// The bar item has no AbsPressurePerSecond converter.
        /// </summary>
        private void CreatePressureGroup(string name)
        {
            //Kilopascals
            UnitConverter kPaUnitConverter = new UnitConverter("kPa");
            kPaUnitConverter.ChannelType = (int)UnitType.Pressure;
            kPaUnitConverter.LargeIncrement = 1000;
            kPaUnitConverter.NormalIncrement = 100;
            kPaUnitConverter.SmallIncrement = 10;
            // Raw 1013 reads 0 and raw 2013 reads 100 kPa, so a raw step is 0.1 kPa and readings
            // are zeroed at raw 1013. Raw 913, for example, reads -10 kPa. This is the Pressure
            // default, being added first.
            kPaUnitConverter.AddNode(1013, 0, "kPa");
            kPaUnitConverter.AddNode(2013, 100, "kPa");
            kPaUnitConverter.DecimalPlaces = 1;

            Add(name, UnitStrings.Item_kPa, kPaUnitConverter, true);

            //Kilopascals x 1000
            UnitConverter mkPaUnitConverter = new UnitConverter("mega kPa");
            mkPaUnitConverter.ChannelType = (int)UnitType.MegaPressure;
            mkPaUnitConverter.LargeIncrement = 1000;
            mkPaUnitConverter.NormalIncrement = 100;
            mkPaUnitConverter.SmallIncrement = 10;
            // Raw 101 reads 0 and raw 201 reads 100 kPa, so a MegaPressure raw step is 1 kPa with
            // the zero at raw 101, ten times coarser than Pressure.
            mkPaUnitConverter.AddNode(101, 0, "kPa");
            mkPaUnitConverter.AddNode(201, 100, "kPa");
            mkPaUnitConverter.DecimalPlaces = 0;

            Add(name, UnitStrings.Item_kPa, mkPaUnitConverter, true);

            //Absolute Kilopascals
            UnitConverter absKPaUnitConverter = new UnitConverter("Absolute kPa");
            absKPaUnitConverter.ChannelType = (int)UnitType.Pressure;
            absKPaUnitConverter.LargeIncrement = 1000;
            absKPaUnitConverter.NormalIncrement = 100;
            absKPaUnitConverter.SmallIncrement = 10;
            absKPaUnitConverter.AddNode(0, 0, "kPa (Abs.)");
            // The same 0.1 kPa step as the kPa converter but with no offset, so raw 1013 reads
            // 101.3 kPa (Abs.).
            absKPaUnitConverter.AddNode(1000, 100, "kPa (Abs.)");
            absKPaUnitConverter.DecimalPlaces = 1;

            Add(name, "Absolute kPa", absKPaUnitConverter, true);

            //Absolute kPa / sec
            UnitConverter absKPaPerSecUnitConverter = new UnitConverter("kPa / sec ");
            absKPaPerSecUnitConverter.ChannelType = (int)UnitType.AbsPressurePerSecond;
            absKPaPerSecUnitConverter.LargeIncrement = 1000;
            absKPaPerSecUnitConverter.NormalIncrement = 100;
            absKPaPerSecUnitConverter.SmallIncrement = 10;
            absKPaPerSecUnitConverter.AddNode(0, 0, "kPa/s");
            // Raw 10 reads 1 kPa/s, a step of 0.1.
            absKPaPerSecUnitConverter.AddNode(10, 1, "kPa/s");
            absKPaPerSecUnitConverter.DecimalPlaces = 1;
            
            // This one instance is added under two items. The second Add leaves
            // m_selectedConverters untouched because the channel type is already present, and
            // GetOwners returns both branches for Ripen.
            Add(name, UnitStrings.Item_kPa, absKPaPerSecUnitConverter, true);
            Add(name, "Absolute kPa", absKPaPerSecUnitConverter, true);

            //Offset kPa
            UnitConverter offsetKPaUnitConverter = new UnitConverter("offset kPa ");
            offsetKPaUnitConverter.ChannelType = (int)UnitType.OffsetPressure;
            offsetKPaUnitConverter.LargeIncrement = 1000;
            offsetKPaUnitConverter.NormalIncrement = 100;
            offsetKPaUnitConverter.SmallIncrement = 10;
            offsetKPaUnitConverter.AddNode(0, 0, "kPa");
            // Raw 10 reads 1 kPa, with no offset, so an offset pressure of raw 250 reads 25 kPa.
            offsetKPaUnitConverter.AddNode(10, 1, "kPa");
            offsetKPaUnitConverter.DecimalPlaces = 1;

            Add(name, UnitStrings.Item_kPa, offsetKPaUnitConverter, true);

            UnitConverter KPaUnitConverter = new UnitConverter("kPa ");
            KPaUnitConverter.ChannelType = (int)UnitType.AbsPressure;
            KPaUnitConverter.LargeIncrement = 1000;
            KPaUnitConverter.NormalIncrement = 100;
            KPaUnitConverter.SmallIncrement = 10;
            KPaUnitConverter.AddNode(0, 0, "kPa (Abs.)");
            // Same nodes as the offset converter but labelled absolute. Like the kPa/s converter,
            // this instance is shared by the kPa and Absolute kPa items.
            KPaUnitConverter.AddNode(10, 1, "kPa (Abs.)");
            KPaUnitConverter.DecimalPlaces = 1;

            Add(name, UnitStrings.Item_kPa, KPaUnitConverter, true);
            Add(name, "Absolute kPa", KPaUnitConverter, true);

            //Pascals
            UnitConverter pascalUnitConverter = new UnitConverter("Absolute Millibar");
            pascalUnitConverter.ChannelType = (int)UnitType.Pressure;
            pascalUnitConverter.LargeIncrement = 100;
            pascalUnitConverter.NormalIncrement = 10;
            pascalUnitConverter.SmallIncrement = 1;
            pascalUnitConverter.AddNode(0, 0, "mbar (Abs.)");
            // Identity scale: raw 1013 reads 1013 mbar, consistent with the 0.1 kPa raw step of
            // the kPa converters.
            pascalUnitConverter.AddNode(1013, 1013, "mbar (Abs.)");

            Add(name, "Absolute Millibar", pascalUnitConverter, true);

            //Millibars / sec
            UnitConverter mBarsPerSecUnitConverter = new UnitConverter("Millibar / sec ");
            mBarsPerSecUnitConverter.ChannelType = (int)UnitType.AbsPressurePerSecond;
            mBarsPerSecUnitConverter.LargeIncrement = 100;
            mBarsPerSecUnitConverter.NormalIncrement = 10;
            mBarsPerSecUnitConverter.SmallIncrement = 1;
            mBarsPerSecUnitConverter.AddNode(0, 0, "mbar/s");
            // Identity scale in millibar per second.
            mBarsPerSecUnitConverter.AddNode(1, 1, "mbar/s");

            Add(name, "Absolute Millibar", mBarsPerSecUnitConverter, true);

            //Millibarsx 1000
            UnitConverter mMbarUnitConverter = new UnitConverter("mega millibar");
            mMbarUnitConverter.ChannelType = (int)UnitType.MegaPressure;
            mMbarUnitConverter.LargeIncrement = 100;
            mMbarUnitConverter.NormalIncrement = 10;
            mMbarUnitConverter.SmallIncrement = 1;
            mMbarUnitConverter.AddNode(0, 0, "mbar (Abs.)");
            // Raw 201 reads 2010 mbar, so a MegaPressure raw step is 10 mbar counted from zero.
            // The mega kPa converter instead reads zero at raw 101.
            mMbarUnitConverter.AddNode(201, 2010, "mbar (Abs.)");
            mMbarUnitConverter.DecimalPlaces = 0;

            Add(name, "Absolute Millibar", mMbarUnitConverter, true);

            //Offset Millibars
            UnitConverter offsetMBarUnitConverter = new UnitConverter("offset Millibar ");
            offsetMBarUnitConverter.ChannelType = (int)UnitType.OffsetPressure;
            offsetMBarUnitConverter.LargeIncrement = 100;
            offsetMBarUnitConverter.NormalIncrement = 10;
            offsetMBarUnitConverter.SmallIncrement = 1;
            offsetMBarUnitConverter.AddNode(0, 0, "mbar (Abs.)");
            // Identity scale: one raw step is one millibar of offset.
            offsetMBarUnitConverter.AddNode(1, 1, "mbar (Abs.)");

            Add(name, "Absolute Millibar", offsetMBarUnitConverter, true);

            UnitConverter mBarUnitConverter = new UnitConverter("Millibar ");
            mBarUnitConverter.ChannelType = (int)UnitType.AbsPressure;
            mBarUnitConverter.LargeIncrement = 100;
            mBarUnitConverter.NormalIncrement = 10;
            mBarUnitConverter.SmallIncrement = 1;
            mBarUnitConverter.AddNode(0, 0, "mbar (Abs.)");
            mBarUnitConverter.AddNode(1, 1, "mbar (Abs.)");

            Add(name, "Absolute Millibar", mBarUnitConverter, true);

            //Bars
            UnitConverter barsUnitConverter = new UnitConverter("Absolute bar");
            barsUnitConverter.ChannelType = (int)UnitType.Pressure;
            barsUnitConverter.LargeIncrement = 100;
            barsUnitConverter.NormalIncrement = 10;
            barsUnitConverter.SmallIncrement = 1;
            barsUnitConverter.DecimalPlaces = 3;
            barsUnitConverter.AddNode(0, 0, "bar (Abs.)");
            // Raw 1013 reads 1.013 bar, so a raw step is 0.001 bar, shown with three decimals.
            barsUnitConverter.AddNode(1013, 1.013F, "bar (Abs.)");

            Add(name, UnitStrings.Item_bar, barsUnitConverter, true);

            //Bars x 1000
            UnitConverter mbarsUnitConverter = new UnitConverter("Mega Absolute bar");
            mbarsUnitConverter.ChannelType = (int)UnitType.MegaPressure;
            mbarsUnitConverter.LargeIncrement = 100;
            mbarsUnitConverter.NormalIncrement = 10;
            mbarsUnitConverter.SmallIncrement = 1;
            mbarsUnitConverter.AddNode(0, 0, "bar (Abs.)");
            // Raw 100 reads 1 bar, so a MegaPressure raw step is 0.01 bar counted from zero.
            mbarsUnitConverter.AddNode(100, 1, "bar (Abs.)");

            Add(name, UnitStrings.Item_bar, mbarsUnitConverter, true);

            //Offset BAR
            UnitConverter offsetBarUnitConverter = new UnitConverter("offset bar");
            offsetBarUnitConverter.ChannelType = (int)UnitType.OffsetPressure;
            offsetBarUnitConverter.AddNode(0, 0, "bar (Abs.)");
            // Raw 1000 reads 1 bar, a step of 0.001. The bar AbsPressure converter below uses the
            // same nodes.
            offsetBarUnitConverter.AddNode(1000, 1, "bar (Abs.)");
            offsetBarUnitConverter.DecimalPlaces = 3;

            Add(name, UnitStrings.Item_bar, offsetBarUnitConverter, true);

            UnitConverter BarUnitConverter = new UnitConverter("bar");
            BarUnitConverter.ChannelType = (int)UnitType.AbsPressure;
            BarUnitConverter.AddNode(0, 0, "bar (Abs.)");
            BarUnitConverter.AddNode(1000, 1, "bar (Abs.)");
            BarUnitConverter.DecimalPlaces = 3;

            Add(name, UnitStrings.Item_bar, BarUnitConverter, true);

            //Kilograms On Meters
            UnitConverter kgPerCm2UnitConverter = new UnitConverter("kg/cm²");
            kgPerCm2UnitConverter.ChannelType = (int)UnitType.Pressure;
            kgPerCm2UnitConverter.AddNode(1013, 0, "kg/cm²");
            // Zero at raw 1013 like the kPa converter, with raw 2013 reading 1.02 kg/cm². Every
            // 1000 raw steps, that is 100 kPa, add 1.02.
            kgPerCm2UnitConverter.AddNode(2013, (1.02F), "kg/cm²");
            kgPerCm2UnitConverter.DecimalPlaces = 2;

            Add(name, "kg/cm²", kgPerCm2UnitConverter, true);

            //Kilograms On Meters / sec
            UnitConverter kgPerCm2PerSecUnitConverter = new UnitConverter("kg/cm² / sec ");
            kgPerCm2PerSecUnitConverter.ChannelType = (int)UnitType.AbsPressurePerSecond;
            kgPerCm2PerSecUnitConverter.AddNode(0, 0, "kg/cm²/s");
            kgPerCm2PerSecUnitConverter.AddNode(1000, (1.02F), "kg/cm²/s");
            kgPerCm2PerSecUnitConverter.DecimalPlaces = 2;

            Add(name, "kg/cm²", kgPerCm2PerSecUnitConverter, true);

            //Kilograms On Meters 
            UnitConverter kgCm2xUnitConverter = new UnitConverter("mega kg/cm²");
            kgCm2xUnitConverter.ChannelType = (int)UnitType.MegaPressure;
            // Same 1.02 per 100 kPa, on MegaPressure's 1 kPa step with the zero at raw 101.
            // DecimalPlaces 0 shows whole kg/cm² only.
            kgCm2xUnitConverter.AddNode(101, 0, "kg/cm²");
            kgCm2xUnitConverter.AddNode(201, (1.02F), "kg/cm²");
            kgCm2xUnitConverter.DecimalPlaces = 0;

            Add(name, "kg/cm²", kgCm2xUnitConverter, true);

            UnitConverter offsetKgPerCm2UnitConverter = new UnitConverter("offset kg/cm² ");
            offsetKgPerCm2UnitConverter.ChannelType = (int)UnitType.OffsetPressure;
            offsetKgPerCm2UnitConverter.AddNode(0, 0, "kg/cm²");
            offsetKgPerCm2UnitConverter.AddNode(1000, (1.02F), "kg/cm²");
            offsetKgPerCm2UnitConverter.DecimalPlaces = 2;

            Add(name, "kg/cm²", offsetKgPerCm2UnitConverter, true);

            UnitConverter KgPerCm2UnitConverter = new UnitConverter("kg/cm² ");
            KgPerCm2UnitConverter.ChannelType = (int)UnitType.AbsPressure;
            KgPerCm2UnitConverter.AddNode(0, 0, "kg/cm² (Abs.)");
            KgPerCm2UnitConverter.AddNode(1000, (1.02F), "kg/cm² (Abs.)");
            KgPerCm2UnitConverter.DecimalPlaces = 2;

            Add(name, "kg/cm²", KgPerCm2UnitConverter, true);

            //Pound-force Per Square Inch
            UnitConverter pSiUnitConverter = new UnitConverter("psi");
            pSiUnitConverter.ChannelType = (int)UnitType.Pressure;
            pSiUnitConverter.AddNode(1013, 0, "psi");
            // Zero at raw 1013 and 14.5 psi per 1000 raw steps, so raw 1213 reads 2.9 psi.
            pSiUnitConverter.AddNode(2013, 14.5F, "psi");
            pSiUnitConverter.DecimalPlaces = 1;

            Add(name, UnitStrings.Item_psi, pSiUnitConverter, true);

            //Pound-force Per Square Inch
            UnitConverter pSiXUnitConverter = new UnitConverter("mega psi");
            pSiXUnitConverter.ChannelType = (int)UnitType.MegaPressure;
            pSiXUnitConverter.AddNode(101, 0, "psi");
            // Same 14.5 psi per 100 kPa on MegaPressure's coarser scale, zeroed at raw 101.
            pSiXUnitConverter.AddNode(201, 14.5F, "psi");
            pSiXUnitConverter.DecimalPlaces = 0;

            Add(name, UnitStrings.Item_psi, pSiXUnitConverter, true);

            //Offset Pound-force Per Square Inch 
            UnitConverter offsetPSiUnitConverter = new UnitConverter("offset psi ");
            offsetPSiUnitConverter.ChannelType = (int)UnitType.OffsetPressure;
            offsetPSiUnitConverter.AddNode(0, 0, "psi");
            // Offset pressure in psi: raw 1000 reads 14.5 psi, with no zero shift.
            offsetPSiUnitConverter.AddNode(1000, 14.5F, "psi");
            offsetPSiUnitConverter.DecimalPlaces = 1;

            Add(name, UnitStrings.Item_psi, offsetPSiUnitConverter, true);

            UnitConverter PSiUnitConverter = new UnitConverter("psi ");
            PSiUnitConverter.ChannelType = (int)UnitType.AbsPressure;
            PSiUnitConverter.AddNode(0, 0, "psi (Abs.)");
            // Same slope as the offset psi converter, labelled absolute. This instance is also
            // added under the psi / inHg item below.
            PSiUnitConverter.AddNode(1000, 14.5F, "psi (Abs.)");
            PSiUnitConverter.DecimalPlaces = 1;

            Add(name, UnitStrings.Item_psi, PSiUnitConverter, true);

            // Also listed under the combined psi/inHg item, so that choosing that item still has a
            // converter for UnitType.AbsPressure.
            Add(name, "psi / inHg", PSiUnitConverter, true);


            //Pound-force Per Square Inch
            UnitConverter pSiInhgUnitConverter = new UnitConverter("psi / inHg");
            pSiInhgUnitConverter.ChannelType = (int)UnitType.Pressure;
            // A split scale. From raw 13 up to raw 1013 the reading is inHg, from -29.53 to 0;
            // from raw 1013 up it is psi, from 0 to 14.5 at raw 2013. The two nodes at raw 1013
            // switch the label. Raw 513, for example, reads about -14.77 inHg.
            pSiInhgUnitConverter.AddNode(13, -29.53F, "inHg");
            pSiInhgUnitConverter.AddNode(1013, 0, "inHg");
            pSiInhgUnitConverter.AddNode(1013, 0, "psi");
            pSiInhgUnitConverter.AddNode(2013, 14.5F, "psi");
            pSiInhgUnitConverter.DecimalPlaces = 1;

            Add(name, "psi / inHg", pSiInhgUnitConverter, true);

            //Offset Pound-force Per Square Inch 
            UnitConverter offsetPSiInhgUnitConverter = new UnitConverter("offset psi / inHg");
            offsetPSiInhgUnitConverter.ChannelType = (int)UnitType.OffsetPressure;
            // Offset pressure under the psi / inHg item, with plain psi nodes identical to the
            // offset psi converter.
            offsetPSiInhgUnitConverter.AddNode(0, 0, "psi");
            offsetPSiInhgUnitConverter.AddNode(1000, 14.5F, "psi");
            offsetPSiInhgUnitConverter.DecimalPlaces = 1;

            Add(name, "psi / inHg", offsetPSiInhgUnitConverter, true);

            //Pound-force Per Square Inch
            UnitConverter PSiInhgXUnitConverter = new UnitConverter("mega psi");
            PSiInhgXUnitConverter.ChannelType = (int)UnitType.MegaPressure;
            // The same split scale at the coarser MegaPressure scale, with the change of unit at raw 101.
            PSiInhgXUnitConverter.AddNode(0, -29.53F, "inHg");
            PSiInhgXUnitConverter.AddNode(101, 0, "inHg");
            PSiInhgXUnitConverter.AddNode(101, 0, "psi");
            PSiInhgXUnitConverter.AddNode(201, 14.5F, "psi");
            PSiInhgXUnitConverter.DecimalPlaces = 0;

            Add(name, "psi / inHg", PSiInhgXUnitConverter, true);


            //Pound-force Per Square Inch / sec
            UnitConverter pSiPerSecUnitConverter = new UnitConverter("psi / sec ");
            pSiPerSecUnitConverter.ChannelType = (int)UnitType.AbsPressurePerSecond;
            pSiPerSecUnitConverter.AddNode(0, 0, "psi/s");
            // Raw 1000 reads 14.5 psi/s, so this rate uses the same psi-per-100-kPa ratio as the
            // pressure converters.
            pSiPerSecUnitConverter.AddNode(1000, 14.5F, "psi/s");
            pSiPerSecUnitConverter.DecimalPlaces = 1;

            Add(name, UnitStrings.Item_psi, pSiPerSecUnitConverter, true);

            // The same instance is placed under the psi / inHg item as well, so that item also
            // covers AbsPressurePerSecond.
            Add(name, "psi / inHg", pSiPerSecUnitConverter, true);
        }

        /// <summary>
        /// All four converters share UnitType.AFR and each sits in its own item, so choosing the
        /// fuel switches how the one raw AFR value is shown.
        /// </summary>
        private void CreateAFRGroup(string name)
        {
            //Lambda
            UnitConverter lambdaUnitConverter = new UnitConverter("Lambda");
            lambdaUnitConverter.ChannelType = (int)UnitType.AFR;
            lambdaUnitConverter.LargeIncrement = 500;
            lambdaUnitConverter.NormalIncrement = 100;
            lambdaUnitConverter.SmallIncrement = 10;
            // Raw 680 reads 0.68 and raw 1360 reads 1.36, so the raw value is lambda times 1000.
            // This is the AFR default, being added first.
            lambdaUnitConverter.AddNode(680, 0.68F, "λ");
            lambdaUnitConverter.AddNode(1360, (1.36F), "λ");
            lambdaUnitConverter.DecimalPlaces = 2;

            Add(name, "Lambda", lambdaUnitConverter, true);

            //Air Fuel Ratio
            UnitConverter afrUnitConverter = new UnitConverter("Petrol AFR");
            afrUnitConverter.ChannelType = (int)UnitType.AFR;
            afrUnitConverter.LargeIncrement = 68;
            afrUnitConverter.NormalIncrement = 34;
            afrUnitConverter.SmallIncrement = 17;
            // Raw 680 reads 10 and raw 1360 reads 20, so raw 1000 reads about 14.7. The increments
            // 68, 34 and 17 span 1.0, 0.5 and 0.25 AFR on this slope.
            afrUnitConverter.AddNode(680, 10, "AFR");
            afrUnitConverter.AddNode(1360, 20, "AFR");
            afrUnitConverter.DecimalPlaces = 1;

            Add(name, "AFR - Gasoline/Petrol", afrUnitConverter, true);

            //Methanol Air Fuel Ratio
            UnitConverter methanolAfrUnitConverter = new UnitConverter("Methanol AFR");
            methanolAfrUnitConverter.ChannelType = (int)UnitType.AFR;
            methanolAfrUnitConverter.LargeIncrement = 77;
            methanolAfrUnitConverter.NormalIncrement = 39;
            methanolAfrUnitConverter.SmallIncrement = 19;
            // Raw 680 reads 4.4 and raw 1360 reads 8.8, so raw 1000 reads about 6.47.
            methanolAfrUnitConverter.AddNode(680, 4.4F, "AFR");
            methanolAfrUnitConverter.AddNode(1360, (8.8F), "AFR");
            methanolAfrUnitConverter.DecimalPlaces = 2;

            Add(name, "AFR - Methanol", methanolAfrUnitConverter, true);

            //Ethanol Air Fuel Ratio
            UnitConverter ethanolAfrUnitConverter = new UnitConverter("Ethanol AFR");
            ethanolAfrUnitConverter.ChannelType = (int)UnitType.AFR;
            ethanolAfrUnitConverter.LargeIncrement = 77;
            ethanolAfrUnitConverter.NormalIncrement = 39;
            ethanolAfrUnitConverter.SmallIncrement = 19;
            // Raw 680 reads 6.12 and raw 1360 reads 12.24, so raw 1000 reads 9.0.
            ethanolAfrUnitConverter.AddNode(680, (6.12F), "AFR");
            ethanolAfrUnitConverter.AddNode(1360, (12.24F), "AFR");
            ethanolAfrUnitConverter.DecimalPlaces = 2;

            Add(name, "AFR - Ethanol", ethanolAfrUnitConverter, true);
        }

        /// <summary>
        /// The items are °C and °F. Each holds an absolute Temperature converter and a
        /// TemperatureRelative converter, so one pick switches both types.
        /// </summary>
        private void CreateTemperatureGroup(string name)
        {
            //Celcius
            UnitConverter celciusUnitConverter = new UnitConverter("°C");
            celciusUnitConverter.ChannelType = (int)UnitType.Temperature;
            celciusUnitConverter.LargeIncrement = 1000;
            celciusUnitConverter.NormalIncrement = 100;
            celciusUnitConverter.SmallIncrement = 10;
            // Raw 2731 reads 0 °C and raw 3731 reads 100 °C, so a raw step is 0.1 °C offset by
            // 2731. Raw 2231 reads -50 °C.
            celciusUnitConverter.AddNode(2731, 0, "°C");
            celciusUnitConverter.AddNode(3731, 100, "°C");
            celciusUnitConverter.DecimalPlaces = 0;

            Add(name, "°C", celciusUnitConverter, true);

            //Fahrenheit
            UnitConverter fahrenheitUnitConverter = new UnitConverter("°F");
            fahrenheitUnitConverter.ChannelType = (int)UnitType.Temperature;
            fahrenheitUnitConverter.LargeIncrement = 1000;
            fahrenheitUnitConverter.NormalIncrement = 100;
            fahrenheitUnitConverter.SmallIncrement = 10;
            // Raw 2731 reads 32 °F and raw 3731 reads 212 °F, so a raw step is 0.18 °F. Raw 3231,
            // which reads 50 °C, reads 122 °F.
            fahrenheitUnitConverter.AddNode(2731, 32, "°F");
            fahrenheitUnitConverter.AddNode(3731, (212), "°F");
            fahrenheitUnitConverter.DecimalPlaces = 0;

            Add(name, "°F", fahrenheitUnitConverter, true);

            //Offset Celcius
            UnitConverter offsetCelciusUnitConverter = new UnitConverter("°C ");
            offsetCelciusUnitConverter.ChannelType = (int)UnitType.TemperatureRelative;
            offsetCelciusUnitConverter.LargeIncrement = 1000;
            offsetCelciusUnitConverter.NormalIncrement = 100;
            offsetCelciusUnitConverter.SmallIncrement = 10;
            offsetCelciusUnitConverter.AddNode(0, 0, "°C");
            // A relative temperature at the same 0.1 °C per step but with no offset, so raw 50
            // reads 5 °C of difference.
            offsetCelciusUnitConverter.AddNode(10, (1), "°C");
            offsetCelciusUnitConverter.DecimalPlaces = 0;

            Add(name, "°C", offsetCelciusUnitConverter, true);

            //Offset Fahrenheit
            UnitConverter offsetFahrenheitUnitConverter = new UnitConverter("°F ");
            offsetFahrenheitUnitConverter.ChannelType = (int)UnitType.TemperatureRelative;
            offsetFahrenheitUnitConverter.LargeIncrement = 1000;
            offsetFahrenheitUnitConverter.NormalIncrement = 100;
            offsetFahrenheitUnitConverter.SmallIncrement = 10;
            offsetFahrenheitUnitConverter.AddNode(0, 0, "°F");
            // Raw 100 reads 18 °F, the 0.18 °F step with no 32 offset, so a 1 °C difference reads
            // 1.8 °F.
            offsetFahrenheitUnitConverter.AddNode(100, (18), "°F");
            offsetFahrenheitUnitConverter.DecimalPlaces = 0;
            
            Add(name, "°F", offsetFahrenheitUnitConverter, true);
        }

        private void CreateVoltageGroup(string name)
        {
            UnitConverter voltageUnitConverter = new UnitConverter("Volts");
            voltageUnitConverter.ChannelType = (int)UnitType.Voltage;
            voltageUnitConverter.LargeIncrement = 1000;
            voltageUnitConverter.NormalIncrement = 100;
            voltageUnitConverter.SmallIncrement = 10;
            voltageUnitConverter.AddNode(0, 0, "Volts");
            // Raw 1023 reads 5 V, so a raw step is about 4.89 mV and raw 512 reads about 2.50 V.
            voltageUnitConverter.AddNode(1023, (5), "Volts");
            voltageUnitConverter.DecimalPlaces = 2;

            Add(name, "Volts", voltageUnitConverter, true);

            UnitConverter batteryVoltageUnitConverter = new UnitConverter("Battery Voltage");
            batteryVoltageUnitConverter.ChannelType = (int)UnitType.BatteryVoltage;
            batteryVoltageUnitConverter.AddNode(0, 0, "Volts");
            // Raw 1000 reads 1 V, so the raw value is in millivolts. BatteryVoltage maps to
            // Voltage for ConvertRawToRaw.
            batteryVoltageUnitConverter.AddNode(1000, (1), "Volts");
            batteryVoltageUnitConverter.DecimalPlaces = 2;

            Add(name, "Volts", batteryVoltageUnitConverter, true);
        }

        /// <summary>
        /// All three converters share UnitType.EngineVolume, each in its own item.
        /// </summary>
        private void CreateEngineVolumeGroup(string name)
        {
            //Cubic Centimetres
            UnitConverter ccUnitConverter = new UnitConverter("Cubic cm");
            ccUnitConverter.ChannelType = (int)UnitType.EngineVolume;
            ccUnitConverter.LargeIncrement = 100;
            ccUnitConverter.NormalIncrement = 10;
            ccUnitConverter.SmallIncrement = 1;
            ccUnitConverter.AddNode(0, 0, "cc");
            // Identity scale: the raw value is cubic centimetres.
            ccUnitConverter.AddNode(1, (1), "cc");
            ccUnitConverter.DecimalPlaces = 0;

            Add(name, "Cubic cm", ccUnitConverter, true);

            //Litres
            UnitConverter LUnitConverter = new UnitConverter("Litre");
            LUnitConverter.ChannelType = (int)UnitType.EngineVolume;
            LUnitConverter.LargeIncrement = 100;
            LUnitConverter.NormalIncrement = 10;
            LUnitConverter.SmallIncrement = 1;
            LUnitConverter.AddNode(0, 0, "L");
            // Raw 1000 reads 1 L, the same cc raw value shown in litres with three decimals.
            LUnitConverter.AddNode(1000, (1), "L");
            LUnitConverter.DecimalPlaces = 3;

            Add(name, "Litre", LUnitConverter, true);

            //Cubic Inches
            UnitConverter ciUnitConverter = new UnitConverter("Cubic Inch");
            ciUnitConverter.ChannelType = (int)UnitType.EngineVolume;
            ciUnitConverter.LargeIncrement = 100;
            ciUnitConverter.NormalIncrement = 10;
            ciUnitConverter.SmallIncrement = 1;
            ciUnitConverter.AddNode(0, 0, "CID");
            // Raw 1000 reads 61.023743 CID, so raw 2000 cc reads about 122 with no decimals.
            ciUnitConverter.AddNode(1000, (61.023743F), "CID");
            ciUnitConverter.DecimalPlaces = 0;

            Add(name, "Cubic Inch", ciUnitConverter, true);        
        }
        
        private void CreateAccelerationGroup(string name)
        {
            //m/s2
            UnitConverter mPerSSqdUnitConverter = new UnitConverter("m/s²");
            mPerSSqdUnitConverter.ChannelType = (int)UnitType.Acceleration;
            mPerSSqdUnitConverter.DecimalPlaces = 1;
            mPerSSqdUnitConverter.AddNode(0, 0, "m/s²");
            // Raw 1000 reads 100 m/s², so a raw step is 0.1 m/s².
            mPerSSqdUnitConverter.AddNode(1000, 100, "m/s²");

            Add(name, "m/s²", mPerSSqdUnitConverter, true);

            //g Force
            UnitConverter gForceUnitConverter = new UnitConverter("G - Force");
            gForceUnitConverter.ChannelType = (int)UnitType.Acceleration;
            gForceUnitConverter.LargeIncrement = 100;
            gForceUnitConverter.NormalIncrement = 10;
            gForceUnitConverter.SmallIncrement = 1;
            gForceUnitConverter.AddNode(0, 0, "g");
            // Raw 1000 reads 100 / 9.81 in this converter, while the m/s² converter reads raw 1000
            // as 100, on the same UnitType.Acceleration.
            gForceUnitConverter.AddNode(1000, (100F / 9.81F), "g");
            gForceUnitConverter.DecimalPlaces = 2;

            Add(name, "G - Force", gForceUnitConverter, true);
        }

        private void CreateTorqueGroup(string name)
        {
            UnitConverter NmUnitConverter = new UnitConverter("N m");
            NmUnitConverter.ChannelType = (int)UnitType.Torque;
            NmUnitConverter.DecimalPlaces = 1;
            NmUnitConverter.AddNode(0, 0, "N m");
            // Raw 1000 reads 100 N m, a step of 0.1.
            NmUnitConverter.AddNode(1000, 100, "N m");

            Add(name, "N m", NmUnitConverter, true);
        }

        private void CreateDecibelGroup(string name)
        {
            UnitConverter dBUnitConverter = new UnitConverter("dB");
            dBUnitConverter.ChannelType = (int)UnitType.Decibel;
            dBUnitConverter.DecimalPlaces = 2;
            dBUnitConverter.AddNode(0, 0, "dB");
            // Raw 100 reads 1 dB, a step of 0.01.
            dBUnitConverter.AddNode(100, 1, "dB");

            Add(name, "dB", dBUnitConverter, true);
        }

        private void CreatePowerGroup(string name)
        {
            UnitConverter kWUnitConverter = new UnitConverter("kW");
            kWUnitConverter.ChannelType = (int)UnitType.Power;
            kWUnitConverter.DecimalPlaces = 1;
            kWUnitConverter.AddNode(0, 0, "kW"); 
            // Raw 1000 reads 1 kW, so the raw value is in watts.
            kWUnitConverter.AddNode(1000, 1, "kW");

            Add(name, "kW", kWUnitConverter, true);

            UnitConverter hpUnitConverter = new UnitConverter("hp");
            hpUnitConverter.ChannelType = (int)UnitType.Power;
            hpUnitConverter.DecimalPlaces = 1;
            hpUnitConverter.AddNode(0, 0, "hp");
            // Raw 1000 reads 1.34102 hp where kW reads 1, so raw 75000 reads 75 kW or about 100.6
            // hp.
            hpUnitConverter.AddNode(1000, (1.34102F), "hp");

            Add(name, "hp", hpUnitConverter, true);
        } 
        
        private void CreateMassPerEnergyGroup(string name)
        {
            UnitConverter kWhgUnitConverter = new UnitConverter("g/(kW⋅h)");
            kWhgUnitConverter.ChannelType = (int)UnitType.MassPerEnergy;
            kWhgUnitConverter.DecimalPlaces = 0;
            kWhgUnitConverter.AddNode(0, 0, "g/(kW⋅h)");
            // Identity scale: one raw step is one g/(kW⋅h).
            kWhgUnitConverter.AddNode(1, 1, "g/(kW⋅h)");

            Add(name, "g/(kW⋅h)", kWhgUnitConverter, true);

            UnitConverter hplbhUnitConverter = new UnitConverter("lb/(hp·h)");
            hplbhUnitConverter.ChannelType = (int)UnitType.MassPerEnergy;
            hplbhUnitConverter.DecimalPlaces = 2;
            hplbhUnitConverter.AddNode(0, 0, "lb/(hp·h)");
            // Raw 1 reads 0.001644 lb/(hp·h), so raw 300 reads about 0.49.
            hplbhUnitConverter.AddNode(1, (0.001644F), "lb/(hp·h)");

            Add(name, "lb/(hp·h)", hplbhUnitConverter, true);
        }

        private void CreatePositionGroup(string name)
        {
            UnitConverter positionUnitConverter = new UnitConverter("Position");
            positionUnitConverter.ChannelType = (int)UnitType.Position;
            positionUnitConverter.DecimalPlaces = 0;
            positionUnitConverter.AddNode(0, 0, "Position");
            // Identity scale for position counts.
            positionUnitConverter.AddNode(1, 1, "Position");

            Add(name, "Position", positionUnitConverter, true);
        }

        /// <summary>
        /// The items "g/s", "kg/hr" and "lb/hr" each hold one converter for Mass, MassOverTime,
        /// MassPerCyl and MassFlow. Picking one item switches all four. Converters are interleaved
        /// across items, so the first Add for each type sets the defaults.
        /// </summary>
        private void CreateMassFlowGroup(string name)
        {
            UnitConverter gramsUnitConverter = new UnitConverter("Grams");
            gramsUnitConverter.ChannelType = (int)UnitType.Mass;
            gramsUnitConverter.LargeIncrement = 10;
            gramsUnitConverter.NormalIncrement = 1;
            gramsUnitConverter.SmallIncrement = 1;
            gramsUnitConverter.DecimalPlaces = 1;
            gramsUnitConverter.AddNode(0, 0, "g");
            // Raw 1000 reads 1 g, so the Mass raw value is in milligrams.
            gramsUnitConverter.AddNode(1000, 1, "g");

            Add(name, "g/s", gramsUnitConverter, true);

            UnitConverter gramsPerSUnitConverter = new UnitConverter("Grams/Second");
            gramsPerSUnitConverter.ChannelType = (int)UnitType.MassOverTime;
            gramsPerSUnitConverter.LargeIncrement = 100;
            gramsPerSUnitConverter.NormalIncrement = 10;
            gramsPerSUnitConverter.SmallIncrement = 1;
            gramsPerSUnitConverter.DecimalPlaces = 2;
            gramsPerSUnitConverter.AddNode(0, 0, "g/s");
            // Raw 1000 reads 10 g/s, a step of 0.01 g/s on MassOverTime.
            gramsPerSUnitConverter.AddNode(1000, 10, "g/s");

            Add(name, "g/s", gramsPerSUnitConverter, true);

            //Grams Per Cylinder
            UnitConverter gramsPerCylUnitConverter = new UnitConverter("Grams/Cylinder");
            gramsPerCylUnitConverter.ChannelType = (int)UnitType.MassPerCyl;
            gramsPerCylUnitConverter.DecimalPlaces = 2;
            gramsPerCylUnitConverter.AddNode(0, 0, "g/Cyl");
            // Raw 1000 reads 1 g per cylinder. A second instance with the same nodes sits under
            // the kg/hr item.
            gramsPerCylUnitConverter.AddNode(1000, 1, "g/Cyl");

            Add(name, "g/s", gramsPerCylUnitConverter, true);

            //Kilograms per hour
            UnitConverter kgHrUnitConverter = new UnitConverter("kg/hr");
            kgHrUnitConverter.ChannelType = (int)UnitType.MassOverTime;
            kgHrUnitConverter.LargeIncrement = 100;
            kgHrUnitConverter.NormalIncrement = 10;
            kgHrUnitConverter.SmallIncrement = 1;
            kgHrUnitConverter.DecimalPlaces = 2;
            kgHrUnitConverter.AddNode(0, 0, "kg/hr");
            // Raw 1000 reads 36 kg/hr where the g/s converter reads 10 g/s, since 10 g/s times 3.6
            // is 36 kg/hr.
            kgHrUnitConverter.AddNode(1000, 36, "kg/hr");

            Add(name, "kg/hr", kgHrUnitConverter, true);

            //Grams
            UnitConverter gramsHrUnitConverter = new UnitConverter("Grams - kg/hr");
            gramsHrUnitConverter.ChannelType = (int)UnitType.Mass;
            gramsHrUnitConverter.LargeIncrement = 10;
            gramsHrUnitConverter.NormalIncrement = 1;
            gramsHrUnitConverter.SmallIncrement = 1;
            gramsHrUnitConverter.DecimalPlaces = 1;
            gramsHrUnitConverter.AddNode(0, 0, "g");
            gramsHrUnitConverter.AddNode(1000, 1, "g");

            Add(name, "kg/hr", gramsHrUnitConverter, true);

            //Grams Per Cylinder Per Hour
            UnitConverter gramsPerCylHrUnitConverter = new UnitConverter("Grams/Cylinder - kg/hr");
            gramsPerCylHrUnitConverter.ChannelType = (int)UnitType.MassPerCyl;
            gramsPerCylHrUnitConverter.DecimalPlaces = 2;
            gramsPerCylHrUnitConverter.AddNode(0, 0, "g/Cyl");
            gramsPerCylHrUnitConverter.AddNode(1000, 1, "g/Cyl");

            Add(name, "kg/hr", gramsPerCylHrUnitConverter, true);

            //Pounds 
            UnitConverter lbsHrUnitConverter = new UnitConverter("lb/hr");
            lbsHrUnitConverter.ChannelType = (int)UnitType.MassOverTime;
            lbsHrUnitConverter.LargeIncrement = 100;
            lbsHrUnitConverter.NormalIncrement = 10;
            lbsHrUnitConverter.SmallIncrement = 1;
            lbsHrUnitConverter.DecimalPlaces = 2;
            lbsHrUnitConverter.AddNode(0, 0, "lb/hr");
            // Raw 1000 reads 79.366401 lb/hr, which is the 36 kg/hr of the same raw value times
            // about 2.20462.
            lbsHrUnitConverter.AddNode(1000, (79.366401F), "lb/hr");

            Add(name, "lb/hr", lbsHrUnitConverter, true);

            //Grains
            UnitConverter grainsHrUnitConverter = new UnitConverter("grains");
            grainsHrUnitConverter.ChannelType = (int)UnitType.Mass;
            grainsHrUnitConverter.LargeIncrement = 10;
            grainsHrUnitConverter.NormalIncrement = 1;
            grainsHrUnitConverter.SmallIncrement = 1;
            grainsHrUnitConverter.DecimalPlaces = 1;
            grainsHrUnitConverter.AddNode(0, 0, "grains");
            // Raw 1000 reads 15.432358563 grains where the Mass gram converter reads 1 g.
            grainsHrUnitConverter.AddNode(1000, (15.432358563F), "grains");

            Add(name, "lb/hr", grainsHrUnitConverter, true);

            //Grains Per Cylinder
            UnitConverter grainsPerCyl2HrUnitConverter = new UnitConverter("grains/Cylinder");
            grainsPerCyl2HrUnitConverter.ChannelType = (int)UnitType.MassPerCyl;
            grainsPerCyl2HrUnitConverter.DecimalPlaces = 2;
            grainsPerCyl2HrUnitConverter.AddNode(0, 0, "grains/Cyl");
            grainsPerCyl2HrUnitConverter.AddNode(1000, (15.432358563F), "grains/Cyl");

            Add(name, "lb/hr", grainsPerCyl2HrUnitConverter, true);

            //Grams per second
            UnitConverter gramsPerSecUnitConverter = new UnitConverter("Grams/Second ");
            gramsPerSecUnitConverter.ChannelType = (int)UnitType.MassFlow;
            gramsPerSecUnitConverter.LargeIncrement = 100;
            gramsPerSecUnitConverter.NormalIncrement = 10;
            gramsPerSecUnitConverter.SmallIncrement = 1;
            gramsPerSecUnitConverter.DecimalPlaces = 2;
            gramsPerSecUnitConverter.AddNode(0, 0, "g/s");
            // On MassFlow, raw 1000 reads 0.2777778 g/s, while the kg/hr converter below reads raw
            // 1000 as 1 kg/hr, which is that rate over 3600 seconds.
            gramsPerSecUnitConverter.AddNode(1000, (0.2777778F), "g/s");

            Add(name, "g/s", gramsPerSecUnitConverter, true);

            //kgs per hour
            UnitConverter massFlowKgHrUnitConverter = new UnitConverter("kg/hr ");
            massFlowKgHrUnitConverter.ChannelType = (int)UnitType.MassFlow;
            massFlowKgHrUnitConverter.LargeIncrement = 100;
            massFlowKgHrUnitConverter.NormalIncrement = 10;
            massFlowKgHrUnitConverter.SmallIncrement = 1;
            massFlowKgHrUnitConverter.AddNode(0, 0, "kg/hr");
            // Raw 1000 reads 1 kg/hr, so the MassFlow raw value is grams per hour.
            massFlowKgHrUnitConverter.AddNode(1000, 1, "kg/hr");
            massFlowKgHrUnitConverter.DecimalPlaces = 2;

            Add(name, "kg/hr", massFlowKgHrUnitConverter, true);

            UnitConverter lbHrUnitConverter = new UnitConverter("lb/hr ");
            lbHrUnitConverter.ChannelType = (int)UnitType.MassFlow;
            lbHrUnitConverter.LargeIncrement = 100;
            lbHrUnitConverter.NormalIncrement = 10;
            lbHrUnitConverter.SmallIncrement = 1;
            lbHrUnitConverter.AddNode(0, 0, "lb/hr");
            // Raw 1000 reads 2.20462 lb/hr where kg/hr reads 1.
            lbHrUnitConverter.AddNode(1000, (2.20462F), "lb/hr");
            lbHrUnitConverter.DecimalPlaces = 2;

            Add(name, "lb/hr", lbHrUnitConverter, true);
        }
        
        private void CreateMassRatioGroup(string name)
        {
            UnitConverter ppmUnitConverter = new UnitConverter("Parts Per Million");
            ppmUnitConverter.ChannelType = (int)UnitType.MassRatio;
            ppmUnitConverter.DecimalPlaces = 0;
            ppmUnitConverter.AddNode(0, 0, "ppm");
            // ppm and mg/kg use the same identity nodes and differ only in label and item.
            ppmUnitConverter.AddNode(1, 1, "ppm");

            Add(name, "ppm", ppmUnitConverter, true);

            UnitConverter mgkgUnitConverter = new UnitConverter("Milligrams per Kilogram");
            mgkgUnitConverter.ChannelType = (int)UnitType.MassRatio;
            mgkgUnitConverter.DecimalPlaces = 0;
            mgkgUnitConverter.AddNode(0, 0, "mg/kg");
            mgkgUnitConverter.AddNode(1, 1, "mg/kg");

            Add(name, "mg/kg", mgkgUnitConverter, true);

            UnitConverter gslbUnitConverter = new UnitConverter("grains/lb");
            gslbUnitConverter.ChannelType = (int)UnitType.MassRatio;
            gslbUnitConverter.DecimalPlaces = 1;
            gslbUnitConverter.AddNode(0, 0, "grains/lb");
            // Raw 1 reads 0.007 grains/lb, so raw 1000 ppm reads 7.0.
            gslbUnitConverter.AddNode(1, (0.007F), "grains/lb");

            Add(name, "grains/lb", gslbUnitConverter, true);
        }
        
        /// <summary>
        /// The group name comes from UnitStrings.Units_Density rather than a Group_ string. The
        /// item "kg/m³" holds both a Density and a DensitySmall converter; "g/L" holds only
        /// Density.
        /// </summary>
        private void CreateDensityGroup(string name)
        {
            UnitConverter kgM3UnitConverter = new UnitConverter("kg/m³");
            kgM3UnitConverter.ChannelType = (int)UnitType.Density;
            kgM3UnitConverter.LargeIncrement = 25;
            kgM3UnitConverter.NormalIncrement = 5;
            kgM3UnitConverter.SmallIncrement = 1;
            // Raw 10 reads 1 kg/m³, a step of 0.1. The g/L converter below uses identical nodes,
            // since 1 g/L equals 1 kg/m³.
            kgM3UnitConverter.AddNode(10, 1, "kg/m³");
            kgM3UnitConverter.AddNode(0, 0, "kg/m³");
            kgM3UnitConverter.DecimalPlaces = 1;

            Add(name, "kg/m³", kgM3UnitConverter, true);

            UnitConverter gM3UnitConverter = new UnitConverter("g/m³");
            gM3UnitConverter.ChannelType = (int)UnitType.DensitySmall;
            gM3UnitConverter.LargeIncrement = 25;
            gM3UnitConverter.NormalIncrement = 5;
            gM3UnitConverter.SmallIncrement = 1;
            // Same 0.1 step nodes, but on UnitType.DensitySmall, shown with no decimals.
            gM3UnitConverter.AddNode(10, 1, "g/m³");
            gM3UnitConverter.AddNode(0, 0, "g/m³");
            gM3UnitConverter.DecimalPlaces = 0;

            Add(name, "kg/m³", gM3UnitConverter, true);

            UnitConverter gLUnitConverter = new UnitConverter("g/L");
            gLUnitConverter.ChannelType = (int)UnitType.Density;
            gLUnitConverter.LargeIncrement = 25;
            gLUnitConverter.NormalIncrement = 5;
            gLUnitConverter.SmallIncrement = 1;
            gLUnitConverter.AddNode(10, 1, "g/L");
            gLUnitConverter.AddNode(0, 0, "g/L");
            gLUnitConverter.DecimalPlaces = 1;

            Add(name, "g/L", gLUnitConverter, true);
        }

        /// <summary>
        /// Persists the current selection as the list of selected branch paths; the constructor
        /// reads this list back and resolves it through GetGrowth. Only paths are stored, so
        /// converters must keep their group and item names for a saved choice to survive.
        /// </summary>
        public void Save()
        {
            List<string> selections = new List<string>();
            foreach (Branch<UnitConverter> _item in m_unitConverterCollection.GetSelectedItems())
            {
                // Path is the string GetGrowth later resolves.
                selections.Add(_item.Path);
            }

            // The whole array is replaced, so selections that were not reported by
            // GetSelectedItems are dropped from the settings.
            UnitSettings.Default.SelectedUnits = selections.ToArray();
            // Writes the settings store; without it, the assignment above would last only for the
            // running process.
            UnitSettings.Default.Save();
        }

        /// <summary>
        /// Passes straight to the collection's Shake; this class keeps no state of its own for it.
        /// </summary>
        public void Shake()
        {
            m_unitConverterCollection.Shake();
        }

        /// <summary>
        /// Calls Ripen on every branch that holds this converter. A converter registered under
        /// several items, such as the kPa/s converter, has several owners, and all of them are
        /// visited.
        /// </summary>
        public void Ripen(UnitConverter converter)
        {
            Branch<UnitConverter>[] owners = m_unitConverterCollection.GetOwners(converter);
            // GetOwners can return null, for example for a converter not in the tree, in which
            // case nothing is done.
            if (owners != null)
            {
                foreach (Branch<UnitConverter> owner in owners)
                {
                    owner.Ripen();
                }
            }
        }

        /// <summary>
        /// Refresh where the specified converter has been utilised, this is used such as when a custom converter is
        /// updated.  Rather than having the Manager persistently monitoring the Unit Converters for state changes it 
        /// befalls the user to call this method when they have updated a converter
        /// </summary>
        /// <param name="converterName">Name of the converter that has been updated</param>
        public void Ripen(string converterName)
        {
            // The name is resolved through the collection first, so it must match the converter's
            // Name exactly, including any trailing space.
            Branch<UnitConverter>[] owners = m_unitConverterCollection.GetOwners(m_unitConverterCollection.GetConverter(converterName));
            if (owners != null)
            {
                foreach (Branch<UnitConverter> owner in owners)
                {
                    owner.Ripen();
                }
            }
        }

        /// <summary>
        /// Looks up a group branch by its group name, as given to Add.
        /// </summary>
        public Branch<UnitConverter> GetGroup(string name)
        {
            return m_unitConverterCollection.GetGroup(name);
        }

        /// <summary>
        /// Looks up an item branch within a group by the item name given to Add.
        /// </summary>
        public Branch<UnitConverter> GetItem(Branch<UnitConverter> group, string name)
        {
            return m_unitConverterCollection.GetItem(group, name);
        }

        /// <summary>
        /// Registers a converter under a group and an item. It first records it as the selected
        /// converter for its channel type if that type has none yet, so the first registration of
        /// each type is the default. Registering one instance under two items is allowed; the
        /// second call leaves the selection unchanged.
        /// </summary>
        internal void Add(string groupName, string itemName, UnitConverter unitConverter, bool conditional)
        {
            // Checking the key first keeps later registrations of the same channel type from
            // replacing the default; Dictionary.Add would otherwise throw on the duplicate key.
            if (!m_selectedConverters.ContainsKey(unitConverter.ChannelType))
            {
                m_selectedConverters.Add(unitConverter.ChannelType, unitConverter);
            }

            // conditional is passed through unchanged, and every call in this class passes true.
            m_unitConverterCollection.Add(groupName, itemName, unitConverter, conditional);
        }


        /// <summary>
        /// Converts the Raw value to the desired unit.
        /// </summary>
        /// <param name="newRaw">To be converted value in the new unit type</param>
        /// <returns>true if the transformation was successful.</returns>
        public bool ConvertRawToRaw(int raw, UnitType from, UnitType to, out int newRaw)
        {
            // newRaw is set before any check, so on a false return it still holds the input value.
            newRaw = raw;
            // Equal types return at once without looking up any converter.
            if (from == to)
            {
                return true;
            }

            // Is this conversion supported.
            if (GetPatriarchalUnitType(from) != GetPatriarchalUnitType(to))
                return false;

            // Both converters are the currently selected ones, so the conversion goes through the
            // display unit the user has chosen for each type.
            UnitConverter fromConverter = GetSelectedConverter(from);
            UnitConverter toConverter = GetSelectedConverter(to);

            // The raw value is turned into a reading and back into the target type's raw value.
            // For example, Percentage2For1 raw 100 reads 50 percent, and the Percentage converter
            // returns raw 500.
            newRaw = toConverter.ConvertToBase(fromConverter.Convert(raw));
            return true;
        }

        /// <summary>
        /// The same conversion as the bool overload, except that an unsupported pair returns the
        /// input unchanged instead of reporting failure.
        /// </summary>
        public int ConvertRawToRaw(int raw, UnitType from, UnitType to)
        {
            if (from == to)
            {
                return raw;
            }

            // Is this conversion supported.
            if (GetPatriarchalUnitType(from) != GetPatriarchalUnitType(to))
                return raw;

            UnitConverter fromConverter = GetSelectedConverter(from);
            UnitConverter toConverter = GetSelectedConverter(to);

            // Same two-step path: reading through the source type's selected converter, then back
            // to raw with the target's.
            return toConverter.ConvertToBase(fromConverter.Convert(raw));
        }

        /// <summary>
        /// Casts the enum to its int value, the key used by m_selectedConverters.
        /// </summary>
        public UnitConverter GetSelectedConverter(UnitType unitType)
        {
            return GetSelectedConverter((int)unitType);
        }

        /// <summary>
        /// Returns the selected converter for a channel type. An unknown type falls back to the Raw
        /// converter (UnitType.Raw).
        /// </summary>
        public UnitConverter GetSelectedConverter(int channelType)
        {
            UnitConverter converter = null;
            // The usual path: the type was registered by Add or set by ApplyConverter.
            if (m_selectedConverters.TryGetValue(channelType, out converter))
            {
                return converter;
            }

            // On a miss, scans every converter in collection index order and takes the first one
            // whose ChannelType matches.
            foreach (UnitConverter _converter in this)
            {
                if (_converter.ChannelType == channelType)
                {
                    // The match is cached, so later calls take the dictionary path. TryGetValue
                    // above has just reported the key absent, so this Add does not meet a
                    // duplicate.
                    m_selectedConverters.Add(channelType, _converter);
                    return _converter;
                }
            }

            // Falls back to the raw converter registered under UnitType.Raw in the constructor,
            // so unmapped types display raw values.
            return GetSelectedConverter(UnitType.Raw);
        }

        /// <summary>
        /// Makes a converter the selected one for its channel type and notifies listeners. It
        /// returns early when that converter is already selected, so repeated picks of the same
        /// item raise no event.
        /// </summary>
        private void ApplyConverter(UnitConverter converter)
        {
            int channelType = converter.ChannelType;
            if (m_selectedConverters.ContainsKey(channelType))
            {
                // Compared by reference, so a different converter instance for the same type
                // always counts as a change.
                if (m_selectedConverters[channelType] == converter)
                    return;

                // Removing and re-adding leaves exactly one entry for the channel type, now
                // pointing at the new converter.
                m_selectedConverters.Remove(channelType);
            }
            m_selectedConverters.Add(channelType, converter);

            // Raised after the dictionary is updated, so a handler that calls GetSelectedConverter
            // sees the new converter.
            if (UnitConverterChanged != null)
            {
                UnitConverterChanged(this, new UnitTypeEventArgs(channelType));
            }
        }



        /// <summary>
        /// Calls Pick on each child of the given branch rather than on the branch itself, so
        /// passing an item picks every converter under it. The constructor uses this to restore
        /// saved paths.
        /// </summary>
        public void SetSelectedGroupItem(Branch<UnitConverter> item)
        {
            foreach (Branch<UnitConverter> _item in item)
            {
                _item.Pick();
            }
        }

        /// <summary>
        /// Looks a converter up by its Name through the collection. Names such as "°C" and "°C "
        /// differ only by a trailing space and are different keys.
        /// </summary>
        public UnitConverter this[string name]
        {
            get
            {
                return m_unitConverterCollection.GetConverter(name);
            }
        }

        /// <summary>
        /// Goes through GetSelectedConverter, so it returns the converter currently selected for
        /// UnitType.Raw, which is the identity converter the constructor registers unless another
        /// Raw converter is selected.
        /// </summary>
        public UnitConverter RawConverter
        {
            get
            {
                return GetSelectedConverter(UnitType.Raw);
            }
        }

        /// <summary>
        /// Resolves a display name for a unit type. It builds the resource key "Units_" plus the
        /// enum member name, for example "Units_Pressure", and falls back to the member name itself
        /// when the resource has no such string.
        /// </summary>
        public string GetChannelTypeText(UnitType unitType)
        {
            // Enum.GetName returns null for a value with no named member, in which case the key
            // below is just "Units_".
            string text = Enum.GetName(typeof(UnitType), unitType);
            string temp = UnitStrings.ResourceManager.GetString("Units_" + text);
            // ResourceManager.GetString returns null for a missing key, which is what selects the
            // fallback.
            return (temp == null) ? text : temp;
        }

        /// <summary>
        /// Gets the group enumerator for UI use
        /// </summary>
        /// <returns>Enumerable Item.</returns>
        public IEnumerable<Branch<UnitConverter>> GroupEnumerator()
        {
            // Returns the collection itself rather than a copy, so callers enumerate the live tree
            // of groups.
            return this.m_unitConverterCollection;
        }

        #region IEnumerable<UnitConverter> Members

        /// <summary>
        /// Yields converters lazily by index from 0 to Count minus 1, reading Count again on each
        /// step.
        /// </summary>
        public IEnumerator<UnitConverter> GetEnumerator()
        {
            for (int i = 0; i < m_unitConverterCollection.Count; i++)
            {
                // GetConverter(i) is asked for each index in turn, and GetSelectedConverter's scan
                // takes the first match in this order.
                yield return m_unitConverterCollection.GetConverter(i);
            }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// The non-generic enumerator forwards to the generic one, so both walk the same converters
        /// in the same order.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// Attached in the constructor just before saved selections are restored. Every selection
        /// the collection reports goes through ApplyConverter, which updates m_selectedConverters
        /// and raises UnitConverterChanged.
        /// </summary>
        private void m_unitConverterCollection_UnitConverterSelected(object source, UnitConverterEventArgs e)
        {
            ApplyConverter(e.UnitConverter);
        }
        #endregion

    }

}
