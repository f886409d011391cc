/*
 * Joins URL and path parts and formats byte counts for the patcher's status texts.
 */
using System;

namespace MGPatcherClient.Core
{
    public class MGUtils
    {
        public static string PathCombine(string path1, string path2)
        {
            // ("srv", "/p.zip") gives "srv/p.zip"; if either part is empty, both adjustments are
            // skipped.
            if (path1.Length > 0 && path2.Length > 0)
            {
                if (path1[path1.Length - 1] != '/') path1 += "/";
                if (path2[0] == '/') path2 = path2.Remove(0, 1);
            }
            return path1 + path2;
        }

        public static string HumanReadableSizeFormat(long bytes)
        {
            String[] sizeSufix = { "B", "KB", "MB", "GB", "TB", "PB" };
            int order = 0;
            // 1536 bytes gives order 1, size 1.5 and "1.50 KB"; 0 bytes stays at order 0 and
            // prints ".00 B".
            if (bytes > 0)
                order = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));

            double size = Math.Round(bytes / Math.Pow(1024, order), 2);
            return String.Format("{0:#.00}", size) + " " + sizeSufix[order];
        }
    }
}
