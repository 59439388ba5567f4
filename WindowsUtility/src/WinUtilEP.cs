/*
 * Reads and writes named values under HKEY_LOCAL_MACHINE\Software\Ixnorel\Limnor. Instance methods
 * use a section subkey named at construction, and the static methods use the base key itself. Each
 * getter opens the key read-only, reads one value and closes the key. When the key is absent or
 * the read throws, it returns a default. Setters open the key for writing, create it when opening
 * fails, and let write errors reach the caller. No call order is needed, and instances share
 * nothing but the base path constant.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace WindowsUtility
{
    public class WinUtilEP
    {
        /// <summary>
        /// RegKey repeats this literal rather than using the constant, so both must change
        /// together.
        /// </summary>
        private const string KEY_Limnor = "Software\\Ixnorel\\Limnor";

        protected string sKey = "Key1";
        /// <summary>
        /// Since this is the only constructor, key always replaces the default and becomes the last
        /// path segment of every instance read and write.
        /// </summary>
        public WinUtilEP(string key)
        {
            sKey = key;
        }

        protected string RegKey
        {
            get
            {
                // Section key is a subkey of KEY_Limnor, e.g. sKey "Key1" gives
                // "Software\Ixnorel\Limnor\Key1".
                return "Software\\Ixnorel\\Limnor\\" + sKey;
            }
        }

        public string GetRegValueString(string name)
        {
            string val = "";
            string k = RegKey;
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(k, false);
                if (key != null)
                {
                    // A missing value makes GetValue return null, so ToString throws; the catch
                    // then leaves val as "".
                    val = key.GetValue(name).ToString();
                }
            }
            catch
            {
                key = null;
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
            return val;
        }

        public int GetRegValueInt(string name)
        {
            int val = 0;
            string k = RegKey;
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(k, false);
                if (key != null)
                {
                    object o = key.GetValue(name);
                    if (o != null)
                    {
                        // Convert.ToInt32 accepts both a stored DWORD and a numeric string, e.g.
                        // "42" gives 42. A string such as "abc" throws FormatException, which the
                        // catch turns into 0.
                        val = Convert.ToInt32(o);
                    }
                }
            }
            catch
            {
                key = null;
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
            return val;
        }
        public bool GetRegValueBool(string name)
        {
            bool val = false;
            string k = RegKey;
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(k, false);
                if (key != null)
                {
                    object o = key.GetValue(name);
                    // o is null when the value is absent, and its conversion is left to
                    // WinUtil.ToBool. Only a missing key or a thrown exception yields false
                    // directly.
                    val = WinUtil.ToBool(o);
                }
            }
            catch
            {
                key = null;
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
            return val;
        }

        public DateTime GetRegValueDateTime(string name)
        {
            object v = null;
            string k = RegKey;
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(k, false);
                if (key != null)
                {
                    v = key.GetValue(name);
                }
            }
            catch
            {
                key = null;
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
            // Conversion runs after the key is closed and outside the try. v is null when the key
            // or value is absent, and any exception from WinUtil.ToDateTime reaches the caller.
            return WinUtil.ToDateTime(v);
        }

        public void SetRegValue(string name, object val)
        {
            string k = RegKey;
            Microsoft.Win32.RegistryKey key;
            try
            {
                // A failed writable open is swallowed so that creating the key is tried next.
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(k, true);
            }
            catch
            {
                key = null;
            }
            if (key == null)
            {
                // CreateSubKey also makes missing parent keys along the path; exceptions from it
                // or from SetValue are not caught.
                key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(k);
            }
            // SetValue picks the registry value kind from val's runtime type, e.g. an int is
            // stored as a DWORD and a string as a string.
            key.SetValue(name, val);
            key.Close();
        }

        /// <summary>
        /// Static counterpart of GetRegValueString that reads the base key directly, so no section
        /// or instance is needed.
        /// </summary>
        public static string GetBaseRegValueString(string name)
        {
            string val = "";
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(KEY_Limnor, false);
                if (key != null)
                {
                    val = key.GetValue(name).ToString();
                }
            }
            catch
            {
                key = null;
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
            return val;
        }
        /// <summary>
        /// Static counterpart of SetRegValue for the base key, with the same open-or-create steps.
        /// </summary>
        public static void SetBaseRegValue(string name, object val)
        {
            Microsoft.Win32.RegistryKey key;
            try
            {
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(KEY_Limnor, true);
            }
            catch
            {
                key = null;
            }
            if (key == null)
            {
                key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(KEY_Limnor);
            }
            key.SetValue(name, val);
            key.Close();
        }
    }
}
