/*
 * Delegate signatures for equation, log, sub-log, section-add, channel-information and
 * before-string-change notifications. Each takes the sender and a dedicated argument object.
 */
namespace com.Lorvabex.DataLogViewer.Core
{
    public delegate void BeforeStringChangedEventHandle(object sender, BeforeStringChangedEventArgs args);
    public delegate void EquationEventHandler(object sender, EquationEventArgs args);
    public delegate void SubLogEventHandler(object sender, SubLogEventArgs args);
    public delegate void LogEventHandler(object sender, LogEventArgs args);
    public delegate void SectionAddEventHandler(object sender, SectionAddEventArgs args);
    public delegate void ChannelInformationEventHandler(object sender, ChannelInformationEventArgs args);



}
