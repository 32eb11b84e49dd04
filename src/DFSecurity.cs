/*
 * Hashes text as UTF-8 with MD5 and returns the 16-byte digest as 32 lowercase hex characters.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public class DFSecurity
{
	public static string MD5Hash(string text)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] Message = ue.GetBytes(text);

		MD5 Hasher = new MD5CryptoServiceProvider();
		byte[] HashValue = Hasher.ComputeHash(Message);

		String strHex = String.Empty;
		
		for (int i = 0; i < HashValue.Length; i++)
		{
			// Base 16 drops leading zeros, so padding turns byte 0x0A into "0a".
			strHex += System.Convert.ToString(HashValue[i], 16).PadLeft(2, '0');
		}
	    
		return strHex.PadLeft(32, '0');
	}
}
