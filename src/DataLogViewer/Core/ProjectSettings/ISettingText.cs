/*
 * Internal contract for a setting that can render itself as a string.
 */
namespace com.Lorvabex.DataLogViewer.Core.ProjectSettings
{
    interface ISettingText
    {
        string GetString();
    }
}
