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
namespace com.Lorvabex.ECUManager.Resources.Images {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Images {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Images() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("com.Lorvabex.ECUManager.Resources.Images.Images", typeof(Images).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap Active {
            get {
                object obj = ResourceManager.GetObject("Active", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Advanced {
            get {
                object obj = ResourceManager.GetObject("Advanced", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Basic {
            get {
                object obj = ResourceManager.GetObject("Basic", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap BigMILOff {
            get {
                object obj = ResourceManager.GetObject("BigMILOff", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap BigMILOn {
            get {
                object obj = ResourceManager.GetObject("BigMILOn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap bluecircle_rightarrow {
            get {
                object obj = ResourceManager.GetObject("bluecircle_rightarrow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap brightgreenlight_icon21x21 {
            get {
                object obj = ResourceManager.GetObject("brightgreenlight_icon21x21", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap CancelInsert {
            get {
                object obj = ResourceManager.GetObject("CancelInsert", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Clear11x11 {
            get {
                object obj = ResourceManager.GetObject("Clear11x11", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Configure {
            get {
                object obj = ResourceManager.GetObject("Configure", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Devices {
            get {
                object obj = ResourceManager.GetObject("Devices", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap downArrowInCircle_Blue {
            get {
                object obj = ResourceManager.GetObject("downArrowInCircle_Blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DTCs {
            get {
                object obj = ResourceManager.GetObject("DTCs", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap EGT1 {
            get {
                object obj = ResourceManager.GetObject("EGT1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap EGT2 {
            get {
                object obj = ResourceManager.GetObject("EGT2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap espOnline4_24 {
            get {
                object obj = ResourceManager.GetObject("espOnline4_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap espOnline4_green_24 {
            get {
                object obj = ResourceManager.GetObject("espOnline4_green_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Folder {
            get {
                object obj = ResourceManager.GetObject("Folder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FolderRedify {
            get {
                object obj = ResourceManager.GetObject("FolderRedify", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap FolderYellowfy {
            get {
                object obj = ResourceManager.GetObject("FolderYellowfy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Functions {
            get {
                object obj = ResourceManager.GetObject("Functions", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Gauge {
            get {
                object obj = ResourceManager.GetObject("Gauge", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Graph {
            get {
                object obj = ResourceManager.GetObject("Graph", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap InActive {
            get {
                object obj = ResourceManager.GetObject("InActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Inputs {
            get {
                object obj = ResourceManager.GetObject("Inputs", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Insert {
            get {
                object obj = ResourceManager.GetObject("Insert", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IO1 {
            get {
                object obj = ResourceManager.GetObject("IO1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IO2 {
            get {
                object obj = ResourceManager.GetObject("IO2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap linear_circles {
            get {
                object obj = ResourceManager.GetObject("linear_circles", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap List {
            get {
                object obj = ResourceManager.GetObject("List", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Locked {
            get {
                object obj = ResourceManager.GetObject("Locked", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MIL {
            get {
                object obj = ResourceManager.GetObject("MIL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MILAlert {
            get {
                object obj = ResourceManager.GetObject("MILAlert", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Off {
            get {
                object obj = ResourceManager.GetObject("Off", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap offlight_icon21x20 {
            get {
                object obj = ResourceManager.GetObject("offlight_icon21x20", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Outputs {
            get {
                object obj = ResourceManager.GetObject("Outputs", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Pause {
            get {
                object obj = ResourceManager.GetObject("Pause", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Pin {
            get {
                object obj = ResourceManager.GetObject("Pin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Pin_black {
            get {
                object obj = ResourceManager.GetObject("Pin_black", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Play {
            get {
                object obj = ResourceManager.GetObject("Play", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Record {
            get {
                object obj = ResourceManager.GetObject("Record", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RecordLit {
            get {
                object obj = ResourceManager.GetObject("RecordLit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap redDelete {
            get {
                object obj = ResourceManager.GetObject("redDelete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Redify {
            get {
                object obj = ResourceManager.GetObject("Redify", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap search_24 {
            get {
                object obj = ResourceManager.GetObject("search_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap search_24_90deg {
            get {
                object obj = ResourceManager.GetObject("search_24_90deg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Sensors {
            get {
                object obj = ResourceManager.GetObject("Sensors", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Settings {
            get {
                object obj = ResourceManager.GetObject("Settings", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap shield_Blue {
            get {
                object obj = ResourceManager.GetObject("shield_Blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Stop {
            get {
                object obj = ResourceManager.GetObject("Stop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Table {
            get {
                object obj = ResourceManager.GetObject("Table", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Tick {
            get {
                object obj = ResourceManager.GetObject("Tick", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap UnLocked {
            get {
                object obj = ResourceManager.GetObject("UnLocked", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap unPin {
            get {
                object obj = ResourceManager.GetObject("unPin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Unpin_black {
            get {
                object obj = ResourceManager.GetObject("Unpin_black", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap UnrecognisedDevice {
            get {
                object obj = ResourceManager.GetObject("UnrecognisedDevice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap upArrowInCircle_Blue {
            get {
                object obj = ResourceManager.GetObject("upArrowInCircle_Blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap updating {
            get {
                object obj = ResourceManager.GetObject("updating", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap white_double_down_arrow18x18 {
            get {
                object obj = ResourceManager.GetObject("white_double_down_arrow18x18", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap white_double_up_arrow18x18 {
            get {
                object obj = ResourceManager.GetObject("white_double_up_arrow18x18", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Yellowfy {
            get {
                object obj = ResourceManager.GetObject("Yellowfy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
