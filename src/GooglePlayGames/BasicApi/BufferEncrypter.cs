/*
 * Declares a callback type that maps a byte buffer to a new one, with a bool choosing encryption.
 */
namespace GooglePlayGames.BasicApi
{
	public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);
}
