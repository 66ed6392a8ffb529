using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace com.renrador.alvaDex
{
	/// <summary>
	/// A BELTATRAProxy project, kept in a .beltatra file: the project type, the classpath
	/// (or assembly list), the strong naming options and the two trees of the editor.
	/// </summary>
	[Serializable]
	public class ProjectDocument
	{
		private ProjectType projType;
		private ClassPath classpath;
		private StrongNamingOptions snOptions = new StrongNamingOptions();
		private ArrayList environmentInfo = new ArrayList();
		private ArrayList proxyInfo = new ArrayList();
		private string buildName;
		/// <summary>
		/// Not written to the file; restore and saveAs set it from the file used.
		/// </summary>
		[NonSerialized]
		private string filePath;

		public ProjectDocument()
		{
		}

		/// <summary>
		/// Reads a project file.  A file that is not a project gives a SerializationException.
		/// </summary>
		public static ProjectDocument restore(string file)
		{
			ProjectDocument project;
			using (FileStream stream = File.OpenRead(file))
			{
				try
				{
					// The binder limits which types the stream may create. as turns a graph with
					// another root type into null.
					project = new BinaryFormatter { Binder = new ProjectBinder() }.Deserialize(stream) as ProjectDocument;
				}
				catch (Exception e) when (!(e is SerializationException || e is FileLoadException))
				{
					throw new SerializationException(e.Message, e);
				}
			}
			if (project == null)
			{
				throw new SerializationException(file + " is not a BELTATRAProxy project");
			}
			// The classpath is stored relative to the file's folder and is made absolute again
			// against the full path.
			project.filePath = Path.GetFullPath(file);
			if (project.classpath != null)
			{
				project.classpath = project.classpath.derelativize(project.filePath);
			}
			return project;
		}

		/// <summary>
		/// Reads only the types a project holds: this tool's and jnbpcommon's, and the values and lists they keep.
		/// </summary>
		private class ProjectBinder : SerializationBinder
		{
			/// <summary>
			/// Arrays are judged by their element type. Only types from this assembly or Signing's
			/// assembly are allowed, plus primitives, enums, string, object, ArrayList and
			/// Hashtable. Anything else, or a name that does not resolve, throws.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName);
				Type element = type != null && type.IsArray ? type.GetElementType() : type;
				if (element == null || !(element.Assembly == typeof(ProjectDocument).Assembly || element.Assembly == typeof(com.renrador.jnbproxy.Signing).Assembly
					|| element.IsPrimitive || element.IsEnum || element == typeof(string) || element == typeof(object) || element == typeof(ArrayList) || element == typeof(Hashtable)))
				{
					throw new SerializationException(typeName + " is not a type of a BELTATRAProxy project");
				}
				return type;
			}
		}

		public void save()
		{
			// Needs a prior restore or saveAs; with filePath null, Path.GetFullPath throws.
			saveAs(filePath);
		}

		/// <summary>
		/// Writes the project to file, with the classpath relative to the file's folder.
		/// </summary>
		public void saveAs(string file)
		{
			file = Path.GetFullPath(file);
			// The relative classpath is in place only while serializing. finally puts the absolute
			// one back even if writing fails, so the open project keeps working.
			ClassPath absoluteClasspath = classpath;
			if (classpath != null)
			{
				classpath = classpath.relativize(file);
			}
			try
			{
				using (FileStream stream = File.Create(file))
				{
					new BinaryFormatter().Serialize(stream, this);
				}
			}
			finally
			{
				classpath = absoluteClasspath;
			}
			// Set only after a successful write.
			filePath = file;
		}

		public ProjectType ProjType
		{
			get { return projType; }
			set { projType = value; }
		}

		/// <summary>
		/// The file name without its extension; null until the project is saved.
		/// </summary>
		public string ProjectName
		{
			// For example, demo.beltatra gives demo.
			get { return filePath == null ? null : Path.GetFileNameWithoutExtension(filePath); }
		}

		public string BuildName
		{
			get { return buildName; }
			set { buildName = value; }
		}

		public string FilePath
		{
			get { return filePath; }
		}

		public ArrayList EnvironmentInfo
		{
			get { return environmentInfo; }
			set { environmentInfo = value; }
		}

		public ArrayList ProxyInfo
		{
			get { return proxyInfo; }
			set { proxyInfo = value; }
		}

		public ClassPath Classpath
		{
			get { return classpath; }
			set { classpath = value; }
		}

		public StrongNamingOptions SNOptions
		{
			// No setter, so callers change the options in place.
			get { return snOptions; }
		}

		/// <summary>
		/// .NET-to-Java projects read their classes through the Java side.
		/// </summary>
		public bool needJavaSide()
		{
			return projType == ProjectType.DotNetToJava;
		}
	}
}
