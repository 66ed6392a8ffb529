// Stand-in for the product's jnbpcommon: how each proxied class is passed (by reference or by value),
// read from the class information a project keeps for it, and the check that a build makes of it.
using System;
using System.Collections;

namespace com.renrador.jnbproxy
{
	public class ReferenceValueData
	{
		// class name -> InternedClassInfo
		protected Hashtable referenceValueInfo = new Hashtable();
		protected AppDomain dotNetAssembliesAppDomain;
		protected bool isChanged;

		public ReferenceValueData()
		{
		}

		public bool IsChanged
		{
			get { return isChanged; }
		}

		// UpdatableReferenceValueData collects the reports for its dialog.
		protected virtual void report(string message)
		{
			StandardIO.Out.WriteLine(message);
		}

		public ReferenceValueOptions refOrValue(string className)
		{
			InternedClassInfo info = classInfo(className);
			return info == null ? ReferenceValueOptions.Reference : info.referenceOrValue;
		}

		// A .NET class that cannot be passed by value as chosen is reported and set back to Reference.
		public void dotNetValidate(string className)
		{
			validate(className, false);
		}

		// The same for a Java class, as the .NET->Java build (ProxyAssembly) passes it.
		internal void javaValidate(string className)
		{
			validate(className, true);
		}

		private void validate(string className, bool isJava)
		{
			InternedClassInfo info = classInfo(className);
			if (info == null || info.referenceOrValue == ReferenceValueOptions.Reference)
			{
				return;
			}
			string problem = valueProblem(info, className, isJava);
			if (problem != null)
			{
				report(className + " cannot be passed by value: " + problem + ". It is passed by reference.");
				info.referenceOrValue = ReferenceValueOptions.Reference;
				isChanged = true;
			}
		}

		internal InternedClassInfo classInfo(string className)
		{
			return referenceValueInfo[className] as InternedClassInfo;
		}

		private static string valueProblem(InternedClassInfo info, string className, bool isJava)
		{
			if (info.isInterface)
			{
				return "it is an interface";
			}
			switch (info.referenceOrValue)
			{
				case ReferenceValueOptions.MarshalByValueMapped:
					return (isJava ? ClassInfo.isMappable(className) : DotNetClassInfo.isMappable(className)) ? null : "it is not a collection that can be mapped";
				case ReferenceValueOptions.MarshalByValueFields:
					if (info.isEnum)
					{
						return null;
					}
					if (!info.isStruct && !hasDefaultConstructor(info))
					{
						return "it has no public constructor without parameters";
					}
					return hasInstanceFields(info) ? null : "it has no public fields or properties";
				default:
					if (!isJava)
					{
						return "JavaBeans apply to Java classes only";
					}
					return hasDefaultConstructor(info) ? null : "it has no public constructor without parameters";
			}
		}

		private static bool hasDefaultConstructor(InternedClassInfo info)
		{
			foreach (BELTATRAConstructorInfo constructor in info.constructors ?? new BELTATRAConstructorInfo[0])
			{
				if (constructor.isPublic && (constructor.paramClasses == null || constructor.paramClasses.Length == 0))
				{
					return true;
				}
			}
			return false;
		}

		private static bool hasInstanceFields(InternedClassInfo info)
		{
			foreach (BELTATRAFieldInfo field in info.fields ?? new BELTATRAFieldInfo[0])
			{
				if (field.isPublic && !hasModifier(field.modifiers, "static"))
				{
					return true;
				}
			}
			foreach (BELTATRAPropertyInfo property in info.properties ?? new BELTATRAPropertyInfo[0])
			{
				if (property.isPublic && !hasModifier(property.modifiers, "static"))
				{
					return true;
				}
			}
			return false;
		}

		internal static bool hasModifier(string[] modifiers, string modifier)
		{
			return modifiers != null && Array.IndexOf(modifiers, modifier) >= 0;
		}
	}
}
