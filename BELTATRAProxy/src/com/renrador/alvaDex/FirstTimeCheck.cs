/*
 * Detects whether a per-user registry value has ever been written and, on the first file dialog
 * passed in while it is missing, points that dialog at the user's documents folder and then writes
 * the value so later runs skip this step. The constructor must run first, because its CreateSubKey
 * call makes sure the key exists before checkFileDialog opens it for writing.
 */
using Microsoft.Win32;
using System.Windows.Forms;
using System;

namespace com.renrador.alvaDex {
  class FirstTimeCheck {
    private const String APPKEYNAME = @"SOFTWARE\RenraDor\RenraDorPro\V4.1";
    private const String HASUSEDNAME = "hasUsed";
    bool isFirstTime;

    public FirstTimeCheck() {
      RegistryKey regKey = Registry.CurrentUser.CreateSubKey(APPKEYNAME);

      object hasUsed = regKey.GetValue(HASUSEDNAME);

      if (hasUsed == null) {
	isFirstTime = true;
      }
      else {
	isFirstTime = false;
      }

      regKey.Close();
    }

    public void checkFileDialog(FileDialog fileDialog) {
      if (isFirstTime) {
	// Cleared before touching the registry so any later dialog in this run keeps its own
	// directory, even if the write below fails.
	isFirstTime = false;
	fileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
	RegistryKey regKey = Registry.CurrentUser.OpenSubKey(APPKEYNAME, true);
	regKey.SetValue(HASUSEDNAME, 1);
	regKey.Close();
      }
    }
  }
}
