using System;
using Microsoft.Win32;

namespace Utility.ModifyRegistry
{
    /// <summary>
    /// Reads and writes string values of the key HKEY_LOCAL_MACHINE\SubKey.
    /// </summary>
    public class ModifyRegistry
    {
        public string SubKey { get; set; }

        /// <summary>
        /// Gives null when the value or its key is absent.
        /// </summary>
        public string Read(string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SubKey))
            {
                if (key == null)
                    return null;

                object value = key.GetValue(name);
                return value == null ? null : value.ToString();
            }
        }

        /// <summary>
        /// Creates the key when it is absent.
        /// </summary>
        public void Write(string name, object value)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SubKey))
            {
                key.SetValue(name, value);
            }
        }
    }
}
