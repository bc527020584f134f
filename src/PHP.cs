/*
 * Mirrors PHP's time() for .NET callers.
 */
using System;

namespace valrevo.util
{
    public class PHP
    {
        public PHP()
        { 
        
        }
        
            public static long Time()
            {
                // Only Ticks are compared, so this date's unspecified Kind does not matter against
                // UtcNow.
                DateTime d = new System.DateTime(1970, 1, 1);
                // Whole seconds since 1970-01-01 UTC.
                return (DateTime.UtcNow.Ticks - d.Ticks) / TimeSpan.TicksPerSecond;
            }

    }
}
