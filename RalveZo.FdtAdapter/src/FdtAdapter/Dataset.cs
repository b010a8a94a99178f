/*
 * Wraps a BravibexFdtAdapterDataset as the transactional data object container and exposes it with
 * its concrete type. The container holds eight BravibexSlot channels and a persistent
 * DiagnosisMode value, and supplies the station's ident number, watchdog factors, user parameter
 * bytes and slot list to its base class. A subscriber registered in DecorationFinished calls
 * UpdateSlaveBusParameterSet whenever DiagnosisMode's value changes, and UserPrm encodes the
 * current mode into byte 4. Each slot defaults its plugged module to CheckBackSignalsUps0_16Bit
 * and maps function block identifiers to GSD module references 1 to 3.
 */
using System;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.BasicDataObjects.Framework.Publishing;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;

using PrireLin.Services.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.FdtParametersAdapter.Obtanor;

namespace RalveZo.FdtAdapter
{
    #region Dataset class

    #region Dataset

    public class Dataset : TransactionalDataObjectContainerDatasetBase
    {
        /// <summary>
        /// The base receives this concrete container, which is what lets the cast in
        /// DataObjectContainer succeed for instances built by this constructor.
        /// </summary>
        public Dataset() : 
                base ( new BravibexFdtAdapterDataset() )
        { }

        /// <summary>
        /// Hides the base property with a typed one; the `as` cast yields null if the container
        /// were of any other type.
        /// </summary>
        public new BravibexFdtAdapterDataset DataObjectContainer
        {
            get
            {
                return base.DataObjectContainer as BravibexFdtAdapterDataset;
            }
        }
    }

    #endregion

    #region BravibexFdtAdapterDataset

    public class BravibexFdtAdapterDataset : ObtanorSlaveWithProcessChannelsDataset
    {
        /// <summary>
        /// Serves both as the persisted default and as the only value UserPrm treats as enabled.
        /// </summary>
        private const int DiagnosisEnabled = 1;

        /// <summary>
        /// Eight slots, matching the fixed loop bound used when building the adapter mapping table.
        /// </summary>
        [DataObjectContainerArray ( 8 )]
        public BravibexSlot[] Channel;

        #region Diagnosis Mode

        /// <summary>
        /// Diagnosis starts enabled (1) on a fresh dataset and the chosen value is persisted.
        /// </summary>
        [Persistent]
        [I32Default ( DiagnosisEnabled )]
        public I32DataObject DiagnosisMode;

        public override void DecorationFinished ()
        {
            DiagnosisMode.AddListeningSubscriber ( new SyncMethodSubscriber (
                                DiagnosisModeChanged ) );

            base.DecorationFinished ();
        }

        private void DiagnosisModeChanged ( object sender, IBasicPublishingReasons reason,
                                                object argument )
        {
            
            // Other publishing reasons are ignored, so only a real value change rebuilds the slave
            // bus parameter set.
            if ( reason.ValueChanged ) {
                
                UpdateSlaveBusParameterSet();
                
            }
        }

        #endregion

        #region Obtanor station

        protected override ushort IdentNumber { get { return 3721; } }

        protected override byte WatchdogFactor1 { get { return 100; } }

        protected override byte WatchdogFactor2 { get { return 10; } }

        protected override byte[] UserPrm
        {
            get
            {
                // Copies the shared template first so writing the diagnosis byte never alters
                // ObtanorTypes.CondStatusUserPrmStructure itself.
                byte[] userPrmStructure =
                        new byte[ ObtanorTypes.CondStatusUserPrmStructure.Length ];

                ObtanorTypes.CondStatusUserPrmStructure.CopyTo ( userPrmStructure, 0 );
                
                // Example: DiagnosisMode 1 gives byte 4 = 1; any other value, such as 0 or 2,
                // gives 0. The template must be at least five bytes long.
                userPrmStructure [ 4 ] = ( DiagnosisMode.Value == DiagnosisEnabled ) ? 
                        (byte) 1 : (byte) 0;

                return userPrmStructure;
            }
        }

        protected override ObtanorDeviceSlotBase[] DeviceSlots
        {
            get
            {
                // Returns the same Channel array, not a copy, typed as the base slot array.
                return Channel;
            }
        }

        protected override string DeviceAbbr { get { return "BRAVIBEX"; } }

        #endregion
    }

    #endregion

    #region BravibexSlot

    public class BravibexSlot : ObtanorDeviceSlotBase
    {
        #region IBasicDataObject implementation

        public override void Decorate ( string name )
        {
            base.Decorate( name );

            // Default and initial variant are set to the same identifier, so an unconfigured slot
            // reports the check-back module.
            PluggedModule.DefaultValue = 
                    new I32Value ( (int)ObtanorIdentifiers.CheckBackSignalsUps0_16Bit );

            PluggedModule.InitialVariantValue = 
                    new I32Value ( (int)ObtanorIdentifiers.CheckBackSignalsUps0_16Bit );
        }

        #endregion

        #region ObtanorSlot implementation

        protected override uint FunctionBlock2GsdModuleReference ( ObtanorTypes.PAFunctionBlock functionBlock )
        {
            // AI_FUBL maps to module 1, CheckBackSignalsUps0_16Bit to 2,
            // TemperatureBlockTransducer1Sensor to 3.
            switch ( functionBlock.Identifier ) {

                case (int) ObtanorIdentifiers.AI_FUBL :

                    return 1;

                case (int) ObtanorIdentifiers.CheckBackSignalsUps0_16Bit :

                    return 2;

               
               case (int) ObtanorIdentifiers.TemperatureBlockTransducer1Sensor :

                   return 3;

                default :

                    DbC.Fail ( typeof ( BravibexSlot ), "Unknown Function Block ID!" );
                    break;
            }

            // Reached only through the default branch, giving 0 for an unknown identifier if
            // DbC.Fail returns.
            return 0;
        }

        #endregion
    }

    #endregion

    #endregion
}
