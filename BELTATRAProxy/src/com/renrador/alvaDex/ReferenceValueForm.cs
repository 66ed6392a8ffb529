/*
 * Lets the user choose, for each class, whether it is passed by reference or by one of three
 * by-value mechanisms, and writes the choices into the caller's class tree. The constructor gets a
 * table from class name to TreeNode, whose Tag is an InternedClassInfo, and fills one row per
 * class, with the pending option kept in each row's Tag. The mechanism buttons change only the
 * selected rows; applyUpdates, run by Apply and by OK, copies the changed options into the
 * InternedClassInfo objects. Selection changes enable only the buttons allowed for the selected
 * classes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using com.renrador.jnbproxy;


namespace com.renrador.alvaDex
{
	public class ReferenceValueForm : System.Windows.Forms.Form
	{

		private System.Windows.Forms.ListView classListView;
		private System.Windows.Forms.Button byReferenceButton;
		private System.Windows.Forms.Button byValueFieldsButton;
		private System.Windows.Forms.Button byValueJavaBeansButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button applyButton;
		private System.Windows.Forms.ColumnHeader nameColumn;
		private System.Windows.Forms.ColumnHeader mechanismHeader;
		private System.ComponentModel.Container components = null;

		public ReferenceValueForm(Hashtable classRefValueInfo, ProjectType projectType)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.projectType = projectType;
			// For DotNetToJava the ClassInfo tests are used and JavaBeans starts enabled. For any
			// other project type the DotNetClassInfo tests are used, JavaBeans starts disabled,
			// and the selection handler never enables it.
			if (projectType == ProjectType.DotNetToJava)
			{
				areAllMappable = new AllMappableTest (ClassInfo.areAllMappable);
				areAllUnmappable = new AllUnmappableTest(ClassInfo.areAllUnmappable);
				byValueFieldsButton.Text = "Value\n(public fields)";
				byValueJavaBeansButton.Enabled = true;
			}
			else
			{
				byValueFieldsButton.Text = "Value (public fields/properties)";
				byValueJavaBeansButton.Enabled = false;
				areAllMappable = new AllMappableTest(DotNetClassInfo.areAllMappable);
				areAllUnmappable = new AllUnmappableTest(DotNetClassInfo.areAllUnmappable);
			}
			lvwColumnSorter = new ListViewColumnSorter();
			this.classListView.ListViewItemSorter = this.lvwColumnSorter;

			
			// The caller's table is kept by reference, so applyUpdates edits the caller's own
			// TreeNode and InternedClassInfo objects.
			this.classRefValueInfo = classRefValueInfo;

			ListViewItem item;
			TreeNode node;
			InternedClassInfo classInfo;
			foreach (string className in classRefValueInfo.Keys)
			{
				item = new ListViewItem();
				item.Text = className;
				node = (TreeNode)classRefValueInfo[className];
				classInfo = (InternedClassInfo)node.Tag;
				// Enums are recorded under classInfo.className; oneIsEnum later looks them up by
				// row text, which is the table key.
				if (classInfo.isEnum)
					enumClasses[classInfo.className] = true;
				// Text and color both come from the option via RVOHelper; the text also depends on
				// whether the project is JavaToDotNet.
				item.SubItems.Add(RVOHelper.convertToString(classInfo.referenceOrValue, 
					projectType == ProjectType.JavaToDotNet));
				item.Tag = classInfo.referenceOrValue;
				item.ForeColor = RVOHelper.color (classInfo.referenceOrValue);
				classListView.Items.Add (item);
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.classListView = new System.Windows.Forms.ListView();
			this.nameColumn = new System.Windows.Forms.ColumnHeader();
			this.mechanismHeader = new System.Windows.Forms.ColumnHeader();
			this.byReferenceButton = new System.Windows.Forms.Button();
			this.byValueFieldsButton = new System.Windows.Forms.Button();
			this.byValueJavaBeansButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.applyButton = new System.Windows.Forms.Button();
			this.byValueMappedButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// classListView
			// 
			this.classListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.nameColumn,
																							 this.mechanismHeader});
			this.classListView.FullRowSelect = true;
			this.classListView.Location = new System.Drawing.Point(16, 16);
			this.classListView.Name = "classListView";
			this.classListView.Size = new System.Drawing.Size(384, 216);
			this.classListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.classListView.TabIndex = 0;
			this.classListView.UseCompatibleStateImageBehavior = false;
			this.classListView.View = System.Windows.Forms.View.Details;
			this.classListView.SelectedIndexChanged += new System.EventHandler(this.classListView_SelectedIndexChanged);
			this.classListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.classListView_ColumnClick);
			// 
			// nameColumn
			// 
			this.nameColumn.Text = "Name";
			this.nameColumn.Width = 280;
			// 
			// mechanismHeader
			// 
			this.mechanismHeader.Text = "Mechanism";
			this.mechanismHeader.Width = 100;
			// 
			// byReferenceButton
			// 
			this.byReferenceButton.Location = new System.Drawing.Point(424, 24);
			this.byReferenceButton.Name = "byReferenceButton";
			this.byReferenceButton.Size = new System.Drawing.Size(104, 40);
			this.byReferenceButton.TabIndex = 1;
			this.byReferenceButton.Text = "Reference";
			this.byReferenceButton.Click += new System.EventHandler(this.byReferenceButton_Click);
			// 
			// byValueFieldsButton
			// 
			this.byValueFieldsButton.Location = new System.Drawing.Point(424, 85);
			this.byValueFieldsButton.Name = "byValueFieldsButton";
			this.byValueFieldsButton.Size = new System.Drawing.Size(104, 40);
			this.byValueFieldsButton.TabIndex = 2;
			this.byValueFieldsButton.Text = "Value\r\n(public fields)";
			this.byValueFieldsButton.Click += new System.EventHandler(this.byValueFieldsButton_Click);
			// 
			// byValueJavaBeansButton
			// 
			this.byValueJavaBeansButton.Location = new System.Drawing.Point(424, 146);
			this.byValueJavaBeansButton.Name = "byValueJavaBeansButton";
			this.byValueJavaBeansButton.Size = new System.Drawing.Size(104, 40);
			this.byValueJavaBeansButton.TabIndex = 3;
			this.byValueJavaBeansButton.Text = "Value\r\n(JavaBeans)";
			this.byValueJavaBeansButton.Click += new System.EventHandler(this.byValueJavaBeansButton_Click);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(40, 256);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 5;
			this.okButton.Text = "&OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(152, 256);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 6;
			this.cancelButton.Text = "&Cancel";
			// 
			// applyButton
			// 
			this.applyButton.Location = new System.Drawing.Point(264, 256);
			this.applyButton.Name = "applyButton";
			this.applyButton.Size = new System.Drawing.Size(75, 23);
			this.applyButton.TabIndex = 7;
			this.applyButton.Text = "&Apply";
			this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
			// 
			// byValueMappedButton
			// 
			this.byValueMappedButton.Location = new System.Drawing.Point(424, 207);
			this.byValueMappedButton.Name = "byValueMappedButton";
			this.byValueMappedButton.Size = new System.Drawing.Size(104, 40);
			this.byValueMappedButton.TabIndex = 4;
			this.byValueMappedButton.Text = "Value\r\n(mapped)";
			this.byValueMappedButton.Click += new System.EventHandler(this.byValueMappedButton_Click);
			// 
			// ReferenceValueForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(544, 294);
			this.ControlBox = false;
			this.Controls.Add(this.byValueMappedButton);
			this.Controls.Add(this.applyButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.byValueJavaBeansButton);
			this.Controls.Add(this.byValueFieldsButton);
			this.Controls.Add(this.byReferenceButton);
			this.Controls.Add(this.classListView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ReferenceValueForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Pass by Reference/Value";
			this.ResumeLayout(false);

		}
		#endregion
		Hashtable classRefValueInfo;
		internal bool IsChanged
		{
			get { return isChanged;} 
			set {isChanged = value;}
		}
		/// <summary>
		/// Set by applyUpdates when any class's option changes; nothing in this class clears it.
		/// </summary>
		bool isChanged;

		
		private System.Windows.Forms.Button byValueMappedButton;
		private ListViewColumnSorter lvwColumnSorter;
		private delegate bool AllMappableTest (ArrayList classes);
		private delegate bool AllUnmappableTest(ArrayList classes);
		AllMappableTest areAllMappable;
		AllUnmappableTest areAllUnmappable;
		Hashtable enumClasses = new Hashtable();
		ProjectType projectType;

		#region Event Handlers


		private void byReferenceButton_Click(object sender, System.EventArgs e)
		{
			IEnumerator items = classListView.SelectedItems.GetEnumerator();
			ListViewItem item;
			while (items.MoveNext())
			{
				item = (ListViewItem)items.Current;
				updateItem (item, ReferenceValueOptions.Reference);
			}
		}
		/// <summary>
		/// Sets the column "Mechanism" to the appropriate value (in text and color)
		/// </summary>
		/// <param name="theItem"></param>
		/// <param name="rvo"></param>
		private void updateItem (ListViewItem theItem, ReferenceValueOptions rvo)
		{
			// Only the row changes here; the InternedClassInfo keeps its old option until
			// applyUpdates runs, so Cancel discards edits made since the last Apply.
			theItem.Tag = rvo;
			theItem.SubItems[1].Text = RVOHelper.convertToString(rvo, 
				projectType == ProjectType.JavaToDotNet);
			theItem.ForeColor = RVOHelper.color (rvo);
		}

		private void byValueFieldsButton_Click(object sender, System.EventArgs e)
		{
			IEnumerator items = classListView.SelectedItems.GetEnumerator();
			ListViewItem item;
			while (items.MoveNext())
			{
				item = (ListViewItem)items.Current;
				updateItem(item, ReferenceValueOptions.MarshalByValueFields);
			}

		}

		private void byValueJavaBeansButton_Click(object sender, System.EventArgs e)
		{
			IEnumerator items = classListView.SelectedItems.GetEnumerator();
			ListViewItem item;
			while (items.MoveNext())
			{
				item = (ListViewItem)items.Current;
				updateItem (item, ReferenceValueOptions.MarshalByValueJavaBeans);
			}

		}

		private void applyButton_Click(object sender, System.EventArgs e)
		{
			applyUpdates();
		}

		/// <summary>
		/// Checks every row, not only the selected ones, against the stored option. Only classes
		/// whose option differs are written and have their tree node recolored, so a second Apply
		/// with no new edits writes nothing. Apply writes straight into the caller's objects, so a
		/// later Cancel does not undo it.
		/// </summary>
		internal void applyUpdates()
		{
			IEnumerator items = classListView.Items.GetEnumerator();
			ListViewItem item;
			ReferenceValueOptions option;
			TreeNode node;
			InternedClassInfo classInfo;
			while (items.MoveNext())
			{
				item = (ListViewItem)items.Current;
				option = (ReferenceValueOptions)item.Tag;
				node = (TreeNode)classRefValueInfo[item.Text];
				classInfo = (InternedClassInfo)node.Tag;
				// Check to see if the option is different from what is listed in the
				//  classRefValueInfo
				if (option != classInfo.referenceOrValue)
				{
					IsChanged = true;
					classInfo.referenceOrValue = option;
					node.ForeColor = RVOHelper.color (option);
				}

			}
		}
		private void okButton_Click(object sender, System.EventArgs e)
		{
			// The updates are applied first; the button's OK DialogResult then closes the dialog.
			applyUpdates();
		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void classListView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// Clicking the current sort column flips its order; clicking another column makes it
			// the sort column, ascending.
			if (e.Column == lvwColumnSorter.SortColumn) 
			{
				// Reverse the current sort direction for this column
				if (lvwColumnSorter.Order == SortOrder.Ascending) 
				{
					lvwColumnSorter.Order = SortOrder.Descending;
				} 
				else 
				{
					lvwColumnSorter.Order = SortOrder.Ascending;
				}
			}
			else 
			{
				// Set the column number that is to be sorted; default to ascending
				lvwColumnSorter.SortColumn = e.Column;
				lvwColumnSorter.Order = SortOrder.Ascending;
			}

			// Perform the sort
			classListView.Sort();
		}

		private void classListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ArrayList selectedClasses = new ArrayList();
			IEnumerator selectedItems = classListView.SelectedItems.GetEnumerator();
			while (selectedItems.MoveNext())
			{
				selectedClasses.Add(((ListViewItem)selectedItems.Current).Text);
			}
			// When all selected classes are mappable, only Reference and Value (mapped) are
			// offered.
			if (areAllMappable (selectedClasses))
			{
				// Then make it so that by value you can only select byValueMapped
				byReferenceButton.Enabled = true;
				byValueMappedButton.Enabled = true;
				byValueJavaBeansButton.Enabled = false;
				byValueFieldsButton.Enabled = false;
				return;
			}
			// Unmappable classes never get Value (mapped). JavaBeans needs DotNetToJava and no
			// selected enum, and any selected enum also disables Reference and public fields,
			// leaving all four buttons off.
			if (areAllUnmappable(selectedClasses))
			{
				// Check to see if there are any enumerations among the selected
				bool isEnum = oneIsEnum (selectedClasses);
				// Then make it so that you can't select byValueMapped
				byValueMappedButton.Enabled = false;
				if (projectType == ProjectType.DotNetToJava)
				{
					if (isEnum)
						byValueJavaBeansButton.Enabled = false;
					else
						byValueJavaBeansButton.Enabled = true;
				}
				else
					byValueJavaBeansButton.Enabled = false;

				if (isEnum)
				{
					byReferenceButton.Enabled = false;
					byValueFieldsButton.Enabled = false;
				}
				else
				{
					byReferenceButton.Enabled = true;
					byValueFieldsButton.Enabled = true;
				}
			}
			else
			{
				// A mix of mappable and unmappable classes allows only Reference, and not even
				// that if an enum is selected.
				byReferenceButton.Enabled = !oneIsEnum(selectedClasses);
				byValueMappedButton.Enabled = false;
				byValueJavaBeansButton.Enabled = false;
				byValueFieldsButton.Enabled = false;
			}

		}

		/// <summary>
		/// Returns true at the first name found in enumClasses; an empty list gives false.
		/// </summary>
		private bool oneIsEnum(ArrayList classNames)
		{
			IEnumerator classEnum = classNames.GetEnumerator();
			while (classEnum.MoveNext())
			{
				if (enumClasses.Contains ((string)classEnum.Current))
					return true;
			}
			return false;
		}

		private void byValueMappedButton_Click(object sender, System.EventArgs e)
		{
			IEnumerator items = classListView.SelectedItems.GetEnumerator();
			ListViewItem item;
			while (items.MoveNext())
			{
				item = (ListViewItem)items.Current;
				updateItem (item, ReferenceValueOptions.MarshalByValueMapped);
			}
		}
	}
}
