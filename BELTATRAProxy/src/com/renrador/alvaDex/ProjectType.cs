namespace com.renrador.alvaDex
{
	/// <summary>
	/// The direction of a project: .NET classes calling Java proxies, or Java calling .NET.
	/// </summary>
	public enum ProjectType
	{
		/// <summary>
		/// Also picks the language named in MissingClassesForm and the mappability tests of
		/// ReferenceValueForm.
		/// </summary>
		DotNetToJava,
		JavaToDotNet
	}
}
