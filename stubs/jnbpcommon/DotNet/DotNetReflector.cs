// Stand-in for the product's jnbpcommon: the reflection behind DotNetClassInfo. It runs in the
// AppDomain of the project's assemblies (see DotNetAssemblies) and names types as Type.ToString does:
// System.Int32[], System.String&, Ns.Outer+Inner, Ns.List`1 (a generic type), T (a type parameter).
using System;
using System.Collections;
using System.Reflection;

namespace com.renrador.jnbproxy
{
	internal class DotNetReflector : MarshalByRefObject
	{
		private const BindingFlags declared = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
		// what a type argument of a generic class or method is passed as, in front of the other parameters
		private const string typeArgument = "System.Type";

		internal static DotNetReflector inDomain(AppDomain appDomain)
		{
			return (DotNetReflector)create(appDomain, typeof(DotNetReflector), null);
		}

		// An object of this library made in the AppDomain (the current one when null).
		// Exceptions of its constructor come wrapped in a TargetInvocationException.
		internal static object create(AppDomain appDomain, Type type, object[] args)
		{
			return (appDomain ?? AppDomain.CurrentDomain).CreateInstanceAndUnwrap(type.Assembly.FullName, type.FullName, false,
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null, null);
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		internal static string name(Type t)
		{
			return t.IsGenericTypeDefinition ? t.FullName : t.ToString();
		}

		private static string[] names(Type[] types)
		{
			string[] result = new string[types.Length];
			for (int i = 0; i < types.Length; i++)
			{
				result[i] = name(types[i]);
			}
			return result;
		}

		private static int numGenericParams(Type t)
		{
			return t.IsGenericTypeDefinition ? t.GetGenericArguments().Length : 0;
		}

		public DotNetClassInfo classInfo(string className, string[] allClasses)
		{
			Type t = DotNetAssemblies.findType(className);
			try
			{
				return classInfo(t, allClasses);
			}
			catch (TypeLoadException e)
			{
				throw DotNetAssemblies.missingReference(t.Assembly, e);
			}
		}

		private static DotNetClassInfo classInfo(Type t, string[] allClasses)
		{
			int numClassGeneric = numGenericParams(t);
			DotNetClassInfo ci = new DotNetClassInfo();
			ci.className = name(t);
			ci.isInterface = t.IsInterface;
			ci.isEnum = t.IsEnum;
			ci.enumNames = t.IsEnum ? Enum.GetNames(t) : new string[0];
			ci.isDelegate = t.IsSubclassOf(typeof(MulticastDelegate));
			ci.isStruct = t.IsValueType && !t.IsEnum;
			ci.isThrowable = t == typeof(Exception) || t.IsSubclassOf(typeof(Exception));
			ci.isGeneric = t.IsGenericTypeDefinition;
			ci.isAbstract = t.IsAbstract && !t.IsInterface;
			ci.isFinal = t.IsSealed && !t.IsAbstract;
			ci.modifiers = t.IsInterface ? new string[] { "public", "abstract", "interface" } : modifiers(true, false, t.IsAbstract, ci.isFinal);
			ci.superclassName = t.BaseType == null ? "" : name(t.BaseType);
			ArrayList chain = new ArrayList();
			for (Type b = t.BaseType; b != null; b = b.BaseType)
			{
				chain.Add(name(b));
			}
			ci.superclassChain = (string[])chain.ToArray(typeof(string));
			ArrayList visible = new ArrayList();
			foreach (Type i in t.GetInterfaces())
			{
				if (i.IsVisible)
				{
					visible.Add(i);
				}
			}
			ci.interfaces = names((Type[])visible.ToArray(typeof(Type)));
			ci.interfaceFlags = new bool[ci.interfaces.Length];
			for (int i = 0; i < ci.interfaces.Length; i++)
			{
				ci.interfaceFlags[i] = allClasses == null || Array.IndexOf(allClasses, ci.interfaces[i]) >= 0;
			}
			ci.nestedClasses = names(t.GetNestedTypes(BindingFlags.Public));

			ArrayList list = new ArrayList();
			foreach (FieldInfo f in t.GetFields(declared))
			{
				list.Add(field(f, numClassGeneric));
			}
			ci.fields = (BELTATRAFieldInfo[])list.ToArray(typeof(BELTATRAFieldInfo));
			list.Clear();
			foreach (ConstructorInfo c in t.GetConstructors())
			{
				list.Add(constructor(c.GetParameters(), numClassGeneric));
			}
			if (ci.isStruct && !t.IsPrimitive)
			{
				list.Add(constructor(new ParameterInfo[0], numClassGeneric));
			}
			ci.constructors = (BELTATRAConstructorInfo[])list.ToArray(typeof(BELTATRAConstructorInfo));
			list.Clear();
			foreach (MethodInfo m in t.GetMethods(declared))
			{
				list.Add(method(m, numClassGeneric));
			}
			ci.methods = (BELTATRAMethodInfo[])list.ToArray(typeof(BELTATRAMethodInfo));
			list.Clear();
			foreach (PropertyInfo p in t.GetProperties(declared))
			{
				if (p.GetGetMethod() != null || p.GetSetMethod() != null)
				{
					list.Add(property(p, numClassGeneric));
				}
			}
			ci.properties = (BELTATRAPropertyInfo[])list.ToArray(typeof(BELTATRAPropertyInfo));
			list.Clear();
			foreach (EventInfo e in t.GetEvents(declared))
			{
				if (e.GetAddMethod() != null || e.GetRemoveMethod() != null)
				{
					list.Add(eventInfo(e, numClassGeneric));
				}
			}
			ci.events = (BELTATRAEventInfo[])list.ToArray(typeof(BELTATRAEventInfo));
			return ci;
		}

