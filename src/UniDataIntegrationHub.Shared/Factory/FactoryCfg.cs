/*
 * Builds a configuration from a list of factories, each holding a list of items that carry any
 * entity object; factories and items both start active.
 */
using System.Collections.Generic;

namespace UniDataIntegrationHub.Shared.Factory
{
    public class FactoryCfg
    {
        public List<FactoryInfo> FactoryInfos { get; set; }
    }
    public class FactoryInfo
    {
        public FactoryInfo()
        {
            IsActive = true;
        }
        public string FactoryName { get; set; }
        public string Description { get; set; }
        public List<FactoryItem> FactoryItems { get; set; }
        public bool IsActive { get; set; }
    }

    public class FactoryItem
    {
        public FactoryItem()
        {
            IsActive = true;
        }
        public bool IsActive { get; set; }

        public string FactoryItemName { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Typed as object, so readers must cast it back to whatever concrete type was stored.
        /// </summary>
        public object FactoryItemEntity { get; set; }
    }
}
