// Stand-in for the product's jnbpcommon: DotNetAssemblies, which loads the files of a Java->.NET
// project's assembly list into the second AppDomain (EditorPanel creates it there) and finds their types by name.
using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace com.renrador.jnbproxy
{
	public class DotNetAssemblies : MarshalByRefObject
	{
		// the assemblies loaded in this AppDomain, by full path
		private static Hashtable loaded = new Hashtable();

		static DotNetAssemblies()
		{
			AppDomain.CurrentDomain.AssemblyResolve += resolve;
		}

		// Loads the files; returns those that cannot be loaded as .NET assemblies.
		public string[] loadAssemblies(string[] files)
		{
			ArrayList offenders = new ArrayList();
			foreach (string file in files)
			{
				try
				{
					string path = Path.GetFullPath(file);
					loaded[path] = Assembly.LoadFile(path);
				}
				catch (Exception)
				{
					offenders.Add(file);
				}
			}
			return (string[])offenders.ToArray(typeof(string));
		}

		// EditorPanel keeps this object as long as the AppDomain
		public override object InitializeLifetimeService()
		{
			return null;
		}

		// The loaded assembly of a file, null when the file is not in the assembly list.
		internal static Assembly loadedAssembly(string file)
		{
			return (Assembly)loaded[Path.GetFullPath(file)];
		}

		// A type of the assembly list or of the framework assemblies in this AppDomain.
		internal static Type findType(string className)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = null;
				try
				{
					t = a == typeof(DotNetAssemblies).Assembly ? null : a.GetType(className);
				}
				catch (TypeLoadException e)
				{
					throw missingReference(a, e);
				}
				if (t != null)
				{
					return t;
				}
			}
			throw new MissingTypeException(className);
		}

		// A type that could not be loaded: the FileNotFoundException of the referenced assembly
		// that is missing (Mono says TypeLoadException once it has failed to load a type), else e.
		internal static Exception missingReference(Assembly a, TypeLoadException e)
		{
			foreach (AssemblyName reference in a.GetReferencedAssemblies())
			{
				try
				{
					Assembly.Load(reference);
				}
				catch (FileNotFoundException fnfe)
				{
					return fnfe;
				}
			}
			return e;
		}

		// References between the assemblies of the list are resolved within the list only.
		private static Assembly resolve(object sender, ResolveEventArgs args)
		{
			string simpleName = new AssemblyName(args.Name).Name;
			foreach (Assembly a in loaded.Values)
			{
				if (a.FullName == args.Name || a.GetName().Name == simpleName)
				{
					return a;
				}
			}
			return null;
		}
	}
}
