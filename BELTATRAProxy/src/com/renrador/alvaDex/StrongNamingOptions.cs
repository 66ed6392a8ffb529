using System;
using System.Windows.Forms;
using com.renrador.jnbproxy;

namespace com.renrador.alvaDex  {
	[Serializable()]
	public class StrongNamingOptions {
		private bool doStrongNaming;
		private string versionNumber;
		private Signing signOptions;
		private string snKey;

		public bool DoStrongNaming {
			get { return doStrongNaming; }
			set { doStrongNaming = value; }
		}
		
		/// <summary>
		/// Read-only; only update() changes the version.
		/// </summary>
		public string VersionNumber {
			get { return versionNumber; }
		}

        public Signing SignOptions {
			get { return signOptions; }
			set { signOptions = value; }
        }

        public string SnKey
        {
            get { return snKey; }
            set { snKey = value; }
        }

		public StrongNamingOptions() {
			doStrongNaming = false;
			versionNumber = "0.0.0.0";
			signOptions = Signing.AssemblySigningDefault;			
			snKey = "";
		}

		// Update returns whether the user clicked OK in the dialog
		public bool update() {
			StrongNamingForm f = new StrongNamingForm(this);
			f.ShowDialog();
			if (f.DialogResult == DialogResult.OK) {
				doStrongNaming = f.DoStrongNaming;
				versionNumber = f.VersionNumber;
				signOptions = f.SignOptions;
				snKey = f.SnKeyName;
				f.Dispose();
				return true;
			}
			// The form is disposed on both paths; on the OK path this happens after its values are
			// read.
			f.Dispose();
			return false;
		}
	}
}
