namespace BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService
{
    /// <summary>
    /// Names the control (class and assembly) that shows the user interface of an application module.
    /// </summary>
    public interface IControlFactory
    {
        /// <summary>
        /// Full name of the control class.
        /// </summary>
        string GetControlClass();

        /// <summary>
        /// Assembly that holds the control class.
        /// </summary>
        string GetControlAssembly();
    }
}
