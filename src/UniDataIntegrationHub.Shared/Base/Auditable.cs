using System;

namespace UniDataIntegrationHub.Shared.Base
{
    /// <summary>
    /// Represents an object that contains audit information, tracking creation and modification details.
    /// </summary>
    public class Auditable : ID
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Auditable"/> class with default values.
        /// </summary>
        public Auditable()
        {
            // DateTime.Now is read twice, so CreatedAt and LastModified can differ by a few ticks.
            // Both are local time, not UTC. CreatedAt has no setter, so it keeps the moment this
            // object was constructed.
            CreatedAt = DateTime.Now;
            LastModified = DateTime.Now;
        }

        /// <summary>
        /// Gets the date and time when the object was created.
        /// </summary>
        public DateTime CreatedAt { get;}

        /// <summary>
        /// Gets or sets the date and time when the object was last modified.
        /// </summary>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Gets or sets the username of the person who created the object.
        /// </summary>
        public string CreatedBy { get; set; }

        /// <summary>
        /// Gets or sets the username of the person who last modified the object.
        /// </summary>
        public string LastModifiedBy { get; set; }
    }
}
