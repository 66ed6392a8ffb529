namespace com.renrador.alvaDex
{
	/// <summary>
	/// What MissingClassesForm reports: classes that were not found, or classes that need an EE licence.
	/// </summary>
	public enum MissingClassesType
	{
		/// <summary>
		/// missingClasses gives the language-specific text; eeClasses the licence text.
		/// </summary>
		missingClasses,
		eeClasses
	}
}
