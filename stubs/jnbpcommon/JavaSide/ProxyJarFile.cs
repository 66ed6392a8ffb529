// Stand-in for the product's jnbpcommon: Java proxies of .NET types, written as class files by the Java side with BCEL.
// .NET names map to the Java names of their proxies: primitives and System.String/System.Object to Java's, X[] and X[,] to
// arrays, by-ref X& to a one-element array X[], Name`2 to Name__2, Outer+Inner to Outer$Inner; other classes keep their name.
// Pointers and names that are no Java class name cannot be written. nestedClasses, superclassChain, interfaceFlags and
// refOrValue do not change the class files; member bodies throw, the product's runtime supplies the real ones.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;

namespace com.renrador.jnbproxy
{
	public class ProxyJarFile
	{
		private string path;
		private bool is50;
		private ArrayList classes = new ArrayList();

		public ProxyJarFile(string path, bool is50Targeted)
		{
			// EditorPanel joins the directory and the jar name with '\\'.
			this.path = Path.GetFullPath(path.Replace('\\', Path.DirectorySeparatorChar));
			is50 = is50Targeted;
		}

		public JavaProxyClass addInterface(string className, string[] interfaces, string[] nestedClasses, bool[] interfaceFlags, int refOrValue, bool is50Targeted, bool isFinal)
		{
			return add("interface", className, "java.lang.Object", interfaces);
		}

		public JavaProxyClass addClass(string className, string superclassName, string[] interfaces, string[] nestedClasses, string[] superclassChain, bool[] interfaceFlags, bool isAbstract, bool isDelegate, int refOrValue, bool is50Targeted, bool isFinal, bool isEnum, string[] enumNames)
		{
			if (isEnum && is50Targeted)
			{
				JavaProxyClass e = add("final enum", className, "java.lang.Enum", new string[0]);
				foreach (string name in enumNames)
				{
					e.addField(name, className, new string[] {"static", "final", "enum"}, null, 0);
				}
				return e;
			}
			// A Java class is not both abstract and final: a delegate (sealed, with an abstract Invoke) is abstract, a static class final.
			string modifiers = isDelegate || isAbstract && !isFinal ? "abstract" : isFinal ? "final" : "";
			return add(modifiers, className, JavaProxyClass.javaName(superclassName) ?? "java.lang.Object", interfaces);
		}

		public void close()
		{
			ArrayList lines = new ArrayList();
			lines.Add(JavaSideConnection.line("proxyjar", path, is50 ? "1" : "0"));
			foreach (JavaProxyClass c in classes)
			{
				lines.AddRange(c.lines);
			}
			JavaSideConnection.request((string[])lines.ToArray(typeof(string)));
		}

		private JavaProxyClass add(string modifiers, string className, string superclass, string[] interfaces)
		{
			JavaProxyClass c = new JavaProxyClass();
			string name = JavaProxyClass.javaName(className);
			if (name == null)
			{
				return c;
			}
			ArrayList javaInterfaces = new ArrayList();
			foreach (string i in interfaces)
			{
				if (JavaProxyClass.javaName(i) != null)
				{
					javaInterfaces.Add(JavaProxyClass.javaName(i));
				}
			}
			c.lines.Add(JavaSideConnection.line("class", modifiers, name, superclass, string.Join(",", (string[])javaInterfaces.ToArray(typeof(string)))));
			classes.Add(c);
			return c;
		}
	}

	public class JavaProxyClass
	{
		private static readonly char[] notInNames = {'.', ';', '[', '/', '<', '>'};
		private static readonly Hashtable builtIn = new Hashtable();
		internal ArrayList lines = new ArrayList();
		private Hashtable members = new Hashtable();

		static JavaProxyClass()
		{
			string[] pairs = {"Void", "void", "Boolean", "boolean", "Char", "char", "SByte", "byte", "Byte", "byte", "Int16", "short", "UInt16", "short",
				"Int32", "int", "UInt32", "int", "Int64", "long", "UInt64", "long", "Single", "float", "Double", "double",
				"String", "java.lang.String", "Object", "java.lang.Object"};
			for (int i = 0; i < pairs.Length; i += 2)
			{
				builtIn["System." + pairs[i]] = pairs[i + 1];
			}
		}

		public bool addMethod(string[] modifiers, string name, string[] paramClasses, string returnClass, bool isVarArgs)
		{
			return member(string.Join(" ", modifiers) + (isVarArgs ? " varargs" : ""), name, returnClass, paramClasses);
		}

