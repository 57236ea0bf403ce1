/*
 * Contract for a code and message pair, both readable and writable.
 */
namespace BririMex
{
    internal interface IVancoError
    {
        string ErrorCode { get; set; }
        string ErrorMessage { get; set; }
    }
}
