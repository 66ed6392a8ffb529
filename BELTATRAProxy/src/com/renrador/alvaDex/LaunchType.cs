namespace com.renrador.alvaDex
{
	/// <summary>
	/// The choice made in LaunchForm.
	/// </summary>
	public enum LaunchType
	{
		/// <summary>
		/// MainForm_Load treats this value, and any value other than the three below, as a new .NET
		/// -&gt; Java project.
		/// </summary>
		NewNetJava,
		NewJavaNet,
		OpenRecent,
		OpenExisting
	}
}
