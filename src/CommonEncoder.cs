/*
 * Static helpers for UTF-8 text, zlib buffers, AES-CBC and URL-safe base64.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Ionic.Zlib;

/// <summary>
/// 通信・ファイル用のエンコード処理 (UTF-8 / zlib / AES)
/// </summary>
public static class CommonEncoder
{
	public static byte[] utf2bin(string str)
	{
		return Encoding.UTF8.GetBytes(str);
	}

	public static string bin2utf(byte[] bin)
	{
		return Encoding.UTF8.GetString(bin);
	}

	/// <summary>zlib圧縮</summary>
	public static byte[] Compress(byte[] data)
	{
		return ZlibStream.CompressBuffer(data);
	}

	/// <summary>zlib展開 (不正なデータは ZlibException)</summary>
	public static byte[] Decompress(byte[] data)
	{
		return ZlibStream.UncompressBuffer(data);
	}

	/// <summary>
	/// AES-256-CBC / PKCS7。鍵は SHA-256(UTF-8(key))、IV は SHA-256(UTF-8(iv)) の先頭16バイト
	/// </summary>
	public static byte[] Encrypt(string key, string iv, byte[] data)
	{
		using (Aes aes = CreateAes(key, iv)) {
			// The IV set by CreateAes is passed in explicitly, so the same key, iv and data always
			// give the same output.
			return aes.EncryptCbc(data, aes.IV);
		}
	}

	/// <summary>鍵違いは CryptographicException (まれにパディングが通れば展開で例外)</summary>
	public static byte[] Decrypt(string key, string iv, byte[] data)
	{
		using (Aes aes = CreateAes(key, iv)) {
			// Decrypting needs the same key and iv strings that were used to encrypt.
			return aes.DecryptCbc(data, aes.IV);
		}
	}

	private static Aes CreateAes(string key, string iv)
	{
		Aes aes = Aes.Create();
		// SHA-256 gives 32 bytes, which selects AES-256.
		aes.Key = SHA256.HashData(utf2bin(key));
		byte[] ivHash = SHA256.HashData(utf2bin(iv));
		// Resize cuts the 32-byte hash down to the 16-byte AES block size.
		Array.Resize(ref ivHash, 16);
		aes.IV = ivHash;
		return aes;
	}

	/// <summary>base64文字列をURL用に置換 ('+'→'-', '/'→'_', '='は残す)</summary>
	public static string base64UrlsafeEncode(string base64)
	{
		return base64.Replace('+', '-').Replace('/', '_');
	}
}
