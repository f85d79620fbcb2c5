using System;

namespace UniDataIntegrationHub.Shared.DataIO
{
    /// <summary>
    /// Represents the data sending role of a property within a module.
    /// When it converted to int, the corresponding value of the enum will change
    /// None => 0
    /// MtDView => 1
    /// SeqView=>2
    /// Plugin =>4
    /// DeviceStatus =>8
    /// ViewItem =>16
    /// All the status are combined,when the values are calculated:
    /// MtDView + SeqView => 3
    /// MtDView + SeqView + Plugin => 7
    /// When this value is used, BitWise add and extract are the calculation fomula for the algirithm
    /// </summary>
    [Flags]
    public enum DataPositionType
    {
        ///<summary>This data is not for any view</summary>
        None = 0,
        ///<summary>This data also for MTView</summary>
        MtdView = 1,
        ///<summary>This data also for SequenceView</summary>
        SeqView = 2,
        ///<summary>This data is also for Plugin</summary>
        Plugin = 4,

        /// <summary>
        /// Bit 3. Combine flags with bitwise OR; for example, MtdView | DeviceStatus is 9.
        /// </summary>
        DeviceStatus = 8,

        /// <summary>
        /// Bit 4. With every flag set the value is 31; a further flag would need 32.
        /// </summary>
        ViewItem = 16
    }
}
