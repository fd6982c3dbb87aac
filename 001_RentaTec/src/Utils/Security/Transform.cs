using System;
using System.Text;
using System.Security.Cryptography;
using System.Numerics;
using Android.Util;
using System.Security;

namespace RentaTec.Utils.Security
{
	public static class Transform
	{
		/// <summary>
		/// To Base64 String
		/// </summary>
		/// <param name='str'>
		/// String.
		/// </param>
		public static string ToBase64 (this byte[] str)
		{
			return Convert.ToBase64String (str);
		}
		
		/// <summary>
		/// From Base64 String to byte[]
		/// </summary>
		/// <param name='str'>
		/// Text.
		/// </param>
		public static byte[] FromBase64 (this string str)
		{
			return Convert.FromBase64String (str);
		}
		
		/// <summary>
		/// Transform to MD5
		/// </summary>
		public static byte[] ToMD5 (string str)
		{
			return MD5.Create().ComputeHash (Encoding.ASCII.GetBytes (str));
		}

		public static byte[] ToMD5 (byte[] bytes)
		{
			return MD5.Create ().ComputeHash (bytes);
		}
		
		/// <summary>
		/// Private the specified str.
		/// </summary>
		/// <param name='str'>
		/// String.
		/// </param>
		[SecurityCriticalAttribute]
		public static BigInteger Private (string str)
		{
			var md5 = ToMD5 (str);
			return BigInteger.Parse (Hexa(Hexa (md5)));
		}
		
		/// <summary>
		/// Secret the specified key.
		/// </summary>
		/// <param name='key'>
		/// Key.
		/// </param>
		public static byte[] Secret (string key)
		{
			var str = ToMD5 (key);
			return Encoding.ASCII.GetBytes (Hexa(str).Substring(0,16));
		}
		
		/// <summary>
		/// Password the specified userName and password.
		/// </summary>
		/// <param name='userName'>
		/// User name.
		/// </param>
		/// <param name='password'>
		/// Password.
		/// </param>
		public static string Password (string userName, string password)
		{
			var sb = new StringBuilder(password);
			sb.Append ("PASSWORD_SALT_PLACEHOLDER");
			sb.Append (userName);
			var md5 = ToMD5 (sb.ToString ());
			var hexa = Hexa (md5);
			md5 = ToMD5 (hexa);
			return Hexa (md5);
		}
		
		/// <summary>
		/// We don't want make tow hexa - password just one
		/// </summary>
		/// <param name='userName'>
		/// User name.
		/// </param>
		/// <param name='password'>
		/// Password.
		/// </param>
		public static string PasswordToSave (string userName, string password)
		{
			var sb = new StringBuilder(password);
			sb.Append ("PASSWORD_SALT_PLACEHOLDER");
			sb.Append (userName);
			var md5 = ToMD5 (sb.ToString ());
			return Hexa (md5);
		}
		
		/// <summary>
		/// Hashes the saved password once more for the login.
		/// </summary>
		public static string PasswordForLogin (string savedPassword)
		{
			var md5 = ToMD5 (savedPassword); // Take the saved User's password and calculate md5
			return Hexa (md5); //make hex and return
		}
		
		/// <summary>
		/// For random username
		/// </summary>
		public static string GenerateGuid ()
		{
			var guid = Guid.NewGuid ().ToString ("N");
			var md5 = ToMD5 (guid);
			return Hexa (md5).Substring (0,12);
		}
		
		/// <summary>
		/// To Hexa
		/// </summary>
		/// <param name='convert'>
		/// Convert.
		/// </param>
		public static string Hexa (byte[] convert)
		{
			StringBuilder sb = new StringBuilder ();
			foreach (byte b in convert) {
				sb.Append (b.ToString ("x2"));
			}
			return sb.ToString ();
		}
		
		/// <summary>
		/// Hexas the specified str.
		/// </summary>
		/// <param name='str'>
		/// String.
		/// </param>
		public static string Hexa (string str)
		{
			var sb = new StringBuilder ();
			foreach (char c in str) {
				sb.Append (((byte)c).ToString ("x2"));
			}
			return sb.ToString ();
		}
		
		/// <summary>
		/// Url the specified messageId, url, sessionId, and password.
		/// </summary>
		/// <param name='messageId'>
		/// Message Id.
		/// </param>
		/// <param name='password'>
		/// User Password.
		/// </param>
		/// <param name='url'>
		/// Web Url.
		/// </param>
		/// <param name='sessionId'>
		/// Web SessionId.
		/// </param>
		public static string Url (string messageId, string url, string sessionId, string password)
		{
			var md5 = Hexa (ToMD5 (Hexa (ToMD5 (messageId))));
			return md5 + "/" + url + "/" + password + "/" + sessionId;
		}
	}
}
