namespace Adm2.Services.Application.Topology
{
    /// <summary>
    /// The kinds of child component that a topology component can be asked to add.
    /// </summary>
    public enum EnumFcdChildDescription
    {
        Adm,
        Port
    }
}
