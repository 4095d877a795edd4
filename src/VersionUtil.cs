/*
 * Parses a dotted version string and reports true when its third number exceeds zero.
 */
using System;

public class VersionUtil
{
    public VersionUtil()
    {
    }

    public static bool IsMaintananceVersion(string version)
    {
        Version v = new Version(version);

        // For example, "1.2.3" has Build 3, so true; "1.2" has Build -1, so false.
        if(v.Build > 0)
            return true;
        
        return false;
    }
}
