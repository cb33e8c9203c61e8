// Stand-in for the licence-key decoder of System.DataAccessLayer, which is not part of this code.
// No licence key can be decoded here: every call is refused.
namespace System.DataAccessLayer
{
    public class CryptorEngine
    {
        public static string Decrypt(string cipherText, bool useHashing)
        {
            throw new InvalidOperationException("Licence key refused: no key can be decoded here.");
        }
    }
}
