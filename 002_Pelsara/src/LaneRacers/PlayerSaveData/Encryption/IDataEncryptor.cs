/*
 * Encrypts and decrypts strings for player save data.
 */
namespace Pelsara.LaneRacers.PlayerSaveData.Encryption
{
	public interface IDataEncryptor
	{
		string EncryptString(string unEncryptedData);

		string DecryptString(string encryptedData);
	}
}
