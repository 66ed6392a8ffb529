using System;
using System.Windows.Forms;
using System.Collections;

namespace com.renrador.alvaDex {
	/// <summary>
	/// Parent class of all tree nodes - for convenience in distilling
	/// treenodes.
	/// </summary>
	abstract internal class DistillableTreeNode: TreeNode {
		public DistillableTreeNode(string text): base(text) {}
		
		/// <summary>
		/// Returns distilled version of node
		/// </summary>
		abstract public DistilledTreeNode distill();
	}
	
	/// <summary>
	/// Treenode containing info about a package
	/// </summary>
	internal class PackageNode: DistillableTreeNode {
		public PackageNode(string text): base(text) {
			// set text and icons
			Tag = null;
			// Icons are not stored in the distilled node. Undistilling relies on each constructor
			// setting its own index (package 0, class 1, interface 2, exception 3) in the tree
			// view's image list.
			ImageIndex = 0;
			SelectedImageIndex = 0;
		}
		
		/// <summary>
		/// Each node type returns its own Distilled subclass so undistill can tell the kinds apart.
		/// </summary>
		public override DistilledTreeNode distill() {
			return new DistilledPackageNode(this);
		}
	}
	
	/// <summary>
	/// Treenode for class in JavaStubSelect treeview
	/// </summary>
	internal class ClassNode: DistillableTreeNode {
		public ClassNode(string text): base(text) {
			// set text and icons
			Tag = null;
			ImageIndex = 1;
			SelectedImageIndex = 1;
		}
		
		public override DistilledTreeNode distill() {
			return new DistilledClassNode(this);
		}
	}
	
	/// <summary>
	/// Treenode for interface in JavaStubSelect treeview
	/// </summary>
	internal class InterfaceNode: DistillableTreeNode {
		public InterfaceNode(string text): base(text) {
			// set text and icons
			Tag = null;
			ImageIndex = 2;
			SelectedImageIndex = 2;
		}
		
		public override DistilledTreeNode distill() {
			return new DistilledInterfaceNode(this);
		}
	}
	
	/// <summary>
	/// Treenode for exception in JavaStubSelect treeview
	/// </summary>
	internal class ExceptionNode: DistillableTreeNode {
		public ExceptionNode(string text): base(text) {
			// set text and icons
			Tag = null;
			ImageIndex = 3;
			SelectedImageIndex = 3;
		}
		
		public override DistilledTreeNode distill() {
			return new DistilledExceptionNode(this);
		}
	}

	/// <summary>
	/// "Serialized" version of tree node in JavaStubSelect treeview
	/// </summary>
	[Serializable]
	internal class DistilledTreeNode {
		
		/// <summary>
		/// The object in the Tag field of the TreeNode - this is the RCWInterface object
		/// </summary>
		public object tag;
		
		/// <summary>
		/// The text appearing after each TreeNode's icon
		/// </summary>
		public string text;
		
		/// <summary>
		/// Whether or not each treenode is checked
		/// </summary>
		public bool isChecked;
		
		/// <summary>
		/// Subnodes for each treenode - for each treenode in a DistilledTreeNode
		/// </summary>
		public ArrayList subnodes;
		
		/// <summary>
		/// Whether or not node was expanded (according to TreeNode.IsExpanded)
		/// </summary>
		public bool expanded;
		
		/// <summary>
		/// Creates "serialized" version of tree node
		/// </summary>
		public DistilledTreeNode(TreeNode node) {
			// The tag is kept by reference and serialized with this node, so it must be null or of
			// a serializable type.
			tag = node.Tag;
			text = node.Text;
			isChecked = node.Checked;
			expanded = node.IsExpanded;
			// A leaf gets an empty list rather than null, so the loops in undistill can run
			// without a null check.
			subnodes = new ArrayList();
			for (int i = 0; i < node.Nodes.Count; i++) {
				// Every child must be a DistillableTreeNode, or this cast throws
				// InvalidCastException. The virtual distill call picks the matching Distilled
				// subclass, so each node keeps its kind through a round trip.
				subnodes.Add(((DistillableTreeNode) node.Nodes[i]).distill());
			}
		}
		
