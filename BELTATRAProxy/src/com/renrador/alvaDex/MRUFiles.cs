using System;
using System.Collections;
using System.IO;
using System.Security;
using System.Windows.Forms;
using Microsoft.Win32;

namespace com.renrador.alvaDex
{
	/// <summary>
	/// The recently used project files, newest first, kept in the registry beside the
	/// other settings; shown in File -> Recent Projects and in the launch dialog.
	/// </summary>
	public class MRUFiles
	{
		private const string MRUKEYNAME = "SOFTWARE\\RenraDor\\RenraDorPro\\V4.1\\RecentProjects";
		private const string FILESNAME = "files";
		private const int MAXFILES = 6;		// as many as the launch dialog's list shows

		private ArrayList files = new ArrayList();
		private MainForm mainForm;
		private MenuItem recentProjectsMenu;

		public MRUFiles()
		{
			RegistryKey regKey = openKey();
			if (regKey != null)
			{
				// Only a multi-string value is taken. A missing value or a value of any other kind
				// leaves the list empty.
				string[] saved = regKey.GetValue(FILESNAME) as string[];
				regKey.Close();
				if (saved != null)
				{
					files.AddRange(saved);
				}
			}
		}

		/// <summary>
		/// The parameterless constructor leaves the menu null, so fillMenu does nothing for that
		/// instance.
		/// </summary>
		public MRUFiles(MainForm mainForm, MenuItem recentProjectsMenu) : this()
		{
			this.mainForm = mainForm;
			this.recentProjectsMenu = recentProjectsMenu;
			fillMenu();
		}

		public string this[int index]
		{
			get { return (string)files[index]; }
		}

		public int Length
		{
			get { return files.Count; }
		}

		/// <summary>
		/// Puts file at the top of the list, in the registry and in the menu.
		/// </summary>
		public void add(string file)
		{
			// The full path makes a relative and an absolute name for the same file count as one
			// entry. Remove compares the strings exactly, including case.
			file = Path.GetFullPath(file);
			files.Remove(file);
			files.Insert(0, file);
			if (files.Count > MAXFILES)
			{
				// With 6 files, adding a new one makes 7, and the oldest is dropped.
				files.RemoveRange(MAXFILES, files.Count - MAXFILES);
			}
			RegistryKey regKey = openKey();
			if (regKey != null)
			{
				try
				{
					regKey.SetValue(FILESNAME, (string[])files.ToArray(typeof(string)));
				}
				catch (UnauthorizedAccessException)
				{
					// opened read-only: the list lasts for this session only
				}
				regKey.Close();
			}
			fillMenu();
		}

		private static RegistryKey openKey()
		{
			try
			{
				com.renrador.jnbcore.RegistryHelper.checkMigration();
				return Registry.CurrentUser.CreateSubKey(MRUKEYNAME);
			}
			catch (UnauthorizedAccessException)
			{
				// Without write access the key is opened read-only; it is null when the key does
				// not exist yet.
				return Registry.CurrentUser.OpenSubKey(MRUKEYNAME);
			}
			catch (SecurityException)
			{
				return null;
			}
		}

		// One item per file, "&1 name\tpath": MainForm.recentProjectsListMenu_Click opens the path after the tab.
		// With no files the menu keeps its disabled "None" item.
		private void fillMenu()
		{
			if (recentProjectsMenu == null || files.Count == 0)
			{
				return;
			}
			// Clearing also removes the disabled "None" item, which does not come back while files
			// remain.
			recentProjectsMenu.MenuItems.Clear();
			for (int i = 0; i < files.Count; i++)
			{
				string file = (string)files[i];
				// The "&" makes the digits 1 to 6 keyboard accelerators.
				string text = "&" + (i + 1) + " " + Path.GetFileNameWithoutExtension(file) + "\t" + file;
				recentProjectsMenu.MenuItems.Add(new MenuItem(text, new EventHandler(mainForm.recentProjectsListMenu_Click)));
			}
		}
	}
}
