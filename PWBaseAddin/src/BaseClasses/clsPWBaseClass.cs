namespace PWBaseAddin.BaseClasses
{
    /// <summary>
    /// Base class of the add-in framework's data classes: IxmeLix5's descriptor base clsPWBaseCls
    /// (id, disposing) under the name the add-ins use.
    /// </summary>
    public class clsPWBaseClass : IxmeLix5.clsPWBaseCls
    {
        public clsPWBaseClass() : base()
        {
        }

        public clsPWBaseClass(string id) : base(id)
        {
        }
    }
}
