using System;
using System.Reflection;
using com.Lorvabex.GenericLibrary.Tools;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace com.Lorvabex.Tests
{
    /// <summary>
    /// The processing notice shows its dialog on a thread of its own. Under Mono both threads read
    /// one X connection, so a test's window could wait for ever or crash in Xlib. Before any test
    /// runs, the shared notice's command queue is closed, so it never opens; the notice's own test
    /// uses an instance of its own.
    /// </summary>
    internal static class MonoSingleUiThread
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void CloseSharedProcessingNotice()
        {
            FieldInfo processor = typeof(ProcessingMonitor).GetField("m_processor", BindingFlags.Instance | BindingFlags.NonPublic);
            ((TaskProcessor.Thread<GenericLibrary.Task>)processor.GetValue(ProcessingMonitor.Default)).Close();
        }
    }
}
