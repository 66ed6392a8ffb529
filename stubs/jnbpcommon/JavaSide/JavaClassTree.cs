// Stand-in for the product's jnbpcommon: a set of Java classes gathered through the Java side, each once.
using System;
using System.Collections;

namespace com.renrador.jnbproxy
{
	internal class JavaClassTree : IClassTree
	{
		private ArrayList classes = new ArrayList();
		private Hashtable known = new Hashtable();

		internal JavaClassTree()
		{
		}

		// The jar's classes and, with getSupporting, theirs. A class of the jar that the classpath cannot load means
		// that the jar is not in the classpath, which EditorPanel reports for a NoClassDefFoundError.
		internal JavaClassTree(string jarFile, bool getSupporting)
		{
			ArrayList names = new ArrayList();
			foreach (string[] r in JavaSideConnection.request(JavaSideConnection.line("jar", jarFile)))
			{
				names.Add(r[0]);
			}
			try
			{
				addClasses((string[])names.ToArray(typeof(string)), getSupporting, getSupporting);
			}
			catch (com.renrador.jnbcore.ClassNotFoundException e)
			{
				throw new com.renrador.jnbcore.NoClassDefFoundError(e.Message);
			}
		}

		// Without getSuperclasses (the build) only the class itself; otherwise also its superclasses and interfaces.
		public void addClass(string className, bool getSupporting)
		{
			addClass(className, getSupporting, true);
		}

		// With getSupporting also every class that its public signature uses, transitively (no primitives, array element classes).
		public void addClass(string className, bool getSupporting, bool getSuperclasses)
		{
			addClasses(new string[] {className}, getSupporting, getSuperclasses);
		}

		public string[] printSupportingClasses()
		{
			return (string[])classes.ToArray(typeof(string));
		}

		private void addClasses(string[] names, bool getSupporting, bool getSuperclasses)
		{
			if (!getSupporting && !getSuperclasses)
			{
				Array.ForEach(names, add);
				return;
			}
			string[] request = new string[names.Length + 3];
			request[0] = "tree";
			request[1] = getSupporting ? "1" : "0";
			request[2] = getSuperclasses ? "1" : "0";
			names.CopyTo(request, 3);
			foreach (string[] r in JavaSideConnection.request(JavaSideConnection.line(request)))
			{
				add(r[0]);
			}
		}

		private void add(string name)
		{
			if (!known.ContainsKey(name))
			{
				known[name] = name;
				classes.Add(name);
			}
		}
	}
}
