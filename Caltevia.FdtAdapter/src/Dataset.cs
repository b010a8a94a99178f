using System;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.BasicDataObjects.Framework.Publishing;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;

using PrireLin.Services.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.FdtParametersAdapter.Obtanor;

using Caltevia.DeviceModel;
using Caltevia.DeviceModel.DataObjects;

namespace Caltevia.FdtAdapter
{
    #region Dataset

    public class Dataset : TransactionalDataObjectContainerDatasetBase
    {
        public Dataset() :
                base ( new CalteviaFdtAdapterDataset() )
        { }

        public new CalteviaFdtAdapterDataset DataObjectContainer
        {
            get
            {
                return base.DataObjectContainer as CalteviaFdtAdapterDataset;
            }
        }
    }

    #endregion

    #region CalteviaFdtAdapterDataset

    /// <summary>
    /// The Obtanor slave data of the Caltevia device: the twelve cyclic slots of the device model's channel
    /// assignment (slots 1-4 the DO blocks, 5-12 the DI blocks), the diagnosis mode (user parameters), the device
    /// mode and the ident number selection (the ident number of the standard parameters).
    /// </summary>
    public class CalteviaFdtAdapterDataset : ObtanorSlaveWithProcessChannelsDataset
    {
        [DataObjectContainerArray ( CalteviaConst.ChannelCount )]
        public CalteviaSlot[] Slot;

        /// <summary>Condensed diagnosis by default, as the device model's channel assignment.</summary>
        [Persistent]
        [I32Default ( (int)ECondensedStatusDiag.CondensedDiagnosis )]
        public I32DataObject DiagnosisMode;

        /// <summary>Valve coupler by default, as the device model's channel assignment.</summary>
        [Persistent]
        [I32Default ( (int)ECalteviaMode.VC )]
        public I32DataObject CalteviaMode;

        /// <summary>The device's own ident number by default, as the device model's channel assignment.</summary>
        [Persistent]
        [I32Default ( (int)EIdentNumber.CALTEVIA )]
        public I32DataObject IdentNumberSelector;

        public override void DecorationFinished ()
        {
            // The valve coupler's slots 1-4 start with its DO module, as the device model's channel assignment.
            for ( int i = 0; i < CalteviaConst.DOFunctionBlockCount; i++ ) {
                I32Value doModule = new I32Value ( (int)ESlotModule.Do_SpRbCb );
                Slot[i].PluggedModule.DefaultValue = doModule;
                Slot[i].PluggedModule.InitialVariantValue = doModule;
            }

            // Diagnosis mode (user parameters) and ident number (standard parameters) are part of the slave bus
            // parameter set.
            DiagnosisMode.AddListeningSubscriber ( new SyncMethodSubscriber ( DiagnosisModeChanged ) );
            IdentNumberSelector.AddListeningSubscriber ( new SyncMethodSubscriber ( IdentNumberChanged ) );

            base.DecorationFinished ();
        }

        private void DiagnosisModeChanged ( object sender, IBasicPublishingReasons reason, object argument )
        {
            if ( reason.ValueChanged )
                UpdateSlaveBusParameterSet ();
        }

        /// <summary>The standard parameters are built anew, since they hold the ident number.</summary>
        private void IdentNumberChanged ( object sender, IBasicPublishingReasons reason, object argument )
        {
            if ( reason.ValueChanged )
                UpdateSlaveBusParameterSet ( true );
        }

        #region Obtanor station

        /// <summary>
        /// The ident number of the selection (EIdentNumber's labels): the profile numbers of the valve coupler and
        /// of the sensor input, the older devices' numbers, else (the device's own and "Automatic") 0x0F8B.
        /// </summary>
        protected override ushort IdentNumber
        {
            get
            {
                switch ( (EIdentNumber)IdentNumberSelector.Value ) {
                    case EIdentNumber.Profile_VC: return 0x9733;
                    case EIdentNumber.Profile_BI: return 0x972B;
                    case EIdentNumber.FD0_VC: return 0x0841;
                    case EIdentNumber.FD0_BI: return 0x0461;
                    default: return 0x0F8B;
                }
            }
        }

        protected override byte[] UserPrm
        {
            get
            {
                byte[] userPrmStructure = new byte[ ObtanorTypes.CondStatusUserPrmStructure.Length ];
                ObtanorTypes.CondStatusUserPrmStructure.CopyTo ( userPrmStructure, 0 );

                // Byte 4 carries the condensed diagnosis flag.
                userPrmStructure [ 4 ] = ( DiagnosisMode.Value == (int)ECondensedStatusDiag.CondensedDiagnosis ) ?
                        (byte) 1 : (byte) 0;

                return userPrmStructure;
            }
        }

        protected override ObtanorDeviceSlotBase[] DeviceSlots
        {
            get { return Slot; }
        }

        protected override string DeviceAbbr { get { return "CALTEVIA"; } }

        #endregion
    }

    #endregion

    #region CalteviaSlot

    public class CalteviaSlot : ObtanorDeviceSlotBase
    {
        public override void Decorate ( string name )
        {
            base.Decorate ( name );

            PluggedModule.DefaultValue = new I32Value ( (int)ESlotModule.EmptyModule );
            PluggedModule.InitialVariantValue = new I32Value ( (int)ESlotModule.EmptyModule );
        }

        /// <summary>The counter inputs, which are not PA profile blocks.</summary>
        protected override ObtanorTypes.PAFunctionBlock GetCustomFunctionBlock ( uint functionBlockID )
        {
            if ( functionBlockID == CalteviaConst.CounterInputFunctionBlock_Id )
                return CalteviaConst.CounterInputFunctionBlock;
            if ( functionBlockID == CalteviaConst.CounterInputResetFunctionBlock_Id )
                return CalteviaConst.CounterInputResetFunctionBlock;
            return null;
        }

        /// <summary>The device's modules in the order of ESlotModule's list.</summary>
        private static readonly ESlotModule[] Modules = {
            ESlotModule.EmptyModule, ESlotModule.Di, ESlotModule.Ai_Short, ESlotModule.Ai_Long, ESlotModule.Ci, ESlotModule.Ci_Reset,
            ESlotModule.Do_Sp, ESlotModule.Do_SpRb, ESlotModule.Do_SpCb, ESlotModule.Do_SpRbCb, ESlotModule.Do_RinRout,
            ESlotModule.Do_RinRoutCb, ESlotModule.Do_SpRbRinRoutCb };

        /// <summary>
        /// The module's number in the device's module list (ESlotModule's order, from 1).
        /// </summary>
        protected override uint FunctionBlock2GsdModuleReference ( ObtanorTypes.PAFunctionBlock functionBlock )
        {
            int index = Array.IndexOf ( Modules, (ESlotModule)functionBlock.Identifier );
            if ( index < 0 )
                DbC.Fail ( typeof ( CalteviaSlot ), "Unknown Function Block ID!" );

            return (uint)( index + 1 );
        }
    }

    #endregion
}
