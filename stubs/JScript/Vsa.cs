// Stand-in for Microsoft.Vsa (Microsoft.Vsa.dll): the item interfaces and enums that a script
// engine's reference list is built with.
namespace Microsoft.Vsa
{
    public enum VsaItemType
    {
        Reference
    }

    public enum VsaItemFlag
    {
        None
    }

    public interface IVsaItem
    {
    }

    /// <summary>
    /// Setting AssemblyName makes the assembly's types visible to the engine's imports.
    /// </summary>
    public interface IVsaReferenceItem : IVsaItem
    {
        string AssemblyName { get; set; }
    }

    public interface IVsaItems
    {
        IVsaItem CreateItem(string name, VsaItemType itemType, VsaItemFlag itemFlag);
    }
}
