// Stand-in for the product's jnbpcommon: the .NET->Java build. It writes <directory>/<assemblyName>.dll,
// a .NET assembly with one public type per proxied Java class, named as the class (java.* and javax.*
// get the prefix "beltatra" when J#-compatible), with its proxied superclass and interfaces and the
// signatures of its public constructors, methods and fields, taken from the class information of the
// ReferenceValueData. Every body throws NotImplementedException: no bridge runs behind these proxies.
// A member whose signature uses a class that is neither proxied nor built in (primitives, java.lang.String,
// java.lang.Object) is left out, and that class is listed in MissingClasses. A class that cannot be passed
// by value as chosen is reported through the ReferenceValueData and passed by reference.
// EEClasses stays empty: the stand-in knows no class that needs an Enterprise Edition licence.
// The proxies are always written anew (append), of the given classes only (noSupportingClasses);
// the thread-true flags are not recorded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;

namespace com.renrador.jnbproxy
{
	public class ProxyAssembly
	{
		private static readonly Hashtable builtIn = new Hashtable
		{
			{"boolean", typeof(bool)}, {"byte", typeof(sbyte)}, {"char", typeof(char)}, {"short", typeof(short)},
			{"int", typeof(int)}, {"long", typeof(long)}, {"float", typeof(float)}, {"double", typeof(double)},
			{"void", typeof(void)}, {"java.lang.String", typeof(string)},
		};
		// element types of arrays named as Class.getName() names them ("[I", "[Ljava.lang.Object;")
		private static readonly Hashtable arrayCodes = new Hashtable
		{
			{"Z", "boolean"}, {"B", "byte"}, {"C", "char"}, {"S", "short"}, {"I", "int"}, {"J", "long"}, {"F", "float"}, {"D", "double"},
		};

		private ArrayList missingClasses = new ArrayList();
		private ArrayList eeClasses = new ArrayList();
		private Dictionary<string, InternedClassInfo> infos = new Dictionary<string, InternedClassInfo>();
		private Dictionary<string, TypeBuilder> builders = new Dictionary<string, TypeBuilder>();
		// class name -> its methods by signature
		private Dictionary<string, Dictionary<string, MethodBuilder>> methods = new Dictionary<string, Dictionary<string, MethodBuilder>>();
		private Dictionary<MethodBuilder, Type[]> parameterTypes = new Dictionary<MethodBuilder, Type[]>();

		public ProxyAssembly(string[] classes, ReferenceValueData refValData, Hashtable threadTrue, string assemblyName, string directory, bool append, bool verbose, bool noSupportingClasses, string versionNumber, Signing signingAction, string keyFile, bool isJSharpCompatible)
		{
			AssemblyName name = new AssemblyName(assemblyName);
			name.Version = Options.parseVersion(versionNumber);
			if (signingAction == Signing.Sign)
			{
				name.KeyPair = new StrongNameKeyPair(File.ReadAllBytes(keyFile));
			}
			else if (signingAction == Signing.DelaySign)
			{
				name.SetPublicKey(publicKey(File.ReadAllBytes(keyFile)));
			}
			AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, directory);
			ModuleBuilder module = assembly.DefineDynamicModule(assemblyName, assemblyName + ".dll");
			foreach (string className in classes)
			{
				if (!builders.ContainsKey(className))
				{
					refValData.javaValidate(className);
					InternedClassInfo info = refValData.classInfo(className) ?? new InternedClassInfo();
					infos[className] = info;
					builders[className] = module.DefineType(proxyName(className, isJSharpCompatible), typeAttributes(info));
				}
			}
			int count = 0;
			foreach (string className in builders.Keys)
			{
				if (verbose)
				{
					StandardIO.Out.WriteLine(++count + "/" + builders.Count + ": " + className + "...");
				}
				defineHeritage(className);
				defineMembers(className);
			}
			foreach (string className in builders.Keys)
			{
				if (infos[className].isInterface)
				{
					create(className);
				}
			}
			foreach (string className in builders.Keys)
			{
				implementInterfaces(className);
			}
			foreach (string className in builders.Keys)
			{
				create(className);
			}
			assembly.Save(assemblyName + ".dll");
		}

		public ArrayList MissingClasses
		{
			get { return missingClasses; }
		}

		public ArrayList EEClasses
		{
			get { return eeClasses; }
		}

