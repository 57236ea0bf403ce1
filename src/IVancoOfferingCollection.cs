/*
 * Public contract for a collection of VancoOffering items, pairing indexed access by position with
 * a Current, MoveNext and Reset cursor.
 */
namespace BririMex
{
    public interface IVancoOfferingCollection
    {

        #region "Functions and Subroutines"

        void Add(WELVANIXExtensions.VancoOffering obj);
        void Clear();
        int Count();
        object Current { get; }
        System.Collections.ArrayList GetEnumerator();
        WELVANIXExtensions.VancoOffering Item(int intPos);
        bool MoveNext();
        void Reset();

        #endregion

    }

}
