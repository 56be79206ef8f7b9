/*
 * Looks up display text and output units for each EquationType member from resource tables keyed
 * by the member's name. Names always come from the part of the member name before the first
 * underscore, so members that share a prefix share a name entry. Output types try the full name
 * first and fall back to that prefix.
 */
using System;
using System.Text;
using System.Resources;
using com.Lorvabex.DataLogViewer;
using com.Lorvabex.DataLogViewer.Resources;
using com.Lorvabex.ECUManager.Core.UnitConversion;

namespace com.Lorvabex.DataLogViewer.Core.Equations {
    internal static class DataEquations {
        public static string EquationName(EquationType type) {
            string resName = Enum.GetName(typeof(EquationType), type);
            // A member named A_B looks up the resource "A"; a name with no underscore is used
            // whole.
            string[] groupSplit = resName.Split("_".ToCharArray());

            return EquationNames.ResourceManager.GetString(groupSplit[0]);
        }

        public static string EquationDescription(EquationType type) {
            string resName = Enum.GetName(typeof(EquationType), type);

            return EquationDescriptions.ResourceManager.GetString(resName);
            }

        public static string Equation(EquationType type)
        {
            String name = Enum.GetName(typeof(EquationType), type);
            return Resources.Equations.ResourceManager.GetString(name);
        }

        public static UnitType EquationOutputType(EquationType type) {
            string unitName = Resources.EquationOutputType.ResourceManager.GetString(Enum.GetName(typeof(EquationType), type));
            // The prefix before the first underscore is tried only when the full member name has
            // no entry.
            if (unitName == null) {
                // Check it if has an engineering type
                unitName = Enum.GetName(typeof(EquationType), type);
                string[] groupSplit = unitName.Split("_".ToCharArray());
                unitName = Resources.EquationOutputType.ResourceManager.GetString(groupSplit[0]);
            }

            // If neither lookup finds an entry, unitName is null and Enum.Parse throws, as it does
            // for a name that is no UnitType member; both cases end as Raw.
            try {
                return (UnitType)Enum.Parse(typeof(UnitType), unitName);
            }
            catch {
                return UnitType.Raw;
            }
        }
    }
}
