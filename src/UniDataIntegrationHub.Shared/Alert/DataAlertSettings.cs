using System;

namespace UniDataIntegrationHub.Shared.Alert
{
    /// <summary>
    /// Members are numbered 0 to 5 in rising severity, so integer comparison ranks them.
    /// NotSpecified is 0, which makes it the value of any severity that was never assigned.
    /// </summary>
    public enum AlertSeverity
    {
        /// <summary>
        /// No severity specified.
        /// </summary>
        NotSpecified,

        /// <summary>
        /// Informational alert with no immediate impact.
        /// </summary>
        Informational,

        /// <summary>
        /// Low severity alert indicating a minor issue.
        /// </summary>
        Low,

        /// <summary>
        /// Medium severity alert indicting a moderate issue.
        /// </summary>
        Medium,

        /// <summary>
        /// High severity alert indicating a significant issue.
        /// </summary>
        High,

        /// <summary>
        /// Critical severity alert indicating a severe issue requiring immediate attention.
        /// </summary>
        Critical
    }

    /// <summary>
    /// Plain settings holder with no constructor, so every member starts at its type default. Type,
    /// the condition and all contact strings are null. TriggerValue and RetryCount are 0, and
    /// Timeout is TimeSpan.Zero. TriggerTime, LastUpdated and EffectiveDate are DateTime.MinValue.
    /// IsActive is false, so a new instance is inactive until enabled. Email, PhoneNumber and
    /// Address are independent fields; nothing here ties them to NotificationMethod.
    /// </summary>
    public class DataAlertSettings
    {
        /// <summary>
        /// Gets or sets the name of the alert, used for identification.
        /// </summary>
        public string AlertName { get; set; }

        /// <summary>
        /// Gets or sets the description of the alert settings, providing details about the alert.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the type of the alert, represented by the AlertType class.
        /// </summary>
        public AlertType Type { get; set; }

        /// <summary>
        /// Gets or sets name of the data item that is used with the condition to trigger the alert.
        /// </summary>
        public string TriggerDataItemName { get; set; }
        /// <summary>
        /// Gets or sets the condition that must be met for the alert to trigger.
        /// </summary>
        public string TriggerCondition { get; set; }


        /// <summary>
        /// Gets or sets the value of trigger.
        /// </summary>
        public double TriggerValue { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether the alert is currently active.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets the DateTime which the data aquired to trigger the alterm.
        /// </summary>
        public DateTime TriggerTime { get; set; }
        /// <summary>
        /// Gets or sets the method by which notifications of this data alert should be delivered.
        /// </summary>
        public string NotificationMethod { get; set; }
        /// <summary>
        /// Gets or sets the recipient of notifications sent when this data alert is triggered.
        /// </summary>
        public string Recipient { get; set; }
        /// <summary>
        /// Gets or sets the email address used for notification if that is the selected notification method.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Gets or sets the phone number used for notification if that is the selected notification method.
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Gets or sets the physical or network address used for notification if required.
        /// </summary>
        public string Address { get; set; }


        /// <summary>
        /// Gets or sets the Last time the data modified 
        /// </summary>
        public DateTime LastUpdated { get; set; }

        /// <summary>
        /// Gets or sets the number of times the alert has retried to send a notification.
        /// </summary>
        public int RetryCount { get; set; }

        /// <summary>
        /// Gets or sets the effective date of the alert, indicating when this data alert settings take effect.
        /// </summary>
        public DateTime EffectiveDate { get; set; }

        /// <summary>
        /// Gets or sets the timeout period for the alert, specifying how long the alert should wait before escalating or closing.
        /// </summary>
        public TimeSpan Timeout { get; set; }

        /// <summary>
        /// Gets or sets a detailed description of the condition that triggers the alert.
        /// </summary>
        public string ConditionDescription { get; set; }

        /// <summary>
        /// Gets or sets the user group that is associated with receiving notifications for this alert.
        /// </summary>
        public string AssociatedUserGroup { get; set; }
    }
}
