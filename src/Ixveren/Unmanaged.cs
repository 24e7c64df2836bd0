using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Ixveren
{
	// The bridge to native code: the native runtime beside the exe and the C++ modules under Cpp\modules,
	// loaded through the platform's loader (libdl), their exports found by name.
	sealed class Unmanaged
	{
		public delegate void v();
		public unsafe delegate void vp(void* a);
		public unsafe delegate void vpp(void* a, void* b);
		public unsafe delegate void vppp(void* a, void* b, void* c);
		public unsafe delegate void* p();
		public unsafe delegate void* pp(void* a);
		public unsafe delegate void* ppp(void* a, void* b);
		public unsafe delegate int ip(void* a);
		public unsafe delegate int ipp(void* a, void* b);
		public delegate int i();
		public delegate void vdbiii(double[] a, byte[] b, int c, int d, int e);

		static Unmanaged instance = new Unmanaged();
		public static Unmanaged I { get { return instance; } }

		// "add__int__double__double" -> its address; entryTypes: "add__int__double__" -> "double"
		public Dictionary<string, IntPtr> entries = new Dictionary<string, IntPtr>();
		public Dictionary<string, string> entryTypes = new Dictionary<string, string>();
		Dictionary<string, Delegate> delegates = new Dictionary<string, Delegate>();
		Dictionary<string, DateTime> loadedVersions = new Dictionary<string, DateTime>();

		[DllImport("libdl.so.2")] static extern IntPtr dlopen(string file, int mode);
		[DllImport("libdl.so.2")] static extern IntPtr dlsym(IntPtr handle, string name);
		[DllImport("libdl.so.2")] static extern int dlclose(IntPtr handle);
		[DllImport("libdl.so.2")] static extern IntPtr dlerror();
		[DllImport("libdl.so.2")] static extern int dladdr(IntPtr address, out DlInfo info);
		[DllImport("libdl.so.2")] static extern int dlinfo(IntPtr handle, int request, out IntPtr linkMap);
		struct DlInfo { public IntPtr fileName, fileBase, symbolName, symbolAddress; }

		Unmanaged()
		{
			load();
		}

		// Loads the native runtime and the module libraries again, so that rebuilt modules are found.
		public void load()
		{
			var libraries = new List<string> { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libUnmanaged.so") };
			libraries.AddRange(Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "modules.*.dll"));
			// Relative to the current directory, five folders up.
			if (Directory.Exists(@"..\..\..\..\..\Cpp\modules"))
				libraries.AddRange(Directory.GetFiles(@"..\..\..\..\..\Cpp\modules", "*.dll", SearchOption.AllDirectories).Select(Path.GetFullPath));
			// nm runs outside the lock: Mono notes a program's exit on the finalizer thread, whose finalizers (InputDevice's) call entry().
			var exports = libraries.ToDictionary(library => library, library => RunExternalProgram.run("nm", "-D --defined-only \"" + library + "\""));
			lock (delegates)
			{
				entries.Clear();
				entryTypes.Clear();
				// Delegates point into libraries that may be reloaded, so they are built again
				// from the new addresses.
				delegates.Clear();
				foreach (var library in libraries)
				{
					// A library rebuilt since it was loaded is unloaded first, so that the rebuilt one is loaded.
					IntPtr old, linkMap;
					var version = File.GetLastWriteTime(library);
					// This applies only to a library loaded before and rebuilt since. RTLD_NOLOAD
					// | RTLD_LAZY returns a handle only if the library is still loaded, without
					// loading it. The link map from RTLD_DI_LINKMAP begins with the library's base
					// address.
					if (loadedVersions.ContainsKey(library) && loadedVersions[library] != version && (old = dlopen(library, 4 | 1)) != IntPtr.Zero && dlinfo(old, 2, out linkMap) == 0)
						while (FreeLibrary(Marshal.ReadIntPtr(linkMap))) ;
					loadedVersions[library] = version;
					// RTLD_NOW resolves every symbol at load, so a missing one fails here rather
					// than at a later call.
					var handle = dlopen(library, 2);
					if (handle == IntPtr.Zero)
					{
						// A library that fails to load is reported and skipped, and its exports
						// stay unknown.
						print(Marshal.PtrToStringAnsi(dlerror()) + "\n");
						continue;
					}
					foreach (Match match in Regex.Matches(exports[library], @"^\w+ T (\S+)$", RegexOptions.Multiline))
					{
						var name = match.Groups[1].Value;
						var last = name.LastIndexOf("__");
						entries[name] = dlsym(handle, name);
						// A name with no "__" after its first character gets no type entry.
						if (0 < last) entryTypes[name.Substring(0, last + 2)] = name.Substring(last + 2);
					}
				}
			}
		}

		public T entry<T>(string name) where T : Delegate
		{
			lock (delegates)
			{
				Delegate function;
				if (!delegates.TryGetValue(name + ":" + typeof(T).Name, out function))
				{
					IntPtr pointer;
					if (!entries.TryGetValue(name, out pointer)) throw new Exception("\"" + name + "()\" is not implemented");
					// Cached per name and delegate type, since one export may be called through
					// different signatures.
					delegates[name + ":" + typeof(T).Name] = function = Marshal.GetDelegateForFunctionPointer(pointer, typeof(T));
				}
				return (T)function;
			}
		}

		// The console: the program's standard output, where C++ modules print too.
		public void print(string text)
		{
			Console.Write(text);
		}

		// A native std::string as a C# string.
		public unsafe string getString(void* pointer)
		{
			var bytes = new byte[entry<ip>("dataSize__string")(pointer)];
			fixed (void* p = bytes) entry<vpp>("get__string")(pointer, p);
			// The last byte, the terminator, is left out, so the size must be at least 1.
			return Encoding.GetEncoding("shift_jis").GetString(bytes, 0, bytes.Length - 1);
		}

		// Unloads the library loaded at that base address, one reference a call; false when it is no longer loaded.
		public static bool FreeLibrary(IntPtr module)
		{
			DlInfo info;
			if (dladdr(module, out info) == 0) return false;
			var handle = dlopen(Marshal.PtrToStringAnsi(info.fileName), 4 | 1);
			if (handle == IntPtr.Zero) return false;
			dlclose(handle);
			// dlopen has just added a reference. The first dlclose drops it, and the second drops
			// one held elsewhere.
			return dlclose(handle) == 0;
		}
	}
}
