namespace UniDataIntegrationHub.Shared.Base
{
    /// <summary>
    /// Represents a base entity object with identification and descriptive properties.
    /// </summary>
    public class EntityBase : Auditable
    {
        /// <summary>
        /// Gets or sets the name of the entity.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Get or set the Cfg property in which it may contain an object containing all the necessary properties needed to initialize the Entity.
        /// </summary>
        public InitCfg Cfg { get; set; }

        /// <summary>
        /// Gets or sets the description of the entity, providing additional information.
        /// </summary>
        public string Description { get; set; }


    }

    /// <summary>
    /// Initialization settings split into a system part and a user part.
    /// </summary>
    public class InitCfg
    {
        /// <summary>
        /// Typed as object. Consumers must know the concrete type to cast to, and either part may
        /// be null.
        /// </summary>
        public object SysCfg { get; set; }

        public object UsrCfg { get; set; }
    }
}
