// Stand-in for the product's jnbpcommon: the exceptions of the .NET class information.
// Both are thrown in the AppDomain of the project's assemblies, so they must be serializable.
using System;
using System.Runtime.Serialization;

namespace com.renrador.jnbproxy
{
	// A .NET type that cannot be found; Message is its name.
	[Serializable]
	public class MissingTypeException : Exception
	{
		public MissingTypeException(string className) : base(className) { }
		protected MissingTypeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}

	// An assembly file whose references are missing from the assembly list.
	[Serializable]
	public class DotNetClassTreeTypeLoadException : Exception
	{
		public DotNetClassTreeTypeLoadException(string message) : base(message) { }
		protected DotNetClassTreeTypeLoadException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
