// Stand-in for the product's jnbpcommon: what the Java side's reflection says of a Java class.
// Type names keep the form of Java's Class.getName(): int, java.lang.String, [I, [Ljava.lang.String;
using System;
using System.Collections;
using System.Globalization;

namespace com.renrador.jnbproxy
{
	public class ClassInfo
	{
		// The Java collections that the product maps by value to .NET collections.
		private static readonly ArrayList mappable = new ArrayList(new string[] {
			"java.util.Collection", "java.util.List", "java.util.Set", "java.util.SortedSet", "java.util.Map", "java.util.SortedMap",
			"java.util.ArrayList", "java.util.LinkedList", "java.util.Vector", "java.util.Stack", "java.util.HashSet", "java.util.LinkedHashSet",
			"java.util.TreeSet", "java.util.HashMap", "java.util.LinkedHashMap", "java.util.TreeMap", "java.util.Hashtable" });

		public static bool isMappable(string className)
		{
			return mappable.Contains(className);
		}

		public static bool areAllMappable(ArrayList classNames)
		{
			return classNames.Count > 0 && count(classNames) == classNames.Count;
		}

		public static bool areAllUnmappable(ArrayList classNames)
		{
			return classNames.Count > 0 && count(classNames) == 0;
		}

		private static int count(ArrayList classNames)
		{
			int n = 0;
			foreach (string name in classNames)
			{
				n += isMappable(name) ? 1 : 0;
			}
			return n;
		}
	}

	internal class JavaClassInfo : IClassInfo
	{
		private string name;
		private string[] classModifiers = new string[0];
		private string flags = "";
		private ArrayList chain = new ArrayList(), interfaceList = new ArrayList(), enumList = new ArrayList();
		private ArrayList fieldList = new ArrayList(), constructorList = new ArrayList(), methodList = new ArrayList();

		// Asks the Java side at once, so that a class that cannot be loaded fails here.
		internal JavaClassInfo(string className)
		{
			name = className;
			foreach (string[] r in JavaSideConnection.request(JavaSideConnection.line("class", className)))
			{
				switch (r[0])
				{
					case "C": classModifiers = words(r[1]); flags = r[2]; break;
					case "S": chain.Add(r[1]); break;
					case "I": interfaceList.Add(r[1]); break;
					case "E": enumList.Add(r[1]); break;
					case "F": fieldList.Add(field(r)); break;
					case "M": addMember(r); break;
				}
			}
		}

		public bool isInterface { get { return flags.Contains("i"); } }
		public string className { get { return name; } }
		public string superclassName { get { return chain.Count > 0 ? (string)chain[0] : null; } }
		public string[] interfaces { get { return (string[])interfaceList.ToArray(typeof(string)); } }
		public string[] nestedClasses { get { return new string[0]; } }
		public string[] superclassChain { get { return (string[])chain.ToArray(typeof(string)); } }
		public bool[] interfaceFlags { get { return new bool[interfaceList.Count]; } }
		public bool isAbstract { get { return Array.IndexOf(classModifiers, "abstract") >= 0; } }
		public bool isDelegate { get { return false; } }
		public bool isFinal { get { return Array.IndexOf(classModifiers, "final") >= 0; } }
		public bool isEnum { get { return flags.Contains("e"); } }
		public string[] enumNames { get { return (string[])enumList.ToArray(typeof(string)); } }
		public BELTATRAMethodInfo[] methods { get { return (BELTATRAMethodInfo[])methodList.ToArray(typeof(BELTATRAMethodInfo)); } }
		public BELTATRAConstructorInfo[] constructors { get { return (BELTATRAConstructorInfo[])constructorList.ToArray(typeof(BELTATRAConstructorInfo)); } }
		public BELTATRAFieldInfo[] fields { get { return (BELTATRAFieldInfo[])fieldList.ToArray(typeof(BELTATRAFieldInfo)); } }
		public BELTATRAPropertyInfo[] properties { get { return new BELTATRAPropertyInfo[0]; } }
		public BELTATRAEventInfo[] events { get { return new BELTATRAEventInfo[0]; } }

		public InternedClassInfo intern()
		{
			InternedClassInfo ici = new InternedClassInfo();
			ici.referenceOrValue = ReferenceValueOptions.Reference;
			ici.className = name;
			ici.isEnum = isEnum;
			ici.isInterface = isInterface;
			ici.isThrowable = flags.Contains("t");
			ici.superclassName = superclassName;
			ici.interfaces = interfaces;
			ici.modifiers = classModifiers;
			ici.fields = fields;
			ici.constructors = constructors;
			ici.methods = methods;
			ici.properties = properties;
			ici.events = events;
			return ici;
		}

		// F modifiers name type [constant]
		private static BELTATRAFieldInfo field(string[] r)
		{
			BELTATRAFieldInfo f = new BELTATRAFieldInfo();
			f.isPublic = f.isGeneratable = true;
			f.modifiers = words(r[1]);
			f.fieldName = r[2];
			f.className = r[3];
			f.val = r.Length > 4 ? constant(r[3], r[4]) : null;
			return f;
		}

		// M name modifiers returnType varargs params; a constructor is named <init>
		private void addMember(string[] r)
		{
			string[] paramClasses = r[5].Length == 0 ? new string[0] : r[5].Split(',');
			if (r[1] == "<init>")
			{
				BELTATRAConstructorInfo c = new BELTATRAConstructorInfo();
				c.isPublic = c.isGeneratable = true;
				c.isVarArgs = r[4] == "1";
				c.modifiers = words(r[2]);
				c.paramClasses = paramClasses;
				constructorList.Add(c);
				return;
			}
			BELTATRAMethodInfo m = new BELTATRAMethodInfo();
			m.isPublic = m.isGeneratable = true;
			m.methodName = r[1];
			m.modifiers = words(r[2]);
			m.isStatic = Array.IndexOf(m.modifiers, "static") >= 0;
			m.returnClass = r[3];
			m.isVarArgs = r[4] == "1";
			m.paramClasses = paramClasses;
			methodList.Add(m);
		}

		private static string[] words(string s)
		{
			return s.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
		}

		// A static final constant of a primitive type or String, as the matching .NET value.
		private static object constant(string type, string v)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			switch (type)
			{
				case "boolean": return bool.Parse(v);
				case "char": return (char)int.Parse(v, inv);
				case "byte": return sbyte.Parse(v, inv);
				case "short": return short.Parse(v, inv);
				case "int": return int.Parse(v, inv);
				case "long": return long.Parse(v, inv);
				case "float": return (float)double.Parse(v, inv);
				case "double": return double.Parse(v, inv);
				default: return v;
			}
		}
	}
}
