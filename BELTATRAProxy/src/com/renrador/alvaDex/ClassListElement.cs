/*
 * Unchangeable pair of a class name and a flag for whether its supporting classes are wanted,
 * built from a bool or from text.
 */
namespace com.renrador.alvaDex
{
	public class ClassListElement
	{
        public ClassListElement(string cn, bool gs) 
		{
            className = cn;
            getSupporting = gs;
        }
        /// <summary>
        /// Only the exact, case-sensitive text "Yes" sets the flag; "yes", null or anything else
        /// clears it.
        /// </summary>
        public ClassListElement(string cn, string gs) 
		{
            className = cn;
			if (gs == "Yes") 
			{
				getSupporting = true;
			} 
			else 
			{
				getSupporting = false;
            }
        }
        public string ClassName 
		{
            get { return className; }
        }
        public bool GetSupporting 
		{
            get { return getSupporting; }
        }
		private string className;
		private bool getSupporting;
	}
}