		// Modifiers as the Java proxies are written with them.
		private static string[] modifiers(bool isPublic, bool isStatic, bool isAbstract, bool isFinal)
		{
			ArrayList m = new ArrayList();
			m.Add(isPublic ? "public" : "protected");
			if (isStatic)
			{
				m.Add("static");
			}
			if (isAbstract)
			{
				m.Add("abstract");
			}
			if (isFinal)
			{
				m.Add("final");
			}
			return (string[])m.ToArray(typeof(string));
		}

		private static string[] modifiers(MethodBase m)
		{
			return modifiers(m.IsPublic, m.IsStatic, m.IsAbstract, m.IsFinal);
		}

		// The type arguments in front, then the parameters.
		private static string[] paramClasses(ParameterInfo[] parameters, int numTypeArguments)
		{
			string[] result = new string[numTypeArguments + parameters.Length];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = i < numTypeArguments ? typeArgument : name(parameters[i - numTypeArguments].ParameterType);
			}
			return result;
		}

		private static bool isVarArgs(ParameterInfo[] parameters)
		{
			return parameters.Length > 0 && parameters[parameters.Length - 1].IsDefined(typeof(ParamArrayAttribute), false);
		}

		// Pointers cannot be passed to Java.
		private static bool noPointers(string[] classNames)
		{
			return Array.FindIndex(classNames, c => c.IndexOf('*') >= 0) < 0;
		}

		private static BELTATRAFieldInfo field(FieldInfo f, int numClassGeneric)
		{
			BELTATRAFieldInfo fi = new BELTATRAFieldInfo();
			fi.isPublic = f.IsPublic;
			fi.isSpecialName = f.IsSpecialName;
			fi.fieldName = f.Name;
			fi.className = name(f.FieldType);
			fi.isGeneratable = !f.IsSpecialName && fi.className.IndexOf('*') < 0;
			fi.modifiers = modifiers(f.IsPublic, f.IsStatic, false, f.IsInitOnly || f.IsLiteral);
			fi.val = f.IsLiteral ? f.GetRawConstantValue() : null;
			fi.numClassGenericParams = numClassGeneric;
			return fi;
		}

		// Every constructor of a generic class takes the class's type arguments first.
		private static BELTATRAConstructorInfo constructor(ParameterInfo[] parameters, int numClassGeneric)
		{
			BELTATRAConstructorInfo ci = new BELTATRAConstructorInfo();
			ci.isPublic = true;
			ci.modifiers = new string[] { "public" };
			ci.paramClasses = paramClasses(parameters, numClassGeneric);
			ci.isVarArgs = isVarArgs(parameters);
			ci.isGeneratable = noPointers(ci.paramClasses);
			return ci;
		}

		// A static method of a generic class takes the class's type arguments first, a generic method its own.
		private static BELTATRAMethodInfo method(MethodInfo m, int numClassGeneric)
		{
			BELTATRAMethodInfo mi = new BELTATRAMethodInfo();
			ParameterInfo[] parameters = m.GetParameters();
			mi.methodName = m.Name;
			mi.isPublic = m.IsPublic;
			mi.isSpecialName = m.IsSpecialName;
			mi.isStatic = m.IsStatic;
			mi.isGeneric = m.IsGenericMethodDefinition;
			mi.numGenericParams = mi.isGeneric ? m.GetGenericArguments().Length : 0;
			mi.numClassGenericParams = numClassGeneric;
			mi.isVarArgs = isVarArgs(parameters);
			mi.modifiers = modifiers(m);
			mi.paramClasses = paramClasses(parameters, (m.IsStatic ? numClassGeneric : 0) + mi.numGenericParams);
			mi.returnClass = name(m.ReturnType);
			mi.isGeneratable = noPointers(mi.paramClasses) && mi.returnClass.IndexOf('*') < 0 && (m.CallingConvention & CallingConventions.VarArgs) == 0;
			return mi;
		}

		private static BELTATRAPropertyInfo property(PropertyInfo p, int numClassGeneric)
		{
			BELTATRAPropertyInfo pi = new BELTATRAPropertyInfo();
			MethodInfo accessor = p.GetGetMethod() ?? p.GetSetMethod();
			ParameterInfo[] indexParameters = p.GetIndexParameters();
			pi.isPublic = true;
			pi.hasGetMethod = p.GetGetMethod() != null;
			pi.hasSetMethod = p.GetSetMethod() != null;
			pi.modifiers = modifiers(accessor);
			pi.propertyName = p.Name;
			pi.propertyType = name(p.PropertyType);
			pi.indexerClasses = paramClasses(indexParameters, 0);
			pi.isVarArgs = isVarArgs(indexParameters);
			pi.isGeneratable = noPointers(pi.indexerClasses) && pi.propertyType.IndexOf('*') < 0;
			pi.numClassGenericParams = numClassGeneric;
			return pi;
		}

		private static BELTATRAEventInfo eventInfo(EventInfo e, int numClassGeneric)
		{
			BELTATRAEventInfo ei = new BELTATRAEventInfo();
			ei.isPublic = true;
			ei.hasAddMethod = e.GetAddMethod() != null;
			ei.hasRemoveMethod = e.GetRemoveMethod() != null;
			ei.modifiers = modifiers(e.GetAddMethod() ?? e.GetRemoveMethod());
			ei.eventName = e.Name;
			ei.eventType = name(e.EventHandlerType);
			ei.numClassGenericParams = numClassGeneric;
			return ei;
		}
	}
}
