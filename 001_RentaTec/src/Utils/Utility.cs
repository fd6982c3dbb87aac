using System;
using System.Text.RegularExpressions;
using System.Linq;
using System.IO;
using RentaTec.DataLayer;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Text;
using Android.Text.Style;

namespace RentaTec.Utils
{
	public static class Utility
	{
		public enum FilterType
		{
			Inbox,
			SecureBag,
			Contacts,
			Settings,

			All = Inbox,
			Contact = Inbox,
			Secure = SecureBag,
			Encrypt = SecureBag,
			InIndex = Contacts
		}

		public static class MessageType
		{
			public const CryptoMode Incoming = CryptoMode.None;
		}
		
		/// <summary>
		/// Trues the email validation according the regularExpression.
		/// </summary>
		/// <returns>
		/// The email validation.
		/// </returns>
		/// <param name='email'>
		/// If set to <c>true</c> email.
		/// </param>
		public static bool TrueEmailValidation (this string email)
		{
			var regexPatern = new Regex (@"\b([^0-9][a-zA-Z0-9]+)([\._-]?[a-zA-Z0-9]+)*@([a-zA-Z0-9]+)([\._-]?[a-zA-Z0-9]+)*([\.]{1}[a-zA-Z0-9]{2,})+\b");
			if (regexPatern.IsMatch (email)) {
				if (email.Contains (" ")) {
					return false;
				} else {
					return true;
				}
			} else {
				return false;
			}
		}
		
		/// <summary>
		/// Emails the validation without regular expression - for comfort
		/// </summary>
		/// <returns>
		/// The validation.
		/// </returns>
		/// <param name='email'>
		/// Email.
		/// </param>
		public static bool EmailValidation (this string email)
		{
			return true;
		}
		
		/// <summary>
		/// Times the validation.
		/// </summary>
		/// <returns>
		/// The validation.
		/// </returns>
		/// <param name='time'>
		/// Time.
		/// </param>
		public static bool TimeValidation (this string time)
		{
			Regex r = new Regex ("^([01][0-9]|2[0-3]):[0-5][0-9]$",RegexOptions.None);
			return r.IsMatch (time);
		}
		
		/// <summary>
		/// Determines if is directory the specified fileSystemInfo.
		/// </summary>
		/// <returns>
		/// <c>true</c> if is directory the specified fileSystemInfo; otherwise, <c>false</c>.
		/// </returns>
		/// <param name='fileSystemInfo'>
		/// File system info.
		/// </param>
		public static bool IsDirectory (this FileSystemInfo fileSystemInfo)
		{
			if (fileSystemInfo == null)
				return false;
			return ((fileSystemInfo.Attributes & FileAttributes.Directory) == FileAttributes.Directory);
		}
		
