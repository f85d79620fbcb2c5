using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace UniDataIntegrationHub.Shared.Alert
{
    /// <summary>
    /// Mutable definition of an alert type. The id is fixed at construction, and the validity
    /// window and deletability get non-default starting values.
    /// </summary>
    public class AlertType
    {
        public AlertType()
        {
            // Every construction yields a fresh id, and the property exposes no setter.
            AlertTypeId = Guid.NewGuid();
            // MinValue and MaxValue leave the window open at both ends, so a new type is in effect
            // at any date until narrowed.
            EffectiveDate = DateTime.MinValue;
            ExpiryDate = DateTime.MaxValue;
            // New types can be deleted unless this is cleared.
            IsDeletable = true;
        }
        public Guid AlertTypeId { get; }

        public string AlertTypeName { get; set; }
        /// <summary>
        /// Detailed description of the alarm type
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Whether the alarm type is currently active
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets the severity level of this data alert using the AlertSeverity enum.
        /// </summary>
        public AlertSeverity Severity { get; set; }

        /// <summary>
        /// Gets or sets the date and time when the object was created.
        /// </summary>
        public DateTime CreatedAt { get; set; }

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

        public bool IsDeletable { get; set; }

        public DateTime EffectiveDate { get; set; }
        public DateTime ExpiryDate { get; set; }
    }
}
