// Stand-in for the product's jnbpcommon: the .NET class tree, the set of types that EditorPanel is
// to show or to proxy, each once, with their superclasses or all their supporting types when asked.
// It lives in the AppDomain of the project's assemblies; the GUI holds a proxy to it.
using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace com.renrador.jnbproxy
{
	internal class DotNetClassTree : MarshalByRefObject, IClassTree
	{
		private const BindingFlags declared = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
		private ArrayList classNames = new ArrayList();
		private Hashtable added = new Hashtable();
		private Hashtable walkedUp = new Hashtable();
		private Hashtable walkedFully = new Hashtable();
		private Assembly assembly;

		// The tree of an assembly file of the assembly list holds its public types.
		internal static IClassTree create(string assemblyFile, AppDomain appDomain)
		{
			if (assemblyFile == null)
			{
				return (IClassTree)DotNetReflector.create(appDomain, typeof(DotNetClassTree), null);
			}
			DotNetClassTree tree = (DotNetClassTree)DotNetReflector.create(appDomain, typeof(DotNetClassTree), new object[] { assemblyFile });
			tree.addAssemblyTypes();
			return tree;
		}

		public DotNetClassTree()
		{
		}

		public DotNetClassTree(string assemblyFile)
		{
			assembly = DotNetAssemblies.loadedAssembly(assemblyFile);
			if (assembly == null)
			{
				throw new NullReferenceException(assemblyFile + " is not in the assembly list");
			}
			try
			{
				assembly.GetExportedTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				Exception first = Array.Find(e.LoaderExceptions, x => x != null);
				throw new DotNetClassTreeTypeLoadException(first == null ? e.Message : first.Message);
			}
			catch (Exception e)
			{
				if (e is IOException || e is TypeLoadException)
				{
					throw new DotNetClassTreeTypeLoadException(e.Message);
				}
				throw;
			}
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		public void addAssemblyTypes()
		{
			Type[] types;
			try
			{
				types = assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				// its types cannot leave this AppDomain
				throw new ReflectionTypeLoadException(new Type[0], e.LoaderExceptions);
			}
			foreach (Type t in types)
			{
				if (t.IsVisible)
				{
					add(t);
				}
			}
		}

		public void addClass(string className, bool getSupporting)
		{
			addClass(className, getSupporting, true);
		}

		public void addClass(string className, bool getSupporting, bool getSuperclasses)
		{
			Type t = DotNetAssemblies.findType(className);
			if (!t.IsVisible)
			{
				throw new MissingTypeException(className);
			}
			add(t);
			if (getSupporting || getSuperclasses)
			{
				walk(t, getSupporting);
			}
		}

		public string[] printSupportingClasses()
		{
			return (string[])classNames.ToArray(typeof(string));
		}

		// Adds what the type uses, and what that uses in turn.
		private void walk(Type start, bool signatures)
		{
			Hashtable walked = signatures ? walkedFully : walkedUp;
			Queue todo = new Queue();
			todo.Enqueue(start);
			while (todo.Count > 0)
			{
				Type t = (Type)todo.Dequeue();
				if (walked.ContainsKey(t))
				{
					continue;
				}
				walked[t] = true;
				ArrayList used = new ArrayList();
				try
				{
					use(used, t.BaseType);
					foreach (Type i in t.GetInterfaces())
					{
						use(used, i);
					}
					if (signatures)
					{
						useSignatures(used, t);
					}
				}
				catch (TypeLoadException e)
				{
					throw DotNetAssemblies.missingReference(t.Assembly, e);
				}
				foreach (Type u in used)
				{
					add(u);
					todo.Enqueue(u);
				}
			}
		}

		private static void useSignatures(ArrayList used, Type t)
		{
			if (t.IsGenericTypeDefinition)
			{
				use(used, typeof(Type));
			}
			foreach (FieldInfo f in t.GetFields(declared))
			{
				use(used, f.FieldType);
			}
			foreach (ConstructorInfo c in t.GetConstructors())
			{
				useParameters(used, c.GetParameters());
			}
			foreach (MethodInfo m in t.GetMethods(declared))
			{
				use(used, m.ReturnType);
				useParameters(used, m.GetParameters());
				if (m.IsGenericMethodDefinition)
				{
					use(used, typeof(Type));
				}
			}
			foreach (PropertyInfo p in t.GetProperties(declared))
			{
				use(used, p.PropertyType);
				useParameters(used, p.GetIndexParameters());
			}
			foreach (EventInfo e in t.GetEvents(declared))
			{
				use(used, e.EventHandlerType);
			}
		}

		private static void useParameters(ArrayList used, ParameterInfo[] parameters)
		{
			foreach (ParameterInfo p in parameters)
			{
				use(used, p.ParameterType);
			}
		}

		// The classes a type name stands for: element types, generic types and their arguments.
		private static void use(ArrayList used, Type t)
		{
			if (t == null || t.IsGenericParameter)
			{
				return;
			}
			if (t.HasElementType)
			{
				use(used, t.GetElementType());
			}
			else if (t.IsGenericType && !t.IsGenericTypeDefinition)
			{
				use(used, t.GetGenericTypeDefinition());
				foreach (Type a in t.GetGenericArguments())
				{
					use(used, a);
				}
			}
			else if (t.IsVisible && !DotNetClassInfo.isBuiltIn(t.FullName) && !used.Contains(t))
			{
				used.Add(t);
			}
		}

		private void add(Type t)
		{
			string className = DotNetReflector.name(t);
			if (!added.ContainsKey(className))
			{
				added[className] = true;
				classNames.Add(className);
			}
		}
	}
}
