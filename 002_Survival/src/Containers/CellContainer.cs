namespace Containers
{
    /// <summary>
    /// The storage a cell belongs to, as the selection filters see it.
    /// </summary>
    public class CellContainer
    {
        public IStorage Storage { get; private set; }

        public CellContainer(IStorage storage)
        {
            Storage = storage;
        }
    }
}
