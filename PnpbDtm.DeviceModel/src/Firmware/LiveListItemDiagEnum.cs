using System;
using PrireLin.Infrastructure.Helper;


namespace PnpbDtm.DeviceModel.Firmware
{
    /// <summary>
    /// Live-list status of one slave, made of state bits and not of diagnoses; several bits can be
    /// set at once.
    /// </summary>
    [Flags]
    public enum LiveListItemDiagEnum : UInt32
    {
        /// <summary>
        /// No state is known for the slave.
        /// </summary>
        None         = (UInt32)0x00,

        /// <summary>
        /// Diagnosis: Not a diagnosis - State of knowledge about a slave
        /// Always set as it is a configured slave
        /// </summary>
        FAP_SLAVE_STATE_CONFIGURED         = (UInt32)0x0001,

        /// <summary>
        /// Diagnosis: Not a diagnosis - State of knowledge about a slave
        /// Alive means that the gateway does cyclic data exchange or exchanged data at least once
        /// </summary>
        FAP_SLAVE_STATE_ALIVE              = (UInt32)0x0002,

        /// <summary>
        /// Diagnosis: Not a diagnosis - State of knowledge about a slave
        /// A input process data structure already written at least once. For e.g. FF DI blocks, this bit is not set if you have only written OUT=FaultSafe, OUT=Last, i. e. no new data
        /// </summary>
        FAP_SLAVE_STATE_INDX               = (UInt32)0x0004,

        /// <summary>
        /// Diagnosis: Not a diagnosis - State of knowledge about a slave
        /// A configuration of the live list item exists, but the slave cannot work because of configuration fault(s). See below bits for actual fault reason
        /// </summary>
        FAP_SLAVE_STATE_CFGFAULT           = (UInt32)0x0008,

        /// <summary>
        /// Diagnosis: Not a diagnosis - State of knowledge about a slave
        /// OBTANOR only: Parameter fault occurred although parameter length and contents are OK
        /// </summary>
        FAP_SLAVE_STATE_OBTANOR_PRM_FAULT = (UInt32)0x0010,

        /// <summary>
        /// Diagnosis: Not a diagnosis - State of knowledge about a slave
        /// OBTANOR only: Bus diagnosis on master contains diag bits set > an entry like "Maintenance required" is created in the Logbook, i. e. Logbook:9040 - Maintenance required in live list item 6
        /// </summary>
        FAP_SLAVE_STATE_DIAG_SEVERITY_FAULT          = (UInt32)0x0020,

        /// <summary>
        /// Diagnosis: Not a diagnosis - State of knowledge about a slave
        /// PROFINET IO only: Parameter fault occurred although parameter length and contents are OK
        /// </summary>
        FAP_SLAVE_STATE_PNIO_PARAM_FAULT   = (UInt32)0x0040,

        /// <summary>
        /// Diagnosis: Not a diagnosis - State of knowledge about a slave
        /// FF H1 only: H1 device is in ring, WDT_Receipt >= 3 (default is 3, configurable on H1 master side)
        /// </summary>
        FAP_SLAVE_STATE_PA_MASTER_IN_RING  = (UInt32)0x0080,

        /// <summary>
        /// Diagnosis: Not a diagnosis - State of knowledge about a slave
        /// FF H1 only: H1 device is not in ring, WDT_Receipt == 0, e.g. caused by missing or broken cable between gateway and device
        /// </summary>
        FAP_SLAVE_STATE_PA_MASTER_OUT_OF_RING  = (UInt32)0x0100,

        /// <summary>
        /// Diagnosis: Not a diagnosis - State of knowledge about a slave
        /// OBTANOR only: Bus diagnosis on master contains diag bits set > an entry like "Maintenance required" is created in the Logbook, i. e. Logbook:9040 - Maintenance required in live list item 6
        /// </summary>
        FAP_SLAVE_STATE_DIAG_SEVERITY_MR  = (UInt32)0x0200,

        /// <summary>
        /// Diagnosis: Not a diagnosis - State of knowledge about a slave
        /// OBTANOR only: Bus diagnosis on master contains diag bits set > an entry like "Maintenance required" is created in the Logbook, i. e. Logbook:9040 - Maintenance required in live list item 6
        /// </summary>
        FAP_SLAVE_STATE_DIAG_SEVERITY_MD  = (UInt32)0x0400,

        /// <summary>
        /// Diagnosis: Not a diagnosis - State of knowledge about a slave
        /// OBTANOR only: Bus diagnosis on master contains no diag bits set > maximum severity is "No detailed information available (optional)"
        /// </summary>
        FAP_SLAVE_STATE_DIAG_SEVERITY_NO_INFO  = (UInt32)0x0800,

        /// <summary>
        /// Bits the code treats as meaningful for a slave: configured, alive, and in or out of the
        /// ring. For example, a value of 0x0103 passes the mask unchanged, while 0x0010 masks to
        /// None.
        /// </summary>
        ApplicableMask     = FAP_SLAVE_STATE_CONFIGURED 
                           | FAP_SLAVE_STATE_ALIVE      
                           | FAP_SLAVE_STATE_PA_MASTER_IN_RING
                           | FAP_SLAVE_STATE_PA_MASTER_OUT_OF_RING
    }

}
