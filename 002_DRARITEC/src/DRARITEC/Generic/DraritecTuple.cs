/*
 * Holds two or three values of any types in properties that are set once, through a constructor.
 * The static DraritecTuple class builds them with type inference, so callers need not spell out
 * the generic arguments. RandomUtils uses the two-item form to pair a value with its integer
 * weight.
 */
namespace DRARITEC.Generic
{
    public class DraritecTuple<T1, T2>
    {
        /// <summary>
        /// Leaves every item at its type's default, such as null for references and 0 for numbers;
        /// the private setters mean the values cannot change afterward.
        /// </summary>
        public DraritecTuple()
        {
            First = default(T1);
            Second = default(T2);
        }

        public DraritecTuple(T1 item1, T2 item2)
        {
            First = item1;
            Second = item2;
        }

        public T1 First { get; private set; }
        public T2 Second { get; private set; }
    }

    public class DraritecTuple<T1, T2, T3>
    {
        public DraritecTuple()
        {
            First = default(T1);
            Second = default(T2);
            Third = default(T3);
        }

        public DraritecTuple(T1 item1, T2 item2, T3 item3)
        {
            First = item1;
            Second = item2;
            Third = item3;
        }

        public T1 First { get; private set; }
        public T2 Second { get; private set; }
        public T3 Third { get; private set; }
    }

    public static class DraritecTuple
    {
        /// <summary>
        /// Types are inferred: New("a", 3) gives DraritecTuple&lt;string, int&gt;.
        /// </summary>
        public static DraritecTuple<T1, T2> New<T1, T2>(T1 item1, T2 item2)
        {
            return new DraritecTuple<T1, T2>( item1, item2 );
        }

        public static DraritecTuple<T1, T2, T3> New<T1, T2, T3>(T1 item1, T2 item2, T3 item3)
        {
            return new DraritecTuple<T1, T2, T3>(item1, item2, item3);
        }
    }
}
