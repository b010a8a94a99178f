/*
 * Holds the data edited in the device's offline session: the physical block, fixed-size arrays of
 * AI function blocks and temperature transducer blocks, a channel assignment, and a command that
 * copies one channel's settings to others. Initialize stores the dataset session manager that the
 * command handler later uses. Decorate runs the base decoration, tags each block's tree node with
 * its Obtanor context values, and wires the command to its handler. The explicit
 * IChannelDuplicatorContainer members expose the same blocks to ChannelDuplicator.
 */
using System;
using System.Collections;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;

using RalveZo.DeviceModel.DataObjects;

using PhysicalBlockOffline = RalveZo.DeviceModel.DataObjects.PhysicalBlockOffline;

namespace RalveZo.DeviceModel.Structure
{
    /// <summary>
    /// Implements IChannelDuplicatorContainer so ChannelDuplicator can reach the blocks through the
    /// interface members at the end of the class.
    /// </summary>
    public class SystemOfflineSession : ObtanorOfflineSessionBase, IChannelDuplicatorContainer
    {
        #region Member Variables

        /// <summary>
        /// Set in Initialize and checked for null there. The command handler reads its
        /// SessionManager to test the frozen state and passes it on to ChannelDuplicator.
        /// </summary>
        private IDatasetSessionManager _sessionManager;

        #endregion

        #region Data to be edited in offline session

        public PhysicalBlockOffline PhysicalBlock;

        /// <summary>
        /// The array sizes come from the attribute constants. Decorate walks the arrays by Length,
        /// so the slot numbers follow whatever sizes these constants give.
        /// </summary>
        [DataObjectContainerArray(RalveZoConst.AIFunctionBlockCount)]
        public AIFunctionBlockOfflineSession[] AIFunctionBlock;

        [DataObjectContainerArray(RalveZoConst.TempTransducerBlockCount)]
        public TempTransducerBlockOffline[] TempTransducerBlock;

        public ChannelAssignment ChannelAssignment;

        #endregion To be edited in offline session

        #region Commands

        /// <summary>
        /// Executing this command raises ExecuteCommandEvent, which Decorate routes to
        /// DuplicateChannels_ExecuteCommandEvent.
        /// </summary>
        [ConstantLabel("RalveZo.DeviceModel.Strings", "DuplicateChannels.Label", "31c17ca9-a6d9-4bfd-9ddc-ebe918dc84da", "Synchronize Channels...", "Label of command which copies the settings of one channel to one or more other channels")]
        [DAWritable]
        [NoConstraints]
        public CommandDataObject DuplicateChannels;

        #endregion


        #region Construction

        public SystemOfflineSession() { }

        public override void Initialize(System.Collections.IDictionary initData)
        {
            base.Initialize(initData);

            // The as cast gives null when the "SessionManager" entry is absent or has another
            // type, and the DbC check that follows rejects that case.
            _sessionManager = initData["SessionManager"] as IDatasetSessionManager;
            DbC.RequireMemberNotNull(this, _sessionManager);
        }

        /// <summary>
        /// Slot layout for Obtanor access: the physical block is slot 0, AI blocks are slots 1 to
        /// 8, and transducer blocks are slots 9 to 16. For example, AIFunctionBlock[2] is slot 3
        /// and TempTransducerBlock[2] is slot 11. Every block shares index offset 16. The base
        /// Decorate runs first, which is assumed to create the blocks and their tree nodes used
        /// here.
        /// </summary>
        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            base.Decorate(name, forceInternal, initializationFinished, isSession);

            PhysicalBlock.Treenode.SetContext("ObtanorIndexOffset", 16);
            PhysicalBlock.Treenode.SetContext("ObtanorSlot", 0);
            for (int i = 0; i < AIFunctionBlock.Length; i++)
            {
                AIFunctionBlock[i].Treenode.SetContext("ObtanorIndexOffset", 16);
                AIFunctionBlock[i].Treenode.SetContext("ObtanorSlot", i + 1);
            }

            for (int i = 0; i < TempTransducerBlock.Length; i++)
            {
                TempTransducerBlock[i].Treenode.SetContext("ObtanorIndexOffset", 16);
                TempTransducerBlock[i].Treenode.SetContext("ObtanorSlot", i + 9);
            }

            // Subscribed only after the base Decorate and the slot tagging, so the handler runs
            // against a session whose blocks are already set up.
            DuplicateChannels.ExecuteCommandEvent += new EventHandler<PrireLin.Frameworks.DataObjects.CommandExecutionEventArgs>(DuplicateChannels_ExecuteCommandEvent);

        }

        #endregion

        void DuplicateChannels_ExecuteCommandEvent(object sender, PrireLin.Frameworks.DataObjects.CommandExecutionEventArgs e)
        {
            // Copying is refused on a frozen session; the assertion runs before ChannelDuplicator
            // touches any block.
            DbC.Assert(this, !_sessionManager.SessionManager.Frozen, "Command can only be applied on a non-frozen session.");
            // Passing this lets ChannelDuplicator read and write the channel blocks through the
            // IChannelDuplicatorContainer members.
            ChannelDuplicator.ExecuteOffline(e.Command, this, _sessionManager);

        }

        #region IChannelDuplicatorContainer Members

        PhysicalBlockOffline IChannelDuplicatorContainer.PhysicalBlock
        {
            get { return this.PhysicalBlock; }
        }

        /// <summary>
        /// Returning the AIFunctionBlockOfflineSession[] as AIFunctionBlockOffline[] uses array
        /// covariance. Storing an element that is not an AIFunctionBlockOfflineSession through this
        /// view throws ArrayTypeMismatchException.
        /// </summary>
        AIFunctionBlockOffline[] IChannelDuplicatorContainer.AIFunctionBlock
        {
            get { return this.AIFunctionBlock; }
        }

        TempTransducerBlockOffline[] IChannelDuplicatorContainer.TempTransducerBlock
        {
            get { return this.TempTransducerBlock; }
        }

        #endregion
}
}
