// Stand-in for the class-information part of the product's runtime library jnbpcommon:
// what BELTATRAProxy knows of a Java class (from the Java side) or of a .NET type (by reflection).
using System;
using System.Collections;

namespace com.renrador.jnbproxy
{
	public enum CIOrigination { Java, DotNet }

	public interface IClassInfo
	{
		bool isInterface { get; }
		string className { get; }
		string superclassName { get; }
		string[] interfaces { get; }
		string[] nestedClasses { get; }
		string[] superclassChain { get; }
		bool[] interfaceFlags { get; }
		bool isAbstract { get; }
		bool isDelegate { get; }
		bool isFinal { get; }
		bool isEnum { get; }
		string[] enumNames { get; }
		BELTATRAMethodInfo[] methods { get; }
		BELTATRAConstructorInfo[] constructors { get; }
		BELTATRAFieldInfo[] fields { get; }
		BELTATRAPropertyInfo[] properties { get; }
		BELTATRAEventInfo[] events { get; }
		InternedClassInfo intern();
	}

	// What a project file keeps of a class: the Tag of its tree node.
	[Serializable]
	public class InternedClassInfo
	{
		public ReferenceValueOptions referenceOrValue;
		public bool isThreadTrue;
		public string className;
		public bool isEnum;
		public bool isInterface;
		public bool isThrowable;
		public bool isStruct;
		public bool isGeneric;
		public string superclassName;
		public string[] interfaces;
		public string[] modifiers;
		public BELTATRAFieldInfo[] fields;
		public BELTATRAConstructorInfo[] constructors;
		public BELTATRAMethodInfo[] methods;
		public BELTATRAPropertyInfo[] properties;
		public BELTATRAEventInfo[] events;
	}

	[Serializable]
	public class BELTATRAMethodInfo
	{
		public string methodName;
		public bool isPublic, isSpecialName, isGeneratable, isVarArgs, isGeneric, isStatic;
		public int numGenericParams, numClassGenericParams;
		public string[] modifiers;
		public string[] paramClasses;
		public string returnClass;

		public bool refersToExistingClasses(Hashtable existingClasses)
		{
			return TypeHelper.allExist(existingClasses, paramClasses) && TypeHelper.allExist(existingClasses, returnClass);
		}
	}

	[Serializable]
	public class BELTATRAConstructorInfo
	{
		public bool isPublic, isGeneratable, isVarArgs;
		public string[] modifiers;
		public string[] paramClasses;

		public bool refersToExistingClasses(Hashtable existingClasses)
		{
			return TypeHelper.allExist(existingClasses, paramClasses);
		}
	}

	[Serializable]
	public class BELTATRAFieldInfo
	{
		public bool isPublic, isGeneratable, isSpecialName;
		public string fieldName;
		public string className;
		public string[] modifiers;
		public object val;
		public int numClassGenericParams;
	}

	[Serializable]
	public class BELTATRAPropertyInfo
	{
		public bool isPublic, isGeneratable, isVarArgs, hasGetMethod, hasSetMethod;
		public string[] modifiers;
		public string propertyName;
		public string propertyType;
		public string[] indexerClasses;
		public int numClassGenericParams;

		public bool refersToExistingClasses(Hashtable existingClasses)
		{
			return TypeHelper.allExist(existingClasses, indexerClasses) && TypeHelper.allExist(existingClasses, propertyType);
		}
	}

	[Serializable]
	public class BELTATRAEventInfo
	{
		public bool isPublic, hasAddMethod, hasRemoveMethod;
		public string[] modifiers;
		public string eventName;
		public string eventType;
		public int numClassGenericParams;
	}

	public class ClassInfoFactory
	{
		public static IClassInfo createClassInfo(CIOrigination origin, string className, AppDomain appDomain)
		{
			return createClassInfo(origin, className, null, appDomain);
		}

		public static IClassInfo createClassInfo(CIOrigination origin, string className, string[] allClasses, AppDomain appDomain)
		{
			if (origin == CIOrigination.Java)
			{
				return new JavaClassInfo(className);
			}
			return DotNetClassInfo.create(className, allClasses, appDomain);
		}
	}

	public interface IClassTree
	{
		void addClass(string className, bool getSupporting);
		void addClass(string className, bool getSupporting, bool getSuperclasses);
		string[] printSupportingClasses();
	}

	public class ClassTreeFactory
	{
		public static IClassTree createClassTree(CIOrigination origin, AppDomain appDomain)
		{
			if (origin == CIOrigination.Java)
			{
				return new JavaClassTree();
			}
			return DotNetClassTree.create(null, appDomain);
		}

		public static IClassTree createClassTree(CIOrigination origin, string jarOrAssemblyFile, bool getSupporting, AppDomain appDomain)
		{
			if (origin == CIOrigination.Java)
			{
				return new JavaClassTree(jarOrAssemblyFile, getSupporting);
			}
			return DotNetClassTree.create(jarOrAssemblyFile, appDomain);
		}
	}

	public class TypeHelper
	{
		// .NET generic type names look like Name`2
		public static int numGenericParams(string name)
		{
			int tick = name.LastIndexOf('`');
			int num;
			if (tick < 0 || !int.TryParse(name.Substring(tick + 1), out num))
			{
				return 0;
			}
			return num;
		}

		// True when every .NET type named (element types and generic arguments too) maps to a Java
		// built-in type or is among existingClasses. A name without namespace is a type parameter.
		internal static bool allExist(Hashtable existingClasses, params string[] classNames)
		{
			foreach (string className in classNames ?? new string[0])
			{
				foreach (string part in (className ?? "").Split('[', ']', ',', '&', '*'))
				{
					string name = part.Trim();
					if (name.IndexOfAny(new char[] { '.', '+' }) >= 0 && !DotNetClassInfo.isBuiltIn(name) && !existingClasses.ContainsKey(name))
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}