		/// <summary>
		/// Determines if is visible the specified fileSystemInfo.
		/// </summary>
		/// <returns>
		/// <c>true</c> if is visible the specified fileSystemInfo; otherwise, <c>false</c>.
		/// </returns>
		/// <param name='fileSystemInfo'>
		/// File system info.
		/// </param>
		public static bool IsVisible (this FileSystemInfo fileSystemInfo)
		{
			if (fileSystemInfo == null)
				return false;
			return !((fileSystemInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden);
		}
		
		/// <summary>
		/// Determines if is file the specified fileSystemInfo.
		/// </summary>
		/// <returns>
		/// <c>true</c> if is file the specified fileSystemInfo; otherwise, <c>false</c>.
		/// </returns>
		/// <param name='fileSystemInfo'>
		/// File system info.
		/// </param>
		public static bool IsFile (this FileSystemInfo fileSystemInfo)
		{
			return !fileSystemInfo.IsDirectory ();
		}
		
		/// <summary>
		/// rips requested Len bytes from  instance Array starting at Index position 
		/// </summary>
		/// <returns>
		/// The array.
		/// </returns>
		/// <param name='data'>
		/// Data.
		/// </param>
		/// <param name='index'>
		/// Zero base starting index
		/// </param>
		/// <param name='length'>
		/// length of output
		/// </param>
		public static T[] SubArray<T> (this T[] data, int index, int length)
		{
			T[] result = new T[length];
			Array.Copy (data, index, result, 0, length);
			return result;
		}
		
		/// <summary>
		/// Indexes the of send.
		/// </summary>
		/// <returns>
		/// The of send.
		/// </returns>
		/// <param name='data'>
		/// Data.
		/// </param>
		public static int IndexOfSend (this byte[] data)
		{
			int startIndex=data.Length - 2;
			int length = 0;
			while (true) {
				if (data [startIndex] == 0x53 && data [startIndex + 1] == 0x45) {
					return startIndex;
				}
				startIndex--;
				length++;
			}
		}
		
		/// <summary>
		/// Passwords the validation.
		/// </summary>
		/// <returns>
		/// The validation.
		/// </returns>
		public static bool PasswordValidation (string pass1, string pass2)
		{
			return pass1.Equals (pass2);
		}
		
		/// <summary>
		/// Convert a Unix Timestamp to its equivelant DateTime (ie. convert from Unix Timestamp format to local Time / Date format)
		/// </summary>
		/// <returns>
		/// The datetime.
		/// </returns>
		/// <param name='unixTimeStamp'>
		/// .NET Unix Timestamp.
		/// </param>
		public static DateTime ToDateTime (this long unixTimeStamp)
		{
			System.DateTime dtDateTime = new DateTime (1970, 1, 1, 0, 0, 0, 0);
			dtDateTime = dtDateTime.AddSeconds(unixTimeStamp).ToLocalTime();
			return dtDateTime;
		}

		/// <summary>
		/// Returns Unix time since 1970 from DateTime.
		/// </summary>
		/// <returns>
		/// The long.
		/// </returns>
		/// <param name='time'>
		/// Time.
		/// </param>
		public static long ToLong (this DateTime time)
		{
			System.DateTime baseTime = new DateTime (1970, 1, 1, 0, 0, 0);
			var span = time.ToUniversalTime () - baseTime;
			return (long)span.TotalSeconds;
		}
		
		/// <summary>
		/// Converts to SpannableString +TimeLeft
		/// </summary>
		/// <returns>
		/// The remaining.
		/// </returns>
		/// <param name='time'>
		/// Time.
		/// </param>
		public static SpannableString ToRemaining (this long time)
		{
			DateTime dt = ToDateTime (time);
			
			long tickDiff = dt.Ticks - DateTime.Now.Ticks;
			
			TimeSpan ts = new TimeSpan (tickDiff);
			
			var days = " day";
			var hours = " hour";
			var mins = " min";
			
			SpannableString date =  new SpannableString ("+1 min");
			
			if (ts.Days > 0) {
				date = new SpannableString ("+" + ts.Days + days);
				date.SetSpan (new ForegroundColorSpan (Color.ParseColor ("#ec1d23")), 1, date.Length () - days.Length, SpanTypes.InclusiveInclusive);
			} else if (ts.Hours > 0) {
				date = new SpannableString ("+" + ts.Hours + hours);
				date.SetSpan (new ForegroundColorSpan (Color.ParseColor ("#ec1d23")), 1, date.Length () - hours.Length, SpanTypes.InclusiveInclusive);
			} else if (ts.Minutes > 0) {
				date = new SpannableString ("+" + ts.Minutes + mins);
				date.SetSpan (new ForegroundColorSpan (Color.ParseColor ("#ec1d23")), 1, date.Length () - mins.Length, SpanTypes.InclusiveInclusive);
			}
			
			return date;
		}
		
		/// <summary>
		/// Converts to SpannableString +TimeLeft
		/// </summary>
		/// <returns>
		/// The remaining.
		/// </returns>
		/// <param name='time'>
		/// Time.
		/// </param>
		public static SpannableString ToRemaining (this DateTime time)
		{
			long tickDiff = time.Ticks - DateTime.Now.Ticks;
			TimeSpan ts = new TimeSpan (tickDiff);
			
			SpannableString date =  new SpannableString ("+1 min");
			
			if (ts.Days > 0) {
				date = new SpannableString ("+" + ts.Days + " day");
			} else if (ts.Hours > 0) {
				date = new SpannableString ("+" + ts.Hours + " hour");
			} else if (ts.Minutes > 0) {
				date = new SpannableString ("+" + ts.Minutes + " min");
			}
			
			date.SetSpan (new ForegroundColorSpan (Color.ParseColor ("#ec1d23")), 1, date.ToString ().IndexOf (' '), SpanTypes.InclusiveInclusive);
			
			return date;
		}

		/// <summary>
		/// Returns a formated file size string including the unit.
		/// </summary>
		/// <param name="fileSize"></param>
		/// <returns></returns>
		public static string FormatByteSize (this long fileSize)
		{
			string[] units = new string[]{ "B", "KB", "MB", "GB" };
			short counter = 0;
			double size = fileSize;
			
			while (size >= 1024 && counter < units.Length - 1) {
				size /= 1024;
				counter++;
			}
			
			return String.Format ("{0:0.##} {1}", size, units [counter]);
		}
		
		/// <summary>
		/// Serialize the specified obj.
		/// </summary>
		/// <param name='obj'>
		/// Object.
		/// </param>
		public static string Serialize (this object obj)
		{
			var serializer = new System.Xml.Serialization.XmlSerializer (obj.GetType ());
			
			using (var writer = new StringWriter ()) {
				serializer.Serialize (writer, obj);
				
				return writer.ToString ();
			}
		}
		
		/// <summary>
		/// De the serialize.
		/// </summary>
		/// <param name='str'>
		/// String.
		/// </param>
		public static T DeSerialize<T> (this string str) where T : class 
		{
			System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer (typeof(T));
			using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create (new StringReader (str))) {
				if (s.CanDeserialize (reader)) {
					return (T)s.Deserialize (reader);
				} else {
					return null;
				}
			}
		}

