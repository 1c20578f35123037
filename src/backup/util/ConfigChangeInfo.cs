using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace backup.util
{
    /// <summary>
    /// 配置修改信息
    /// </summary>
    public class ConfigChangeInfo
    {
        //修改的对象
        [JsonProperty]
        private List<List<Object>> ccList = new List<List<Object>>();

        /// <summary>
        /// 变更类别 0：修改；1：新增
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 修改变更的索引
        /// </summary>
        public int Index { get; set; }

        public List<int> Indexes { get; set; }

        /// <summary>
        /// 添加内容变更
        /// </summary>
        /// <param name="propName"></param>
        /// <param name="newValue"></param>
        public void addChangeContent(String propName, object newValue)
        {
            // Each entry is a two-element list of property name then new value. Call order is
            // kept, and repeated names are not merged.
            ccList.Add(new List<object>() { propName, newValue});
        }

        /// <summary>
        /// 返回变更内容
        /// </summary>
        /// <returns></returns>
        public List<List<Object>> getChangeContentList()
        {
            // Returns the live list, not a copy, so edits by the caller change this object.
            return this.ccList;
        }
    }
}
