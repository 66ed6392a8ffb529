// Stand-in for the product's jnbpcommon: Java proxies written by the Java side. (skeleton: to be written)
using System;

namespace com.renrador.jnbproxy
{
	public class ProxyJarFile
	{
		public ProxyJarFile(string path, bool is50Targeted) { throw new NotImplementedException(); }
		public JavaProxyClass addInterface(string className, string[] interfaces, string[] nestedClasses, bool[] interfaceFlags, int refOrValue, bool is50Targeted, bool isFinal) { throw new NotImplementedException(); }
		public JavaProxyClass addClass(string className, string superclassName, string[] interfaces, string[] nestedClasses, string[] superclassChain, bool[] interfaceFlags, bool isAbstract, bool isDelegate, int refOrValue, bool is50Targeted, bool isFinal, bool isEnum, string[] enumNames) { throw new NotImplementedException(); }
		public void close() { throw new NotImplementedException(); }
	}

	public class JavaProxyClass
	{
		public bool addMethod(string[] modifiers, string name, string[] paramClasses, string returnClass, bool isVarArgs) { throw new NotImplementedException(); }
		public bool addConstructor(string[] paramClasses) { throw new NotImplementedException(); }
		public bool addConstructor(string[] paramClasses, bool isVarArgs) { throw new NotImplementedException(); }
		public bool addField(string name, string className, string[] modifiers, object val, int numClassGenericParams) { throw new NotImplementedException(); }
		public bool addProperty(string[] modifiers, string name, string type, bool hasGet, bool hasSet, string[] indexerClasses, int numClassGenericParams, bool isVarArgs) { throw new NotImplementedException(); }
		public bool addEvent(string[] modifiers, string name, string type, bool hasAdd, bool hasRemove, int numClassGenericParams) { throw new NotImplementedException(); }
	}
}
