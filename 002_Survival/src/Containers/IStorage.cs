namespace Containers
{
    /// <summary>
    /// A row of cells; the Uid's first dot-separated part names its kind, as "Input" in "Input.7".
    /// </summary>
    public interface IStorage
    {
        string Uid { get; }
        Cell[] Cells { get; }
        int Length { get; }
    }
}
