/*
 * Calls an action once for every index tuple of an array of any rank. ArrayTraverse advances the
 * tuple like an odometer, with the first dimension changing fastest; for a 2×2 array the order is
 * [0,0], [1,0], [0,1], [1,1].
 */
namespace System.ArrayExtensions
{
    public static class ArrayExtensions
    {
        public static void ForEach(this Array array, Action<Array, int[]> action)
        {
            // An empty array returns before traversal, because the first action call would
            // otherwise use an index that does not exist.
            if (array.LongLength == 0)
                return;
            ArrayTraverse walker = new ArrayTraverse(array);
            // The same Position array is passed on each call and then mutated, so an action that
            // keeps the array must copy it.
            do
                action(array, walker.Position);
            while (walker.Step());
        }
    }

    internal class ArrayTraverse
    {
        public int[] Position;
        private int[] maxLengths;

        public ArrayTraverse(Array array)
        {
            maxLengths = new int[array.Rank];
            for (int i = 0; i < array.Rank; ++i)
            {
                maxLengths[i] = array.GetLength(i) - 1;
            }
            Position = new int[array.Rank];
        }

        public bool Step()
        {
            for (int i = 0; i < Position.Length; ++i)
            {
                if (Position[i] < maxLengths[i])
                {
                    Position[i]++;
                    for (int j = 0; j < i; j++)
                    {
                        Position[j] = 0;
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
