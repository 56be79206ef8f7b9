/*
 * Enumerates the time operation to apply: none, differentiation or integration.
 */
namespace com.Lorvabex.DataLogViewer.Core
{
    public enum TimeOperation : int { None = 0, Differentiate = 1, Integrate = 2 };
}
