// Stand-in for System.Management's WMI search where Windows is missing: it answers
// `select ... from win32_service where name = '...'` from WinService's state file (see ServiceTable).
using WinService;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string _query;

        public ManagementObjectSearcher(string query)
        {
            _query = query;
        }

        public ManagementObjectCollection Get()
        {
            ManagementObjectCollection result = new ManagementObjectCollection();
            Match match = Regex.Match(_query, @"from\s+win32_service\s+where\s+name\s*=\s*'((?:[^'\\]|\\.)*)'", RegexOptions.IgnoreCase);
            string[] row = match.Success ? ServiceTable.Find(Regex.Replace(match.Groups[1].Value, @"\\(.)", "$1")) : null;
            if (row != null)
            {
                ManagementObject service = new ManagementObject();
                service["Name"] = row[0];
                service["PathName"] = row[1];
                result.Add(service);
            }
            return result;
        }

        /// <summary>
        /// Nothing to release: the stand-in holds no WMI connection.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : List<ManagementObject>, IDisposable
    {
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Property values by name, in any case, as WMI gives them.
    /// </summary>
    public class ManagementObject : Dictionary<string, object>
    {
        public ManagementObject() : base(StringComparer.OrdinalIgnoreCase)
        {
        }
    }
}
