using System;
using System.Collections;
using System.Windows.Forms;

namespace com.renrador.alvaDex
{
	/// <summary>
	/// Compares list view items by the text of one column.
	/// </summary>
	public class ListViewColumnSorter : IComparer
	{
		/// <summary>
		/// Specifies the column to be sorted
		/// </summary>
		private int ColumnToSort;
		/// <summary>
		/// Specifies the order in which to sort 
		/// Values can be Ascending, Descending or None
		/// </summary>
		private SortOrder OrderOfSort;
		/// <summary>
		/// Case insensitive comparer object
		/// </summary>
		private CaseInsensitiveComparer ObjectCompare;

		/// <summary>
		/// Class constructor. Initializes various elements
		/// </summary>
		public ListViewColumnSorter()
		{
			// Initialize the column to '0' which means the first column
			ColumnToSort = 0;

			// Initialize the sort order to 'ascending'
			OrderOfSort = SortOrder.Ascending;

			// Initialize the CaseInsensitiveComparer object
			ObjectCompare = new CaseInsensitiveComparer();
		}
		/// <summary>
		/// This method is inherited from the IComparer interface.  It is used by the ListView's
		/// sorting methods (e.g., ListView.Sort()) to sort the items within a ListView.  Compare()
		/// decides the which of two items goes at which position w.r.t sort order (Ascending or Descending.
		/// </summary>
		/// <param name="x">First object to be compared</param>
		/// <param name="y">Second object to be compared</param>
		/// <returns>The result of the comparison. "0" if equal,negative if 'x' is less than 'y'
		/// and positive if 'x' is greater than 'y'</returns>
		public int Compare(object x, object y)
		{
			int compareResult;
			ListViewItem listviewX, listviewY;

			// Both arguments must be ListViewItem objects with more than ColumnToSort subitems, or
			// the casts or the SubItems index throw during the sort.
			listviewX = (ListViewItem)x;
			listviewY = (ListViewItem)y;
			// Compare the two items
			compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);
			
			// Calculate correct return value based on object comparison
			if (OrderOfSort == SortOrder.Ascending) {
				// Text is compared case-insensitively, so "Foo" and "foo" compare equal and their
				// relative order after sorting is not guaranteed.
				return compareResult;
			}
			if (OrderOfSort == SortOrder.Descending) {
				// Negating the result flips ascending order into descending order, so callers only
				// switch Order to reverse the list.
				return (-compareResult);
			}
			// Return '0' to indicate they are equal
			return 0;
		}
		/// <summary>
		/// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0')
		/// </summary>
		public int SortColumn
		{
			set {
				// No range check is made here. An index past an item's last subitem only fails
				// later, when Compare runs during the sort.
				ColumnToSort = value;
			}
			get {
				return ColumnToSort;
			}
		}
		/// <summary>
		/// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending')
		/// </summary>
		public System.Windows.Forms.SortOrder Order
		{
			set {
				// With SortOrder.None, Compare reports every pair as equal.
				OrderOfSort = value;
			}
			get {
				return OrderOfSort;
			}
		}
	}
}
