using System.Drawing;
using com.renrador.jnbproxy;

namespace com.renrador.alvaDex
{
	/// <summary>
	/// How a passing mechanism is shown: its colour in the trees and lists, and its name
	/// in the Mechanism column of the Pass by Reference/Value dialog.
	/// </summary>
	public class RVOHelper
	{
		/// <summary>
		/// Reference and any unlisted value are black; each by-value option has its own colour.
		/// </summary>
		public static Color color(ReferenceValueOptions rvo)
		{
			switch (rvo)
			{
				case ReferenceValueOptions.MarshalByValueFields:
					return Color.Blue;
				case ReferenceValueOptions.MarshalByValueJavaBeans:
					return Color.Red;
				case ReferenceValueOptions.MarshalByValueMapped:
					return Color.Green;
				default:
					return Color.Black;
			}
		}

		/// <summary>
		/// Fields passing covers public properties too only in Java-to-.NET projects. Unlisted
		/// values read as Reference.
		/// </summary>
		public static string convertToString(ReferenceValueOptions rvo, bool isJavaToDotNet)
		{
			switch (rvo)
			{
				case ReferenceValueOptions.MarshalByValueFields:
					return isJavaToDotNet ? "Value (public fields/properties)" : "Value (public fields)";
				case ReferenceValueOptions.MarshalByValueJavaBeans:
					return "Value (JavaBeans)";
				case ReferenceValueOptions.MarshalByValueMapped:
					return "Value (mapped)";
				default:
					return "Reference";
			}
		}
	}
}
