using System;


/// <summary>
/// 제너릭 튜플객체 제공
/// </summary>
namespace PelbeLor.Library
{
    /// <summary>
    /// <T1, T2, T3>
    /// </summary>
    public class Tuple<T1, T2, T3>
    {
        /// <summary>
        /// Internal, so only code in this assembly can create a tuple.
        /// </summary>
        internal Tuple(T1 first, T2 second, T3 third)
        {
            First = first;
            Second = second;
            Third = third;
        }

        /// <summary>
        /// Private setters keep the values fixed for code outside the class.
        /// </summary>
        public T1 First { get; private set; }
        public T2 Second { get; private set; }
        public T3 Third { get; private set; }
    }
}