		public static Bitmap ScaleBitmap (Bitmap originalImage, int wantedWidth, int wantedHeight)
		{
			Bitmap output = Bitmap.CreateBitmap (wantedWidth, wantedHeight, Bitmap.Config.Argb8888);
			Canvas canvas = new Canvas (output);
			Matrix m = new Matrix ();
			m.SetScale ((float)wantedWidth / originalImage.Width, (float)wantedHeight / originalImage.Height);
			canvas.DrawBitmap (originalImage, m, new Paint ());
			return output;
		}

		public static Bitmap DecodeFile (string path, int IMAGE_MAX_SIZE)
		{
			//Decode image size
			Bitmap b = null;
			Android.Graphics.BitmapFactory.Options o = new Android.Graphics.BitmapFactory.Options ();
			o.InJustDecodeBounds = true;
			
			using (FileStream fs = System.IO.File.OpenRead (path)) {
				MemoryStream stream = new MemoryStream ();
				stream.SetLength (fs.Length);
				fs.Read (stream.GetBuffer (), 0, (int)fs.Length);

				Android.Graphics.BitmapFactory.DecodeStream (stream, null, o);
				
				//The new size we want to scale to
				int scale = 1;
				if (o.OutHeight > IMAGE_MAX_SIZE || o.OutWidth > IMAGE_MAX_SIZE) {
					scale = (int)Math.Pow (2, (int)Math.Round (Math.Log (IMAGE_MAX_SIZE / (double)Math.Max (o.OutHeight, o.OutWidth)) / Math.Log (0.5)));
				}
				
				//Decode with inSampleSize
				stream.Seek (0, SeekOrigin.Begin);
				Android.Graphics.BitmapFactory.Options o2 = new Android.Graphics.BitmapFactory.Options ();
				o2.InSampleSize = scale;
				b = Android.Graphics.BitmapFactory.DecodeStream (stream, null, o2);
			}
			return b;
		}
	}

}
