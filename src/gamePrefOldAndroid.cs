using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Device preferences kept from the old Android build. Only the device id is still used, by
/// VelrinorBoard to name this player to the scores server.
/// </summary>
public static class gamePrefOldAndroid
{
	/// <summary>
	/// The same id on every start on this machine: a hash of the machine and user names, so
	/// nothing has to be stored.
	/// </summary>
	public static string getDeviceId () {
		byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
		return Convert.ToHexString(hash, 0, 16).ToLowerInvariant();
	}
}
