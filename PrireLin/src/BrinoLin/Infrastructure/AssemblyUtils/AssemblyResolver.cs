using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Infrastructure.AssemblyUtils
{
	/// <summary>
	/// Finds assemblies in a list of folders (framework, device application, plug-ins): it loads
	/// them on request and answers the AppDomain's AssemblyResolve event for them while it lives.
	/// </summary>
	public sealed class AssemblyResolver : IDisposable
	{
		private readonly List<string> _searchPaths = new List<string>();
		private readonly object _syncRoot = new object();
		private bool _disposed;

		public AssemblyResolver(string[] searchPaths)
		{
			AppendSearchPath(searchPaths);
			AppDomain.CurrentDomain.AssemblyResolve += onAssemblyResolve;
		}

		/// <summary>
		/// The folders searched, in search order.
		/// </summary>
		public string[] SearchPaths
		{
			get
			{
				lock (_syncRoot)
					return _searchPaths.ToArray();
			}
		}

		/// <summary>
		/// Adds folders to the end of the search list; folders already in it are skipped.
		/// </summary>
		public void AppendSearchPath(params string[] paths)
		{
			if (paths == null)
				return;
			lock (_syncRoot)
				foreach (string path in paths)
					if (!string.IsNullOrEmpty(path) && !_searchPaths.Exists(p => string.Equals(p, path, StringComparison.OrdinalIgnoreCase)))
						_searchPaths.Add(path);
		}

		/// <summary>
		/// Loads an assembly by (simple or full) name: an assembly already loaded in the domain,
		/// else the first "name.dll"/"name.exe" in the search folders, else the default load
		/// context. Returns null when it cannot be loaded, or throws if throwOnError.
		/// </summary>
		public Assembly TryLoadAssembly(string assemblyName, bool throwOnError)
		{
			string simpleName = new AssemblyName(assemblyName).Name;
			foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
				if (string.Equals(loaded.GetName().Name, simpleName, StringComparison.OrdinalIgnoreCase))
					return loaded;

			string file = findFile(simpleName);
			try
			{
				return file != null ? Assembly.LoadFrom(file) : Assembly.Load(assemblyName);
			}
			catch (Exception e)
			{
				if (throwOnError)
					throw;
				Log.Warn(this, "Unable to load assembly '" + assemblyName + "'", e);
				return null;
			}
		}

		public void Dispose()
		{
			if (_disposed)
				return;
			_disposed = true;
			AppDomain.CurrentDomain.AssemblyResolve -= onAssemblyResolve;
		}

		private string findFile(string simpleName)
		{
			foreach (string path in SearchPaths)
				foreach (string extension in new[] { ".dll", ".exe" })
				{
					string file = Path.Combine(path, simpleName + extension);
					if (File.Exists(file))
						return file;
				}
			return null;
		}

		private Assembly onAssemblyResolve(object sender, ResolveEventArgs args)
		{
			string file = findFile(new AssemblyName(args.Name).Name);
			return file != null ? Assembly.LoadFrom(file) : null;
		}
	}
}
