// TEMPORARY compile skeleton of the program's own missing classes; replaced by branch gui.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using com.renrador.jnbproxy;

namespace com.renrador.alvaDex
{
	public enum ProjectType { DotNetToJava, JavaToDotNet }
	public enum MissingClassesType { Missing, missingClasses = Missing, eeClasses }
	public enum LaunchType { NewNetJava, NewJavaNet, OpenRecent, OpenExisting }
	public class ProjectDocument
	{
		public ProjectDocument() { }
		public static ProjectDocument restore(string file) { throw new NotImplementedException(); }
		public void save() { }
		public void saveAs(string file) { }
		public ProjectType ProjType { get; set; }
		public string ProjectName { get { return null; } }
		public string BuildName { get; set; }
		public string FilePath { get { return null; } }
		public ArrayList EnvironmentInfo { get; set; }
		public ArrayList ProxyInfo { get; set; }
		public ClassPath Classpath { get; set; }
		public StrongNamingOptions SNOptions { get { return null; } }
		public bool needJavaSide() { return false; }
	}
	public class MRUFiles
	{
		public MRUFiles() { }
		public MRUFiles(MainForm f, MenuItem m) { }
		public string this[int i] { get { return null; } }
		public int Length { get { return 0; } }
		public void add(string s) { }
	}
	public class JavaStarter
	{
		public static JavaStarter Instance = new JavaStarter();
		public void javaRestart(ProjectDocument p, EditorPanel e) { }
		public bool checkJavaStart(ProjectDocument p, EditorPanel e) { return false; }
		public void javaStop() { }
		public void killJavaSide() { }
		public void killPollingThreads() { }
	}
	public class PlatformInvokeKernel32 { public static bool FDriveReady(string d) { return false; } }
	public class RVOHelper { public static Color color(ReferenceValueOptions r) { return Color.Black; } public static string convertToString(ReferenceValueOptions r, bool j) { return null; } }
	public class NotGeneratedInfo { public static void show(ArrayList l) { } }
}
