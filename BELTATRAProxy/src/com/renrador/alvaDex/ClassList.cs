/*
 * Shows the class list dialog as soon as it is constructed and keeps the classes it returns. Any
 * result other than OK gives an empty list, so Classes is never null.
 */
using System.Collections;

namespace com.renrador.alvaDex
{
	public class ClassList
	{
		public ClassList()
		{
			ClassListForm classListForm = new ClassListForm();		
			if (classListForm.ShowDialog() == System.Windows.Forms.DialogResult.OK) 
			{
				classes = classListForm.Classes;
			} 
			else 
			{
				classes = new ArrayList();
			}
		}

		public ArrayList Classes 
		{
			get { return classes; }
		}
		
		/// <summary>
		/// True when any element asks for supporting classes; false for an empty list. Every
		/// element must be a ClassListElement.
		/// </summary>
		public bool HasGetSupporting {
			get {
				for (int i = 0; i < classes.Count; i++) {
					ClassListElement ele = (ClassListElement) classes[i];
					if (ele.GetSupporting) {
						return true;
					} 
				}
				return false;
			}
		}

		private ArrayList classes;	
	}
}
