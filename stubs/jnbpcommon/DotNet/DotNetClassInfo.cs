// Stand-in for the product's jnbpcommon: DotNetClassInfo, what BELTATRAProxy knows of a .NET type.
// DotNetReflector fills it in the AppDomain of the project's assemblies; it crosses to the GUI serialized.
using System;
using System.Collections;

namespace com.renrador.jnbproxy
{
	[Serializable]
	public class DotNetClassInfo : IClassInfo
	{
		public string className { get; internal set; }
		public bool isInterface { get; internal set; }
		public bool isAbstract { get; internal set; }
		public bool isDelegate { get; internal set; }
		public bool isFinal { get; internal set; }
		public bool isEnum { get; internal set; }
		public string[] enumNames { get; internal set; }
		public string superclassName { get; internal set; }
		// the base types, nearest first
		public string[] superclassChain { get; internal set; }
		public string[] interfaces { get; internal set; }
		// for each interface: is it among the classes being generated (all true when not generating)
		public bool[] interfaceFlags { get; internal set; }
		public string[] nestedClasses { get; internal set; }
		public BELTATRAFieldInfo[] fields { get; internal set; }
		public BELTATRAConstructorInfo[] constructors { get; internal set; }
		public BELTATRAMethodInfo[] methods { get; internal set; }
		public BELTATRAPropertyInfo[] properties { get; internal set; }
		public BELTATRAEventInfo[] events { get; internal set; }
		internal bool isStruct, isThrowable, isGeneric;
		internal string[] modifiers;

		internal static IClassInfo create(string className, string[] allClasses, AppDomain appDomain)
		{
			return DotNetReflector.inDomain(appDomain).classInfo(className, allClasses);
		}

		public InternedClassInfo intern()
		{
			InternedClassInfo ici = new InternedClassInfo();
			ici.referenceOrValue = ReferenceValueOptions.Reference;
			ici.className = className;
			ici.isEnum = isEnum;
			ici.isInterface = isInterface;
			ici.isThrowable = isThrowable;
			ici.isStruct = isStruct;
			ici.isGeneric = isGeneric;
			ici.superclassName = superclassName;
			ici.interfaces = interfaces;
			ici.modifiers = modifiers;
			ici.fields = fields;
			ici.constructors = constructors;
			ici.methods = methods;
			ici.properties = properties;
			ici.events = events;
			return ici;
		}

		// The .NET collections that can be passed by value, mapped to Java collections.
		private static readonly string[] mappable = {
			"System.Collections.ArrayList", "System.Collections.Hashtable", "System.Collections.SortedList",
			"System.Collections.Queue", "System.Collections.Stack",
			"System.Collections.ICollection", "System.Collections.IList", "System.Collections.IDictionary",
			"System.Collections.Generic.List`1", "System.Collections.Generic.Dictionary`2",
			"System.Collections.Generic.SortedList`2", "System.Collections.Generic.SortedDictionary`2",
			"System.Collections.Generic.Queue`1", "System.Collections.Generic.Stack`1",
			"System.Collections.Generic.LinkedList`1", "System.Collections.Generic.HashSet`1",
			"System.Collections.Generic.ICollection`1", "System.Collections.Generic.IList`1",
			"System.Collections.Generic.IDictionary`2" };

		// The types that map to Java built-in types, so that no proxy is needed for them.
		private static readonly string[] builtIn = {
			"System.Void", "System.Boolean", "System.Char", "System.SByte", "System.Byte",
			"System.Int16", "System.UInt16", "System.Int32", "System.UInt32", "System.Int64", "System.UInt64",
			"System.Single", "System.Double", "System.String", "System.Object" };

		public static bool isMappable(string className)
		{
			return Array.IndexOf(mappable, className) >= 0;
		}

		public static bool areAllMappable(ArrayList classNames)
		{
			foreach (string className in classNames)
			{
				if (!isMappable(className))
				{
					return false;
				}
			}
			return classNames.Count > 0;
		}

		public static bool areAllUnmappable(ArrayList classNames)
		{
			foreach (string className in classNames)
			{
				if (isMappable(className))
				{
					return false;
				}
			}
			return classNames.Count > 0;
		}

		internal static bool isBuiltIn(string className)
		{
			return Array.IndexOf(builtIn, className) >= 0;
		}
	}
}
