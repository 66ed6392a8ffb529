/*
 * Holds enabled flags for toolbar buttons, menus and other buttons in three separate tables keyed
 * by name; each setter overwrites any earlier flag for that name.
 */
using System.Collections;
namespace com.renrador.alvaDex {
  public class GUISettings {
    Hashtable toolbarStatus;
    Hashtable menuStatus;
    Hashtable buttonStatus;

    public GUISettings() {
      toolbarStatus = new Hashtable();
      menuStatus = new Hashtable();
      buttonStatus = new Hashtable();
    }
    
    public void setToolbarButton(string buttonName, bool enabled) {
      toolbarStatus[buttonName] = enabled;
    }

    /// <summary>
    /// The stored object is unboxed, so asking for a name that was never set fails at the cast
    /// instead of returning false; getMenu behaves the same way.
    /// </summary>
    public bool getToolbarButton(string buttonName) {
      return (bool)toolbarStatus[buttonName];
    }

    public void setMenu(string name, bool enabled) {
      menuStatus[name] = enabled;
    }

    public bool getMenu(string name) {
      return (bool)menuStatus[name];
    }

    public void setButton(string name, bool enabled) {
      buttonStatus[name] = enabled;
    }

    /// <summary>
    /// A true argument is returned as-is without looking anything up; only a false argument falls
    /// through to the stored flag, so false plus an unset name fails the same way as the getters
    /// above.
    /// </summary>
    public bool getButton(string name, bool enabled) {
      if (enabled == false) {
	return (bool)buttonStatus[name];
      }
      else {
	return enabled;
      }
    }
  }
}
