// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Facts about the machine, read from the real machine.
    /// </summary>
    public static class SystemInfo
    {
        #region Properties
        /// <summary>
        /// A stable id: the SHA1 of the machine name and user name, as 40 lower-case hex digits.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        /// <summary>
        /// The machine's model: its OS architecture and machine name.
        /// </summary>
        public static string deviceModel
        {
            get { return RuntimeInformation.OSArchitecture + " " + Environment.MachineName; }
        }

        /// <summary>
        /// The operating system's description.
        /// </summary>
        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }

        /// <summary>
        /// Number of logical processors.
        /// </summary>
        public static int processorCount
        {
            get { return Environment.ProcessorCount; }
        }

        /// <summary>
        /// The processor architecture.
        /// </summary>
        public static string processorType
        {
            get { return RuntimeInformation.ProcessArchitecture.ToString(); }
        }

        /// <summary>
        /// Memory available to the process, in MB.
        /// </summary>
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024L * 1024L)); }
        }
        #endregion
    }
}