		public bool addConstructor(string[] paramClasses)
		{
			return addConstructor(paramClasses, false);
		}

		public bool addConstructor(string[] paramClasses, bool isVarArgs)
		{
			return member(isVarArgs ? "varargs" : "", "<init>", "System.Void", paramClasses);
		}

		// A value makes the field a constant when its type is primitive or String.
		public bool addField(string name, string className, string[] modifiers, object val, int numClassGenericParams)
		{
			string type = javaName(className);
			if (type == null || type == "void" || name.IndexOfAny(notInNames) >= 0 || members.ContainsKey(name))
			{
				return false;
			}
			members[name] = name;
			string mods = string.Join(" ", modifiers);
			if (val != null && builtIn.ContainsValue(type) && type != "java.lang.Object")
			{
				lines.Add(JavaSideConnection.line("field", mods + " static final", name, type, constant(val)));
			}
			else
			{
				lines.Add(JavaSideConnection.line("field", mods, name, type));
			}
			return true;
		}

		// As its accessors get_Name(indexers) and set_Name(indexers, value).
		public bool addProperty(string[] modifiers, string name, string type, bool hasGet, bool hasSet, string[] indexerClasses, int numClassGenericParams, bool isVarArgs)
		{
			string mods = string.Join(" ", modifiers);
			string[] setParams = new string[indexerClasses.Length + 1];
			indexerClasses.CopyTo(setParams, 0);
			setParams[indexerClasses.Length] = type;
			bool ok = !hasGet || member(mods + (isVarArgs ? " varargs" : ""), "get_" + name, type, indexerClasses);
			return (!hasSet || member(mods, "set_" + name, "System.Void", setParams)) && ok;
		}

		// As its accessors add_Name(handler) and remove_Name(handler).
		public bool addEvent(string[] modifiers, string name, string type, bool hasAdd, bool hasRemove, int numClassGenericParams)
		{
			string mods = string.Join(" ", modifiers);
			bool ok = !hasAdd || member(mods, "add_" + name, "System.Void", new string[] {type});
			return (!hasRemove || member(mods, "remove_" + name, "System.Void", new string[] {type})) && ok;
		}

		// The Java name of a .NET type's proxy, or null when it has none.
		internal static string javaName(string dotNetName)
		{
			if (dotNetName == null || dotNetName.Length == 0 || dotNetName.EndsWith("*"))
			{
				return null;
			}
			if (dotNetName.EndsWith("&"))
			{
				string element = javaName(dotNetName.Substring(0, dotNetName.Length - 1));
				return element == null ? null : element + "[]";
			}
			if (dotNetName.EndsWith("]"))
			{
				int pos = dotNetName.LastIndexOf('[');
				string dims = dotNetName.Substring(pos + 1, dotNetName.Length - pos - 2);
				string element = pos > 0 && dims.Trim(',').Length == 0 ? javaName(dotNetName.Substring(0, pos)) : null;
				return element == null ? null : element + new StringBuilder().Insert(0, "[]", dims.Length + 1);
			}
			if (builtIn.ContainsKey(dotNetName))
			{
				return (string)builtIn[dotNetName];
			}
			string name = dotNetName.Replace("`", "__").Replace('+', '$');
			foreach (char ch in name)
			{
				if (!char.IsLetterOrDigit(ch) && ch != '_' && ch != '$' && ch != '.')
				{
					return null;
				}
			}
			return name;
		}

		private bool member(string modifiers, string name, string returnClass, string[] paramClasses)
		{
			string returnType = javaName(returnClass);
			string[] types = new string[paramClasses.Length];
			for (int i = 0; i < types.Length; i++)
			{
				types[i] = javaName(paramClasses[i]);
				if (types[i] == null || types[i] == "void")
				{
					return false;
				}
			}
			string key = name + "(" + string.Join(",", types) + ")" + returnType;
			if (returnType == null || members.ContainsKey(key) || name != "<init>" && name.IndexOfAny(notInNames) >= 0)
			{
				return false;
			}
			members[key] = key;
			lines.Add(JavaSideConnection.line("method", modifiers, name, returnType, string.Join(",", types)));
			return true;
		}

		private static string constant(object val)
		{
			if (val is char)
			{
				return ((int)(char)val).ToString(CultureInfo.InvariantCulture);
			}
			if (val is float || val is double)
			{
				return ((IFormattable)val).ToString("R", CultureInfo.InvariantCulture);
			}
			return Convert.ToString(val, CultureInfo.InvariantCulture);
		}
	}
}
