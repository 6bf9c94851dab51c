// Stand-in for Zenject's ModestTree.Assert.
using Zenject;

namespace ModestTree
{
    public static class Assert
    {
        public static void That(bool condition, string message, params object[] args)
        {
            if (!condition)
            {
                throw new ZenjectException(args.Length > 0 ? string.Format(message, args) : message);
            }
        }
    }
}
