/*
 * Identifiers for individual settings, each given an explicit hexadecimal value that does not run
 * in sequence.
 */
#region


#endregion

namespace com.Lorvabex.ECUManager.Core
{
    public enum SettingIdentifier
    {
        FRAMEWORK_ID = 0x00000001,
        VARIANT_ID = 0x00000002,
        VERSION = 0x00000003,
        IS_PROTECTED = 0x00000008,
        PASSWORD_KEY = 0x000005DF
    } ;
}
