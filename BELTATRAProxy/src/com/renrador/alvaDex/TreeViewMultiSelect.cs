/*
 * Tree view with multiple selection: a plain click selects one node, Ctrl toggles a node, and
 * Shift selects a range of siblings. The chosen nodes live in selectedNodes and are painted by
 * hand with highlight colors and their selected image. The native SelectedNode is cleared after
 * each selection. Highlight is removed on losing focus and repainted on regaining it, without
 * changing the list.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace com.renrador.alvaDex
{
	public class TreeViewMultiSelect : TreeView
	{
		private ArrayList selectedNodes;
		private TreeNode firstNodeSelected;
		private TreeNode lastNodeSelected;
		/// <summary>
		/// Original ImageIndex of each highlighted node, kept so ClearHighlightFromSelectedNodes
		/// can restore it.
		/// </summary>
		private Hashtable normalImageIndices = new Hashtable();

		public TreeViewMultiSelect()
		{
			selectedNodes = new ArrayList();
		}

		public ArrayList SelectedNodes
		{
			get { return selectedNodes;	}
			set {
				ClearHighlightFromSelectedNodes();
				// Empties the previous list object in place before taking the new one by
				// reference, so anyone holding the old list sees it emptied.
				selectedNodes.Clear();
				selectedNodes = value;
				HighlightSelectedNodes();
			}
		}

		protected override void OnBeforeSelect(TreeViewCancelEventArgs e) 
		{
			base.OnBeforeSelect (e);
			// firstNodeSelected is the Shift anchor: any selection without Shift moves it, and
			// OnAfterSelect moves it to the end of each Shift range, so consecutive Shift-clicks
			// chain.
			bool shiftSelected = (Control.ModifierKeys == Keys.Shift);
			lastNodeSelected = e.Node;
			// Save the first selected node if shift is not pressed
			if (!shiftSelected)	firstNodeSelected = e.Node;
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			// Exact equality means Ctrl+Shift counts as neither and falls through to a plain
			// single selection.
			bool ctrlSelected = (Control.ModifierKeys == Keys.Control);
			bool shiftSelected = (Control.ModifierKeys == Keys.Shift);
			// toggle the node selection
			if (ctrlSelected)
			{
				if (!selectedNodes.Contains(e.Node))
					selectedNodes.Add(e.Node);
				else
				{
					// Highlight is cleared from all nodes before the removal so the removed node
					// gets its normal colors and image back; HighlightSelectedNodes repaints the
					// rest at the end.
					ClearHighlightFromSelectedNodes ();
					selectedNodes.Remove(e.Node);
				}
			} 
			else if (shiftSelected)
			{
				TreeNode startNode = firstNodeSelected != null ? firstNodeSelected : e.Node;
				TreeNode endNode = e.Node;
				// If tree nodes are siblings, then highlight the nodes between the start and end nodes only
				if (((startNode.Parent == null) && (endNode.Parent == null)) 
					||
					((startNode.Parent != null) && (startNode.Parent.Nodes.Contains(endNode))))
				{
					// Example: an anchor at index 5 and a click at index 2 are swapped. The loop
					// then adds nodes 2, 3 and 4 with all their descendants, and the line after it
					// adds node 5 without its descendants.
					int start = startNode.Index;
					int end = endNode.Index;
					if (end < start)
					{
						TreeNode temp = startNode;
						startNode = endNode;
						endNode = temp;
						start = startNode.Index;
						end = endNode.Index;
					}
					TreeNode currentNode = startNode;
					ClearHighlightFromSelectedNodes();
					selectedNodes.Clear();
					while (start < end)
					{
						if (!selectedNodes.Contains(currentNode))
						{
							selectedNodes.Add(currentNode);
							// Highlight branch
							SelectBranch(currentNode);
						}
						currentNode = currentNode.NextNode;
						start += 1;
					}
					selectedNodes.Add(currentNode);
				}
					// If tree nodes are not siblings, then highlight the two nodes only
				else
				{
					// Non-sibling ends are added to the existing selection instead of replacing
					// it.
					if (!selectedNodes.Contains(startNode))
						selectedNodes.Add(startNode);
					if (!selectedNodes.Contains(endNode))
						selectedNodes.Add(endNode);
				}
				firstNodeSelected = e.Node;
			} 
			else
			{
				// clear the previously selected nodes if any
				if (selectedNodes != null && selectedNodes.Count > 0)
				{
					ClearHighlightFromSelectedNodes();
					selectedNodes.Clear();
				}
				selectedNodes.Add(e.Node);
			}
			// Clearing the native selection leaves only the hand-painted highlight.
			this.SelectedNode = null;
			HighlightSelectedNodes();
			base.OnAfterSelect (e);
		}
		
		protected override void OnLostFocus(EventArgs e)
		{
			ClearHighlightFromSelectedNodes();
			base.OnLostFocus (e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			HighlightSelectedNodes();			
			base.OnGotFocus (e);
		}

		private void SelectBranch(TreeNode node)
		{
			foreach (TreeNode child in node.Nodes)
			{
				selectedNodes.Add(child);
				if (child.Nodes.Count > 0) 
					SelectBranch(child);
			}
		}

		private void HighlightSelectedNodes()
		{
			foreach (TreeNode tn in selectedNodes)
			{
				tn.BackColor = SystemColors.Highlight;
				tn.ForeColor = SystemColors.HighlightText;
				// The original index is stored only once, so highlighting again does not record
				// the selected index as the normal one; a directory at 0 is stored as 0 and shown
				// as 1.
				if (!normalImageIndices.Contains(tn))
					normalImageIndices[tn] = tn.ImageIndex;
				tn.ImageIndex = tn.SelectedImageIndex;
			}
		}

		private void ClearHighlightFromSelectedNodes()
		{
			if (selectedNodes.Count == 0)
				return;
			// Nodes get the control's own colors back, and the stored image index is removed so
			// the next highlight captures it afresh.
			Color saveBackColor = this.BackColor;
			Color saveForeColor = this.ForeColor;
			foreach (TreeNode tn in selectedNodes) 
			{
				// use standard background color
				tn.BackColor = saveBackColor;
				// use standard fore color
				tn.ForeColor = saveForeColor;
				// use standard image
				if (normalImageIndices.Contains(tn))
					tn.ImageIndex = (int)normalImageIndices[tn];
				normalImageIndices.Remove(tn);
			}
		}
	}
}