		/// <summary>
		/// Deserializes a tree node
		/// </summary>
		public static TreeNode undistill(DistilledTreeNode node) {
			if (node is DistilledPackageNode) {
				return DistilledPackageNode.undistill(node);
			}
			else if (node is DistilledClassNode) {
				return DistilledClassNode.undistill(node);
			}
			else if (node is DistilledInterfaceNode) {
				return DistilledInterfaceNode.undistill(node);
			}
			else {
				// Any node that is not a package, class or interface, including a plain
				// DistilledTreeNode, is rebuilt as an ExceptionNode.
				return DistilledExceptionNode.undistill(node);
			}
		}
	}
	
	/// <summary>
	/// Serialized version of PackageNode
	/// </summary>
	[Serializable]
	internal class DistilledPackageNode: DistilledTreeNode {
		public DistilledPackageNode(TreeNode node): base(node) {}
		
		public static PackageNode undistill(DistilledTreeNode node) {
			PackageNode treenode = new PackageNode(node.text);
			treenode.Tag = node.tag;
			treenode.Checked = node.isChecked;
			for (int i = 0; i < node.subnodes.Count; i++) {
				// Children are rebuilt recursively, in their original order.
				treenode.Nodes.Add(DistilledTreeNode.undistill((DistilledTreeNode) node.subnodes[i]));
			}
			// This restores the state read from IsExpanded when the node was distilled.
			if (node.expanded) {
				treenode.Expand();
			} else {
				treenode.Collapse();
			}
			return treenode;
		}
	}
	
	/// <summary>
	/// Serialized version of ClassNode
	/// </summary>
	[Serializable]
	internal class DistilledClassNode: DistilledTreeNode {
		public DistilledClassNode(TreeNode node): base(node) {}
		
		public static ClassNode undistill(DistilledTreeNode node) {
			ClassNode treenode = new ClassNode(node.text);
			treenode.Tag = node.tag;
			treenode.Checked = node.isChecked;
			for (int i = 0; i < node.subnodes.Count; i++) {
				treenode.Nodes.Add(DistilledTreeNode.undistill((DistilledTreeNode) node.subnodes[i]));
			}
			if (node.expanded) {
				treenode.Expand();
			} else {
				treenode.Collapse();
			}
			return treenode;
		}
	}
	
	/// <summary>
	/// Serialized version of ExceptionNode
	/// </summary>
	[Serializable]
	internal class DistilledExceptionNode: DistilledTreeNode {
		public DistilledExceptionNode(TreeNode node): base(node) {}
		
		public static ExceptionNode undistill(DistilledTreeNode node) {
			ExceptionNode treenode = new ExceptionNode(node.text);
			treenode.Tag = node.tag;
			treenode.Checked = node.isChecked;
			for (int i = 0; i < node.subnodes.Count; i++) {
				treenode.Nodes.Add(DistilledTreeNode.undistill((DistilledTreeNode) node.subnodes[i]));
			}
			if (node.expanded) {
				treenode.Expand();
			} else {
				treenode.Collapse();
			}
			return treenode;
		}
	}
	
	/// <summary>
	/// Serialized version of InterfaceNode
	/// </summary>
	[Serializable]
	internal class DistilledInterfaceNode: DistilledTreeNode {
		public DistilledInterfaceNode(TreeNode node): base(node) {}
		
		public static InterfaceNode undistill(DistilledTreeNode node) {
			InterfaceNode treenode = new InterfaceNode(node.text);
			treenode.Tag = node.tag;
			treenode.Checked = node.isChecked;
			for (int i = 0; i < node.subnodes.Count; i++) {
				treenode.Nodes.Add(DistilledTreeNode.undistill((DistilledTreeNode) node.subnodes[i]));
			}
			if (node.expanded) {
				treenode.Expand();
			} else {
				treenode.Collapse();
			}
			return treenode;
		}
	}
}
