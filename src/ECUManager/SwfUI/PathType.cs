/*
 * Categories of folder path, numbered 0 to 11 in declaration order.
 */
#region


#endregion

namespace com.Lorvabex.ECUManager.SwfUI
{
    public enum PathType
    {
        /// <summary>
        /// Only this value is explicit, so reordering or inserting members renumbers every member
        /// after it.
        /// </summary>
        Calibrations = 0,
        Themes,
        LayoutLibrary,
        PageLayouts,
        DataLogs,
        Firmware,
        Definitions,
        ECUMaps,
        BaseMaps,
        MapBackups,
        VehicleSpecificMaps,
        PageArchives
    }
}
