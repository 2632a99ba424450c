// Stand-in for the maker's library (Dorbevel): a pair of two values.
namespace Dorbevel.Logger.Objects
{
    /// <summary>
    /// Two values kept together (a class, so it can be compared with null).
    /// </summary>
    public class Pair<T1, T2>
    {
        public Pair(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }

        public T1 First { get; set; }

        public T2 Second { get; set; }
    }
}
