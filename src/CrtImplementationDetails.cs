using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

// The runtime support types that start and stop the module (Module1's second half).
namespace CrtImplementationDetails
{
	internal class Progress
	{
		internal enum State { Uninitialized, Started, Completed }
	}

	/// <summary>
	/// Holds the message of the start-up stage in progress, as a gcroot_string at offset 0.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct LanguageSupport { }

	internal class ModuleLoadException : Exception
	{
		public ModuleLoadException(string message) : base(message) { }
		public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
	}

	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
		{
			NestedException = nestedException;
		}
		public Exception NestedException { get; }
	}

	/// <summary>
	/// Calls the kept handlers, the last added first, when the domain unloads or the process exits.
	/// </summary>
	internal class ModuleUninitializer
	{
		internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();
		private readonly List<EventHandler> handlers = new List<EventHandler>();

		private ModuleUninitializer()
		{
			AppDomain.CurrentDomain.DomainUnload += Uninitialize;
			AppDomain.CurrentDomain.ProcessExit += Uninitialize;
		}

		internal void AddHandler(EventHandler handler)
		{
			lock (handlers)
			{
				handlers.Add(handler);
			}
		}

		private void Uninitialize(object source, EventArgs arguments)
		{
			EventHandler[] kept;
			lock (handlers)
			{
				kept = handlers.ToArray();
			}
			for (int i = kept.Length - 1; i >= 0; i--)
			{
				kept[i](source, arguments);
			}
		}
	}

	/// <summary>
	/// Names this module for ThisModuleHandle.
	/// </summary>
	internal class ThisModule { }
}
