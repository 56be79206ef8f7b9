/*
 * Detects whether this is the first running instance of the application and lets later instances
 * pass their arguments to it. IsFirstInstance builds a name from the assembly, takes a named mutex
 * with it and opens an IPC channel of that name serving this type. Send, called after
 * IsFirstInstance in a later instance, connects to that channel and calls Receive remotely. That
 * raises the static Receiver event in the first instance.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Security.Principal;
using System.Runtime.Remoting;
using System.Runtime.InteropServices;
using System.Threading;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Windows.Forms;

namespace com.Lorvabex.GenericLibrary.Tools
{
	[Serializable]
	public class ProgramInstance : MarshalByRefObject
	{
		public delegate void ReceiveDelegate(string[] args);
		public static event ReceiveDelegate Receiver;

		private static IpcChannel m_ipcChannel = null;
		private static Mutex m_mutex = null;
		private static string ipcChannelName = string.Empty;
		private static string ObjectUri = "ProgramInstance";
		private static string m_uniqueIdentifier = string.Empty;

		public static bool IsFirstInstance()
		{
			object[] assemblyAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(GuidAttribute), false);
			if (assemblyAttributes.Length == 0)
			{
                    // Without a Guid attribute, the name comes from company, product, version and
                    // build configuration; backslashes are replaced because mutex names treat them
                    // as namespace separators.
                    m_uniqueIdentifier = string.Format("{0} {1} {2} {3}", Application.CompanyName, Application.ProductName, Application.ProductVersion,AssemblyConfiguration()).Replace('\\', '_');

			}
			else
			{
				m_uniqueIdentifier = ((GuidAttribute)assemblyAttributes[0]).Value;
			}

			#region Try to create a mutex.
			// try to create the mutex.			
			ipcChannelName = m_uniqueIdentifier;
			m_mutex = new Mutex(false, m_uniqueIdentifier);

			#endregion

			#region See if another instance is already running.
			// The instance counts as first only if the mutex is acquired within one second and the
			// channel can be created; otherwise the mutex handle is closed and false returned.
			if (m_mutex.WaitOne(1000, true) && CreateInstanceChannel())
			{
				return true;
			}
			else
			{
				m_mutex.Close();
				m_mutex = null;
				return false;
			}
			#endregion
		}

		private static bool CreateInstanceChannel()
		{
			bool bValidChannelName = false;
			// A channel that can't be created has its port served by a running instance (where the
			// mutex is per process, as under Mono), so this start is not the first.
			while (!bValidChannelName)
			{
				try
				{
					// now create/register the channel, reachable only by the current user's processes
					IDictionary properties = new Hashtable();
					properties["portName"] = ipcChannelName;
					properties["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;
					BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
					// The Low filter level limits which types the server will deserialise from
					// incoming calls.
					serverProvider.TypeFilterLevel = TypeFilterLevel.Low;
					m_ipcChannel = new IpcChannel(properties, null, serverProvider);
					bValidChannelName = true;
				}
				catch (Exception ex)
				{
					System.Console.WriteLine(ex.Message);
					return false;
				}
			}
			ChannelServices.RegisterChannel(m_ipcChannel, false);

			// SingleCall makes a new ProgramInstance for each remote call, so Receive keeps no
			// instance state and hands the arguments to the static Receiver event.
			RemotingConfiguration.RegisterWellKnownServiceType(
				typeof(ProgramInstance),
				ObjectUri,
				WellKnownObjectMode.SingleCall);
			return true;
		}

		public static void Cleanup()
		{
			if (m_mutex != null)
			{
				m_mutex.Close();
			}
			if (m_ipcChannel != null)
			{
				m_ipcChannel.StopListening(null);
			}
			m_mutex = null;
			m_ipcChannel = null;
		}

		public static void Send(string[] s)
		{
			// A client channel with no port; the target address uses ipcChannelName, which only
			// IsFirstInstance sets.
			IpcChannel ipcChannel = new IpcChannel();
			ChannelServices.RegisterChannel(ipcChannel, false);
			ProgramInstance programInstance;

			try
			{
				programInstance = (ProgramInstance)Activator.GetObject(
					typeof(ProgramInstance), "ipc://" + ipcChannelName + "/" + ObjectUri);
			}
			catch (Exception ex)
			{
				System.Console.WriteLine("Exception: " + ex.Message);
				throw;
			}

			// Receive runs in the first instance's process, so Receiver handlers fire there, not
			// here.
			programInstance.Receive(s);
		}

		public void Receive(string[] s)
		{
			// Null or empty argument lists are dropped without raising Receiver.
			if (s == null || s.Length == 0)
			{
				return;
			}
			if (Receiver != null)
			{
				Receiver(s);
			}
		}

		static string AssemblyConfiguration()
		{
			object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyConfigurationAttribute),false);
			if(attributes.Length==0)
			{
				return "";
			}
			return ((AssemblyConfigurationAttribute)attributes[0]).Configuration;

		}

	}
}
