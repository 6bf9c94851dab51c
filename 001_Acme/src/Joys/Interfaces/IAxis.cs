/*
 * A single float axis value, with Set writing it and Value reading it.
 */
namespace Acme.Joys.Interfaces
{
    public interface IAxis
    {
        float Value { get; }
        void Set(float value);
    }
}
