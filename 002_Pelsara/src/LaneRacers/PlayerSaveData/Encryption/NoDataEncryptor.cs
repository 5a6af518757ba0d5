/*
 * Pass-through IDataEncryptor: both methods return their input unchanged, so the stored text is
 * kept exactly as given.
 */
namespace Pelsara.LaneRacers.PlayerSaveData.Encryption
{
    public class NoDataEncryptor : IDataEncryptor
    {
        public string EncryptString(string unEncryptedData)
        {
            return unEncryptedData;
        }

        public string DecryptString(string encryptedData)
        {
            return encryptedData;
        }
    }
}