		// the key file is a key pair, or its public key alone for delay signing
		private static byte[] publicKey(byte[] keyFile)
		{
			try
			{
				return new StrongNameKeyPair(keyFile).PublicKey;
			}
			catch (ArgumentException)
			{
				return keyFile;
			}
		}

		private static string proxyName(string className, bool isJSharpCompatible)
		{
			if (isJSharpCompatible && (className.StartsWith("java.") || className.StartsWith("javax.")))
			{
				return "beltatra" + className;
			}
			return className;
		}

		private static TypeAttributes typeAttributes(InternedClassInfo info)
		{
			if (info.isInterface)
			{
				return TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract;
			}
			TypeAttributes attributes = TypeAttributes.Public | TypeAttributes.Class;
			if (ReferenceValueData.hasModifier(info.modifiers, "abstract"))
			{
				attributes |= TypeAttributes.Abstract;
			}
			if (ReferenceValueData.hasModifier(info.modifiers, "final"))
			{
				attributes |= TypeAttributes.Sealed;
			}
			return attributes;
		}

		private void defineHeritage(string className)
		{
			InternedClassInfo info = infos[className];
			TypeBuilder type = builders[className];
			TypeBuilder parent;
			if (!info.isInterface && !string.IsNullOrEmpty(info.superclassName))
			{
				if (builders.TryGetValue(info.superclassName, out parent))
				{
					type.SetParent(parent);
				}
				else if (info.superclassName != "java.lang.Object")
				{
					throw new AbstractProxyException(className);
				}
			}
			foreach (string interfaceName in info.interfaces ?? new string[0])
			{
				if (builders.TryGetValue(interfaceName, out parent))
				{
					type.AddInterfaceImplementation(parent);
				}
				else
				{
					addMissing(interfaceName);
				}
			}
		}

