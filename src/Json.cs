using System.Collections.Generic;

namespace valrevo.util
{
    /// <summary>
    /// 基于字典结构的JSON结构类型
    /// </summary>
    public class JSONObject : Dictionary<string, object> { }

    /// <summary>
    /// 基于数组结构的JSON结构类型
    /// </summary>
    public class JSONArray : List<object> { }
}
