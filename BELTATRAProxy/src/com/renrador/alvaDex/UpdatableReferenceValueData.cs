/*
 * Extends ReferenceValueData with a view over the proxy tree. The constructor maps each class
 * node, two levels down from the roots, by its qualified name both to its Tag in the inherited
 * referenceValueInfo and to the node itself. update() lets the user edit these through
 * ReferenceValueForm. Report messages are gathered until displayReport() recolors the class nodes
 * and shows them all.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using com.renrador.jnbproxy;

namespace com.renrador.alvaDex
{
	public class UpdatableReferenceValueData : ReferenceValueData
	{
        public UpdatableReferenceValueData(TreeView proxyTreeView, ProjectType pType) : this(proxyTreeView, pType, null)
        {
        }
        private Hashtable classNodeMap = new Hashtable();
        private ProjectType projectType;
        private bool hasReport = false;
        private string cumReportString = "";
        public UpdatableReferenceValueData(TreeView proxyTreeView, ProjectType pType, AppDomain dotNetAppDomain)
        {
            projectType = pType;
            this.dotNetAssembliesAppDomain = dotNetAppDomain;

            TreeNodeCollection packageCollection = proxyTreeView.Nodes;
            foreach(TreeNode packageNode in packageCollection)
            {
                TreeNodeCollection cNodeCollection = packageNode.Nodes;
                foreach(TreeNode cNode in cNodeCollection)
                {
                    // FullPath joins texts with the tree's PathSeparator, and the prefix test
                    // expects "." here, turning "<<default package>>.Foo" into "Foo". A later node
                    // with the same name overwrites an earlier entry in both maps.
                    string nodeText = cNode.FullPath;
                    if (nodeText.StartsWith("<<default package>>."))
                    {
                        // skip past a <<default package>>
                        nodeText = nodeText.Substring("<<default package>>.".Length);
                    }
                    referenceValueInfo[nodeText] = cNode.Tag;
                    classNodeMap[nodeText] = cNode;
                }

            }
        }

        public void update()
        {
            ReferenceValueForm rvForm = new ReferenceValueForm(classNodeMap, projectType);
            rvForm.ShowDialog();
            // isChanged comes from the form however the dialog was closed.
            isChanged = rvForm.IsChanged;
            rvForm.Dispose();
        }

		protected override void report(string reportString) 
		{
			hasReport = true;
			// Reports are never cleared, so each displayReport shows everything reported since
			// construction.
			cumReportString += (reportString + "\r\n");
		}

		public void displayReport()
		{
			if (!hasReport) 
			{
				return;
			}
			// update the images for all class nodes
			foreach(string className in classNodeMap.Keys) 
			{
				TreeNode classNode = (TreeNode)classNodeMap[className];
				InternedClassInfo icInfo = (InternedClassInfo) classNode.Tag;
				// Each class node's Tag must be an InternedClassInfo or the cast throws; the color
				// follows its current reference-or-value setting.
				classNode.ForeColor = RVOHelper.color(icInfo.referenceOrValue);
			}

			RefValReportForm rvReport = new RefValReportForm(cumReportString);
			rvReport.ShowDialog();
		}

	}
}
