/*
 * Enumerations for equation kinds, single-argument math functions and binary arithmetic
 * operations. Unknown shares the value 0 with Custom.
 */
namespace com.Lorvabex.DataLogViewer.Core.Equations
{
    public enum EquationType : int { Custom = 0, Unknown = Custom, VE_0 = 1, VE_1 = 2 };
    public enum MathTask : int { Sin = 0, Cos = 1, Tan = 2, Absolute = 3 };
    public enum MathOperation : int { Add = 0, Subtract = 1, Multiply = 2, Divide = 3 };
}
