namespace BrinoLin.Services.Application.UserInteraction.ProgressInformationService
{
    using System;
    using System.Collections;

    using BrinoLin.BasicDataTypes;

    /// <summary>
    /// Defines a handle to the progress instance.
    /// </summary>
    [Serializable]
    public class ProgressInformationHandle : CustomHashDataServiceParameterBase
    {
        #region Fields

        /// <summary>
        /// Identifies the progress instance and is its only hash field, so two handles with equal
        /// names hash alike.
        /// </summary>
        public readonly LocalizedStringValue Name;

        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressInformationHandle"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public ProgressInformationHandle(LocalizedStringValue name)
        {
            Name = name;
        }
        #endregion

        #region Public functions

        public override string ToString()
        {
            // Shows the default text of the name; a null name throws here.
            return Name.DefaultText;
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            // Equality data comes from the name alone.
            customHashFields.Add(Name);
        }
        
        #endregion

    }
}
