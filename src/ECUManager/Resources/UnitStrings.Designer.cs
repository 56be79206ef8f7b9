#pragma warning disable 1591

namespace com.Lorvabex.ECUManager.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class UnitStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal UnitStrings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("com.Lorvabex.ECUManager.Resources.UnitStrings", typeof(UnitStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Group_AbsPressure {
            get {
                return ResourceManager.GetString("Group_AbsPressure", resourceCulture);
            }
        }
        
        internal static string Group_Acceleration {
            get {
                return ResourceManager.GetString("Group_Acceleration", resourceCulture);
            }
        }
        
        internal static string Group_AFR {
            get {
                return ResourceManager.GetString("Group_AFR", resourceCulture);
            }
        }
        
        internal static string Group_Angle {
            get {
                return ResourceManager.GetString("Group_Angle", resourceCulture);
            }
        }
        
        internal static string Group_Decibel {
            get {
                return ResourceManager.GetString("Group_Decibel", resourceCulture);
            }
        }
        
        internal static string Group_Density {
            get {
                return ResourceManager.GetString("Group_Density", resourceCulture);
            }
        }
        
        internal static string Group_Distance {
            get {
                return ResourceManager.GetString("Group_Distance", resourceCulture);
            }
        }
        
        internal static string Group_EngineSpeed {
            get {
                return ResourceManager.GetString("Group_EngineSpeed", resourceCulture);
            }
        }
        
        internal static string Group_EngineVolume {
            get {
                return ResourceManager.GetString("Group_EngineVolume", resourceCulture);
            }
        }
        
        internal static string Group_FuelVolume {
            get {
                return ResourceManager.GetString("Group_FuelVolume", resourceCulture);
            }
        }
        
        internal static string Group_MassFlow {
            get {
                return ResourceManager.GetString("Group_MassFlow", resourceCulture);
            }
        }
        
        internal static string Group_MassPerEnergy {
            get {
                return ResourceManager.GetString("Group_MassPerEnergy", resourceCulture);
            }
        }
        
        internal static string Group_MassRatio {
            get {
                return ResourceManager.GetString("Group_MassRatio", resourceCulture);
            }
        }
        
        internal static string Group_Position {
            get {
                return ResourceManager.GetString("Group_Position", resourceCulture);
            }
        }
        
        internal static string Group_Power {
            get {
                return ResourceManager.GetString("Group_Power", resourceCulture);
            }
        }
        
        internal static string Group_Pressure {
            get {
                return ResourceManager.GetString("Group_Pressure", resourceCulture);
            }
        }
        
        internal static string Group_ShorterDistance {
            get {
                return ResourceManager.GetString("Group_ShorterDistance", resourceCulture);
            }
        }
        
        internal static string Group_Temperature {
            get {
                return ResourceManager.GetString("Group_Temperature", resourceCulture);
            }
        }
        
        internal static string Group_Torque {
            get {
                return ResourceManager.GetString("Group_Torque", resourceCulture);
            }
        }
        
        internal static string Group_Voltage {
            get {
                return ResourceManager.GetString("Group_Voltage", resourceCulture);
            }
        }
        
        internal static string Group_Volume {
            get {
                return ResourceManager.GetString("Group_Volume", resourceCulture);
            }
        }
        
        internal static string Item_bar {
            get {
                return ResourceManager.GetString("Item_bar", resourceCulture);
            }
        }
        
        internal static string Item_kPa {
            get {
                return ResourceManager.GetString("Item_kPa", resourceCulture);
            }
        }
        
        internal static string Item_Millibar {
            get {
                return ResourceManager.GetString("Item_Millibar", resourceCulture);
            }
        }
        
        internal static string Item_psi {
            get {
                return ResourceManager.GetString("Item_psi", resourceCulture);
            }
        }
        
        internal static string Units_AbsPressure {
            get {
                return ResourceManager.GetString("Units_AbsPressure", resourceCulture);
            }
        }
        
        internal static string Units_Acceleration {
            get {
                return ResourceManager.GetString("Units_Acceleration", resourceCulture);
            }
        }
        
        internal static string Units_AFR {
            get {
                return ResourceManager.GetString("Units_AFR", resourceCulture);
            }
        }
        
        internal static string Units_Angle {
            get {
                return ResourceManager.GetString("Units_Angle", resourceCulture);
            }
        }
        
        internal static string Units_AngularVelocity {
            get {
                return ResourceManager.GetString("Units_AngularVelocity", resourceCulture);
            }
        }
        
        internal static string Units_BatteryVoltage {
            get {
                return ResourceManager.GetString("Units_BatteryVoltage", resourceCulture);
            }
        }
        
        internal static string Units_CylVol {
            get {
                return ResourceManager.GetString("Units_CylVol", resourceCulture);
            }
        }
        
        internal static string Units_degEngCycle {
            get {
                return ResourceManager.GetString("Units_degEngCycle", resourceCulture);
            }
        }
        
        internal static string Units_Density {
            get {
                return ResourceManager.GetString("Units_Density", resourceCulture);
            }
        }
        
        internal static string Units_DensitySmall {
            get {
                return ResourceManager.GetString("Units_DensitySmall", resourceCulture);
            }
        }
        
        internal static string Units_EngineSpeed {
            get {
                return ResourceManager.GetString("Units_EngineSpeed", resourceCulture);
            }
        }
        
        internal static string Units_Flow {
            get {
                return ResourceManager.GetString("Units_Flow", resourceCulture);
            }
        }
        
        internal static string Units_Frequency {
            get {
                return ResourceManager.GetString("Units_Frequency", resourceCulture);
            }
        }
        
        internal static string Units_Gear {
            get {
                return ResourceManager.GetString("Units_Gear", resourceCulture);
            }
        }
        
        internal static string Units_InvertedLambda {
            get {
                return ResourceManager.GetString("Units_InvertedLambda", resourceCulture);
            }
        }
        
        internal static string Units_LongDistance {
            get {
                return ResourceManager.GetString("Units_LongDistance", resourceCulture);
            }
        }
        
        internal static string Units_Mass {
            get {
                return ResourceManager.GetString("Units_Mass", resourceCulture);
            }
        }
        
        internal static string Units_MassOverTime {
            get {
                return ResourceManager.GetString("Units_MassOverTime", resourceCulture);
            }
        }
        
        internal static string Units_MassPerCyl {
            get {
                return ResourceManager.GetString("Units_MassPerCyl", resourceCulture);
            }
        }
        
        internal static string Units_msEngCycle {
            get {
                return ResourceManager.GetString("Units_msEngCycle", resourceCulture);
            }
        }
        
        internal static string Units_Percentage {
            get {
                return ResourceManager.GetString("Units_Percentage", resourceCulture);
            }
        }
        
        internal static string Units_PercentageBig {
            get {
                return ResourceManager.GetString("Units_PercentageBig", resourceCulture);
            }
        }
        
        internal static string Units_Pressure {
            get {
                return ResourceManager.GetString("Units_Pressure", resourceCulture);
            }
        }
        
        internal static string Units_PulsesPerDistance {
            get {
                return ResourceManager.GetString("Units_PulsesPerDistance", resourceCulture);
            }
        }
        
        internal static string Units_Raw {
            get {
                return ResourceManager.GetString("Units_Raw", resourceCulture);
            }
        }
        
        internal static string Units_RelativeLoad {
            get {
                return ResourceManager.GetString("Units_RelativeLoad", resourceCulture);
            }
        }
        
        internal static string Units_RPMx1000 {
            get {
                return ResourceManager.GetString("Units_RPMx1000", resourceCulture);
            }
        }
        
        internal static string Units_ShortDistance {
            get {
                return ResourceManager.GetString("Units_ShortDistance", resourceCulture);
            }
        }
        
        internal static string Units_SM_Steps {
            get {
                return ResourceManager.GetString("Units_SM_Steps", resourceCulture);
            }
        }
        
        internal static string Units_Speed {
            get {
                return ResourceManager.GetString("Units_Speed", resourceCulture);
            }
        }
        
        internal static string Units_SpeedPer1000RPM {
            get {
                return ResourceManager.GetString("Units_SpeedPer1000RPM", resourceCulture);
            }
        }
        
        internal static string Units_Stoichiometry {
            get {
                return ResourceManager.GetString("Units_Stoichiometry", resourceCulture);
            }
        }
        
        internal static string Units_Temperature {
            get {
                return ResourceManager.GetString("Units_Temperature", resourceCulture);
            }
        }
        
        internal static string Units_Time_ms {
            get {
                return ResourceManager.GetString("Units_Time_ms", resourceCulture);
            }
        }
        
        internal static string Units_Time_s {
            get {
                return ResourceManager.GetString("Units_Time_s", resourceCulture);
            }
        }
        
        internal static string Units_Time_us {
            get {
                return ResourceManager.GetString("Units_Time_us", resourceCulture);
            }
        }
        
        internal static string Units_Voltage {
            get {
                return ResourceManager.GetString("Units_Voltage", resourceCulture);
            }
        }
    }
}
