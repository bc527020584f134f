/*
 * Merges source into target in place and returns the same target instance; on a key present in
 * both, target's existing value is kept and the source entry is skipped.
 */
using System.Collections.Generic;

namespace valrevo.util
{
    public class ColleHelper
    {
        /// <summary>
        /// 获取两个集合的并集
        /// </summary>
        public static Dictionary<string, bool> Union(Dictionary<string, bool> source, Dictionary<string, bool> target)
        {
            foreach (KeyValuePair<string, bool> kvp in source)
            {
                if (target.ContainsKey(kvp.Key))
                {
                    continue;
                }
                else
                    target.Add(kvp.Key, kvp.Value);
            }
            return target;
        }
    }
}
