/*
 * Internal contract for a cursor-style collection of VancoError items, with indexed Item and Count
 * alongside Current, MoveNext and Reset.
 */
namespace BririMex
{
    internal interface IVancoErrorCollection
    {

        #region "Functions and Subroutines"

        void Add(WELVANIXExtensions.VancoError obj);
        void Clear();
        int Count();
        object Current { get; }
        System.Collections.ArrayList GetEnumerator();
        WELVANIXExtensions.VancoError Item(int intPos);
        bool MoveNext();
        void Reset();

        #endregion

    }

}