		private void defineMembers(string className)
		{
			InternedClassInfo info = infos[className];
			TypeBuilder type = builders[className];
			Dictionary<string, MethodBuilder> typeMethods = new Dictionary<string, MethodBuilder>();
			methods[className] = typeMethods;
			HashSet<string> others = new HashSet<string>();
			foreach (BELTATRAConstructorInfo constructor in info.constructors ?? new BELTATRAConstructorInfo[0])
			{
				Type[] parameters = constructor.isPublic && !info.isInterface ? typesOf(constructor.paramClasses) : null;
				if (parameters != null && others.Add(signature(".ctor", parameters, typeof(void))))
				{
					throwing(type.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, parameters).GetILGenerator());
				}
			}
			if (others.Count == 0 && !info.isInterface)
			{
				// else Reflection.Emit adds a public one that calls the superclass's
				throwing(type.DefineConstructor(MethodAttributes.Private, CallingConventions.Standard, Type.EmptyTypes).GetILGenerator());
			}
			foreach (BELTATRAMethodInfo method in info.methods ?? new BELTATRAMethodInfo[0])
			{
				bool isStatic = method.isStatic || ReferenceValueData.hasModifier(method.modifiers, "static");
				if (!method.isPublic || (info.isInterface && isStatic))
				{
					continue;
				}
				Type returnType = typeOf(method.returnClass);
				Type[] parameters = typesOf(method.paramClasses);
				if (returnType == null || parameters == null || typeMethods.ContainsKey(signature(method.methodName, parameters, returnType)))
				{
					continue;
				}
				MethodAttributes attributes = MethodAttributes.Public | MethodAttributes.HideBySig;
				if (info.isInterface)
				{
					attributes |= MethodAttributes.Abstract | MethodAttributes.Virtual | MethodAttributes.NewSlot;
				}
				else
				{
					attributes |= isStatic ? MethodAttributes.Static : MethodAttributes.Virtual;
				}
				MethodBuilder builder = type.DefineMethod(method.methodName, attributes, returnType, parameters);
				typeMethods[signature(method.methodName, parameters, returnType)] = builder;
				parameterTypes[builder] = parameters;
				if (!info.isInterface)
				{
					throwing(builder.GetILGenerator());
				}
			}
			foreach (BELTATRAFieldInfo field in info.fields ?? new BELTATRAFieldInfo[0])
			{
				Type fieldType = field.isPublic ? typeOf(field.className) : null;
				if (fieldType != null && others.Add(field.fieldName))
				{
					FieldAttributes attributes = FieldAttributes.Public;
					if (info.isInterface || ReferenceValueData.hasModifier(field.modifiers, "static"))
					{
						attributes |= FieldAttributes.Static;
					}
					if (ReferenceValueData.hasModifier(field.modifiers, "final"))
					{
						attributes |= FieldAttributes.InitOnly;
					}
					type.DefineField(field.fieldName, fieldType, attributes);
				}
			}
		}

		// A Java class may leave an interface's method to an unproxied class, or to a bridge method that
		// its class information leaves out: a private method then implements it, so that the type loads.
		// (Mono saves the implementation only of a method of the created interface.)
		private void implementInterfaces(string className)
		{
			if (infos[className].isInterface)
			{
				return;
			}
			TypeBuilder type = builders[className];
			foreach (string interfaceName in allInterfaces(className, new HashSet<string>()))
			{
				foreach (KeyValuePair<string, MethodBuilder> method in methods[interfaceName])
				{
					if (!hasMethod(className, method.Key))
					{
						MethodBuilder implementation = type.DefineMethod(interfaceName + "." + method.Value.Name,
							MethodAttributes.Private | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
							method.Value.ReturnType, parameterTypes[method.Value]);
						throwing(implementation.GetILGenerator());
						Module module = builders[interfaceName].CreateType().Module;
						type.DefineMethodOverride(implementation, (MethodInfo)module.ResolveMethod(method.Value.GetToken().Token));
					}
				}
			}
		}

		// the proxied interfaces of a class and their proxied superinterfaces
		private HashSet<string> allInterfaces(string className, HashSet<string> found)
		{
			foreach (string interfaceName in infos[className].interfaces ?? new string[0])
			{
				if (builders.ContainsKey(interfaceName) && found.Add(interfaceName))
				{
					allInterfaces(interfaceName, found);
				}
			}
			return found;
		}

		private bool hasMethod(string className, string key)
		{
			for (string name = className; name != null && builders.ContainsKey(name); name = infos[name].superclassName)
			{
				if (methods[name].ContainsKey(key))
				{
					return true;
				}
			}
			return false;
		}

		// superclass and interfaces first
		private void create(string className)
		{
			TypeBuilder type = builders[className];
			if (type.IsCreated())
			{
				return;
			}
			InternedClassInfo info = infos[className];
			foreach (string name in allInterfaces(className, new HashSet<string>()))
			{
				create(name);
			}
			if (info.superclassName != null && builders.ContainsKey(info.superclassName))
			{
				create(info.superclassName);
			}
			type.CreateType();
		}

		// a Java type name ("int", "a.B", "a.B[]", "[I", "[La.B;") as a .NET type, or null when missing
		private Type typeOf(string javaName)
		{
			string name = javaName ?? "void";
			int dimensions = 0;
			if (name.StartsWith("["))
			{
				dimensions = name.LastIndexOf('[') + 1;
				name = name.Substring(dimensions);
				name = name.EndsWith(";") ? name.Substring(1, name.Length - 2) : (string)arrayCodes[name] ?? name;
			}
			for (; name.EndsWith("[]"); dimensions++)
			{
				name = name.Substring(0, name.Length - 2);
			}
			Type type = (Type)builtIn[name];
			TypeBuilder proxy;
			if (type == null && builders.TryGetValue(name, out proxy))
			{
				type = proxy;
			}
			if (type == null && name == "java.lang.Object")
			{
				type = typeof(object);
			}
			if (type == null)
			{
				addMissing(name);
				return null;
			}
			for (; dimensions > 0; dimensions--)
			{
				type = type.MakeArrayType();
			}
			return type;
		}

		// null when one is missing; every one is looked at, so that all missing classes are listed
		private Type[] typesOf(string[] javaNames)
		{
			Type[] types = Array.ConvertAll(javaNames ?? new string[0], typeOf);
			return Array.IndexOf(types, null) >= 0 ? null : types;
		}

		private void addMissing(string className)
		{
			if (!missingClasses.Contains(className))
			{
				missingClasses.Add(className);
			}
		}

		private static string signature(string name, Type[] parameters, Type returnType)
		{
			return name + "(" + string.Join<Type>(",", parameters) + ")" + returnType;
		}

		private static void throwing(ILGenerator il)
		{
			il.ThrowException(typeof(NotImplementedException));
		}
	}
}
