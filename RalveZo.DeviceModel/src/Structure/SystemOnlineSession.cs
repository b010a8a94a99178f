/*
 * Holds the device's online session model: a physical block, arrays of AI function blocks and
 * temperature transducer blocks, and a command that copies one channel's settings to others.
 * Initialize takes the session manager, explicit communication server and sequence domain from the
 * init data, and the command handler relies on them. Decorate tags every block's tree node with an
 * index offset and a slot, then subscribes the handler, which runs a ChannelDuplicator online
 * sequence against this object. The same blocks are also exposed through
 * IChannelDuplicatorContainer under their offline base types.
 */
namespace RalveZo.DeviceModel.Structure
{
    using System;
    using PrireLin.Frameworks.DataObjects;
    using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
    using PrireLin.Frameworks.DataObjects.Communication;
    using PrireLin.Frameworks.DataObjects.DataObjects.ConstraintsAndDependencies;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.DesignByContract;
    using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
    using RalveZo.DeviceModel.DataObjects;
    using PhysicalBlockOffline = RalveZo.DeviceModel.DataObjects.PhysicalBlockOffline;

    public class SystemOnlineSession : ObtanorOnlineSessionBase, IChannelDuplicatorContainer
    {
        #region Member variables

        /// <summary>
        /// These fields are set in Initialize and read by the command handler, so Initialize must
        /// run before the command fires.
        /// </summary>
        private IDatasetSessionManager _sessionManager;
        private IExplicitDataObjectCommunicationServer _explicitCommServer;
        /// <summary>
        /// Names the domain for each new SequenceContext. It is not null-checked, so a missing
        /// entry leaves it null.
        /// </summary>
        private string _sequenceDomain;

        #endregion

        #region Member parameters

        #region PhysicalBlock

        public PhysicalBlockOnlineSession PhysicalBlock;

        #endregion

        #region AIFunctionBlock

        [DataObjectContainerArray(
                RalveZoConst.AIFunctionBlockCount)]
        public AIFunctionBlockOnlineSession[] AIFunctionBlock;

        #endregion

        #region TempTransducerBlock

        [DataObjectContainerArray(
                RalveZoConst.TempTransducerBlockCount)]
        public TempTransducerBlockOnline[] TempTransducerBlock;

        #endregion

        #region DuplicateChannels

        /// <summary>
        /// Command to copy the settings of the current channel to other channels.
        /// </summary>
        /// <remarks>
        /// Copies the settings of the current channel to one or more other channels.
        /// </remarks>
        [DAWritable]
        [NoConstraints]
        [ConstantLabel(
            "RalveZo.DeviceModel.Strings",
            "DuplicateChannels.Label",
            "35088751-37aa-4b3f-9b01-4638a1ec14a8",
            "Synchronize Channels...",
            "Label of command which copies the settings of one channel to one or more other channels")]
        public CommandDataObject DuplicateChannels;

        #endregion

        #endregion

        #region IDataObject Implementation

        /// <summary>
        /// Initialization method that has to be called each time the device is connected/regained communication with the device.
        /// </summary>
        public override void Initialize(System.Collections.IDictionary initData)
        {
            base.Initialize(initData);

            // The as casts turn a value of another type into null instead of throwing, and the
            // checks below then reject a null manager or server.
            _sessionManager = initData["SessionManager"] as IDatasetSessionManager;
            _explicitCommServer = initData["ExplicitDataObjectCommunicationServer"] as IExplicitDataObjectCommunicationServer;
            _sequenceDomain = initData["SequenceDomain"] as string;

            DbC.RequireMemberNotNull(this, _sessionManager);
            DbC.RequireMemberNotNull(this, _explicitCommServer);
        }

        /// <summary>
        /// Initialization method that causes the <see cref="PrireLin.Frameworks.DataObjects.IDataObject"/> object to
        /// decorate all subordinated <see cref="PrireLin.Frameworks.DataObjects.IDataObject"/> objects
        /// </summary>
        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            base.Decorate(name, forceInternal, initializationFinished, isSession);

            // Every block gets index offset 16, and the physical block takes slot 0, ahead of all
            // channel blocks.
            this.PhysicalBlock.Treenode.SetContext("ObtanorIndexOffset", 16);
            this.PhysicalBlock.Treenode.SetContext("ObtanorSlot", 0);

            for (int i = 0; i < this.AIFunctionBlock.Length; ++i)
            {
                this.AIFunctionBlock[i].Treenode.SetContext("ObtanorIndexOffset", 16);
                // AI function blocks take slots from 1 upward. For example, AIFunctionBlock[0] is
                // slot 1 and AIFunctionBlock[2] is slot 3.
                this.AIFunctionBlock[i].Treenode.SetContext("ObtanorSlot", i + 1);
            }

            for (int i = 0; i < this.TempTransducerBlock.Length; ++i)
            {
                this.TempTransducerBlock[i].Treenode.SetContext("ObtanorIndexOffset", 16);
                // Transducer blocks start at slot 9, so TempTransducerBlock[0] is slot 9 and
                // TempTransducerBlock[1] is slot 10.
                this.TempTransducerBlock[i].Treenode.SetContext("ObtanorSlot", i + 9);
            }

            // Each Decorate call adds one more subscription, so a repeated call would run the
            // duplication once per subscription.
            DuplicateChannels.ExecuteCommandEvent += new EventHandler<CommandExecutionEventArgs>(DuplicateChannels_ExecuteCommandEvent);
        }
        #endregion

        #region DuplicateChannels Command Execution

        private void DuplicateChannels_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            DbC.Assert(this, !_sessionManager.SessionManager.Frozen, "Command can only be applied on a frozen session.");

            // A fresh duplicator and context are created for each command run, so no sequence
            // state carries over between runs.
            var duplicator = new ChannelDuplicator();
            var context = new SequenceContext(_sequenceDomain);

            duplicator.Sequence_ExecuteOnline(context, e.Command, this, _explicitCommServer);
        }

        #endregion

        #region IChannelDuplicatorContainer implementation

        /// <summary>
        /// These explicit implementations hand the session-typed blocks to the duplicator under
        /// their offline base types. The arrays are converted by reference, so the duplicator works
        /// on these same instances.
        /// </summary>
        PhysicalBlockOffline IChannelDuplicatorContainer.PhysicalBlock { get { return this.PhysicalBlock; } }
        AIFunctionBlockOffline[] IChannelDuplicatorContainer.AIFunctionBlock { get { return this.AIFunctionBlock; } }
        TempTransducerBlockOffline[] IChannelDuplicatorContainer.TempTransducerBlock { get { return this.TempTransducerBlock; } }

        #endregion
    }
}
