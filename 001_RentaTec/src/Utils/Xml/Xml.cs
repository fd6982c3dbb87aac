/*
 * Defines plain result classes for server answers and the static Xml helper that builds request
 * documents and reads responses into those classes. Each request method passes its child elements
 * to Document, which wraps them in a root element named after the operation, and ToUTF8 turns that
 * into the string to send. Answers go the other way: ToXDocument parses the text, then a Get
 * method reads named children of the root through Value, Values, Number and OptionalNumber. A
 * missing child gives null from Value, which Number turns into 0, while OptionalNumber keeps null
 * for both missing and empty children.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using System.Xml.Linq;
using RentaTec.DataLayer;

namespace RentaTec.Utils.Xml
{
	/// <summary>
	/// Filled by Xml.GetError from the errorno, message and text children; ToString puts each field
	/// on its own line.
	/// </summary>
	public class Error
	{
		public int ErrorNo {
			get;
			set;
		}

		public String Message {
			get;
			set;
		}

		public String Text {
			get;
			set;
		}
		
		public override string ToString ()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendLine(@"ErrorNo: " + ErrorNo);
			sb.AppendLine(@"Message: " + Message);
			sb.AppendLine(@"Text: " + Text);
			
			return sb.ToString();
		}
	}
	
	/// <summary>
	/// Filled by Xml.GetStart; any child missing from the answer leaves its property null rather
	/// than empty.
	/// </summary>
	public class Start
	{
		string _publicKey;

		public string PublicKey {
			get{ return _publicKey; }
			set{ _publicKey = value; }
		}
		
		public String SesId {
			get;
			set;
		}
		
		public String Text {
			get;
			set;
		}
		
		public String Die {
			get;
			set;
		}
		
		public override string ToString ()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendLine(@"PublicKey: " + PublicKey);
			sb.AppendLine(@"SesId: " + SesId);
			sb.AppendLine(@"Text: " + Text);
			sb.AppendLine(@"Die: " + Die);
			
			return sb.ToString();
		}
	}
	
	/// <summary>
	/// Every value is kept as the raw string, with no parsing of dates, numbers or state.
	/// </summary>
	public class Subscr
	{
		public String Expire {
			get;
			set;
		}
		
		public String State {
			get;
			set;
		}
		
		public String Days {
			get;
			set;
		}
		
		public String Start {
			get;
			set;
		}
		
		public String Purchase {
			get;
			set;
		}
		
		public String Type {
			get;
			set;
		}
		
		public override string ToString ()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(@"Expire: " + Expire);
			sb.AppendLine(@"State: " + State);
			sb.AppendLine(@"Days: " + Days);
			sb.AppendLine(@"Start: " + Start);
			sb.AppendLine(@"Purchase: " + Purchase);
			sb.AppendLine(@"Type: " + Type);
			
			return sb.ToString();
		}
	}
	
	/// <summary>
	/// ToString assumes List and Information are not null; the constructor gives both a value, and
	/// GetFiles replaces Information only when the answer has an information element.
	/// </summary>
	public class Files
	{
		IList<EncryptedMessage> _list;

        public Files()
        {
            List = new List<EncryptedMessage>();
            Information = new Information();
        }

		public String Error {
			get;
			set;
		}
		
		public String ErrorType {
			get;
			set;
		}
		
		public IList<EncryptedMessage> List {
			get{ return _list; }
			set{ _list = value; }
        }
		
		public Information Information {
			get;
			set;
		}
		
		public override string ToString ()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(@"Error: " + Error);
			sb.AppendLine(@"ErrorType: " + ErrorType);
			sb.AppendLine(@"EncryptMessages: ");
			foreach (EncryptedMessage encryptMessage in List) {
				sb.AppendLine(encryptMessage.ToString());
			}
			sb.AppendLine(Information.ToString());
			return sb.ToString();
		}
	}
	
	/// <summary>
	/// GetMail sets IsRegistered only when the registered child text is exactly "true", so "True"
	/// or "1" read as false.
	/// </summary>
	public class Mail
	{
		public Boolean IsRegistered {
			get;
			set;
		}
		
		public String Public {
			get;
			set;
		}
		
		public override string ToString ()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(@"IsRegistered: " + IsRegistered);
			sb.AppendLine(@"Public: " + Public);
			
			return sb.ToString();
		}
	}
	
	public class Download
	{
		public String UrlInfo {
			get;
			set;
		}
		
		public String UrlFile {
			get;
			set;
		}
		
		public String Password {
			get;
			set;
		}
		
		public override string ToString ()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(@"UrlInfo: " + UrlInfo);
			sb.AppendLine(@"UrlFile: " + UrlFile);
			sb.AppendLine(@"UserProvidedPassword: " + Password);
			
			return sb.ToString();
		}
	}
	
	public class Send
	{
		public String Path {
			get;
			set;
		}
		
		public override string ToString ()
		{
			return @"Path: " + Path;
		}
	}
	
	public class Place
	{
		public String Description {
			get;
			set;
		}
		
		public String Reference {
			get;
			set;
		}
		
		public String Id {
			get;
			set;
		}
		
		public override string ToString ()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(@"Description: " + Description);
			sb.AppendLine(@"Reference: " + Reference);
			sb.AppendLine(@"Id: " + Id);
			
			return sb.ToString();
		}
	}
	/// <summary>
	/// CryptKey is just a flag set when the password child is present and non-empty; the two arrays
	/// are null when their element is missing or has no children.
	/// </summary>
	public class Info
	{
		public bool CryptKey {
			get;
			set;
		}

		public string[] Location {
			get;
			set;
		}

		public string[] LockPattern {
			get;
			set;
		}
	}

	/// <summary>
	/// Builds the requests and reads the answers of the server, and the info file of a message.
	/// </summary>
	public static class Xml
	{
		public static XDocument Start (string publicKey)
		{
			return Document ("start", new XElement ("public_key", publicKey));
		}

		/// <summary>
		/// undeliveredIds must not be null, because Ids enumerates it with Select; an empty array
		/// yields an empty undelivered element.
		/// </summary>
		public static XDocument SignIn (string email, string password, string guid, string token, string maxId, string[] undeliveredIds)
		{
			return Document ("login", new XElement ("email", email), new XElement ("password", password), new XElement ("guid", guid),
				new XElement ("token", token), new XElement ("max_id", maxId), Ids ("undelivered", undeliveredIds));
		}

		public static XDocument SignUp (string email, string password, string publicKey)
		{
			return Document ("registration", new XElement ("email", email), new XElement ("password", password), new XElement ("public_key", publicKey));
		}

		public static XDocument Reload (string maxId, string[] undeliveredIds)
		{
			return Document ("reload", new XElement ("max_id", maxId), Ids ("undelivered", undeliveredIds));
		}

		public static XDocument Mail (string address)
		{
			return Document ("mail", new XElement ("address", address));
		}

		/// <summary>
		/// Mode is written as its numeric byte value, and a null size adds null content, which
		/// XElement ignores, so the request carries an empty size element.
		/// </summary>
		public static XDocument Send (string text, string subject, string address, CryptoMode mode, int? size, long expire, string box)
		{
			return Document ("send", new XElement ("text", text), new XElement ("subject", subject), new XElement ("address", address),
				new XElement ("mode", (byte)mode), new XElement ("size", size), new XElement ("expire", expire), new XElement ("box", box));
		}

		public static XDocument Download (int messageId)
		{
			return Document ("download", new XElement ("id", messageId));
		}

		/// <summary>
		/// For ids 4 and 9 this builds
		/// &lt;delete&gt;&lt;ids&gt;&lt;id&gt;4&lt;/id&gt;&lt;id&gt;9&lt;/id&gt;&lt;/ids&gt;&lt;/delete&gt;.
		/// </summary>
		public static XDocument Delete (int[] messageIds)
		{
			return Document ("delete", Ids ("ids", messageIds.Select (id => id.ToString ())));
		}

		public static XDocument Buy (string item)
		{
			return Document ("buy", new XElement ("item", item));
		}

		/// <summary>
		/// A null location or lock pattern passes null content, which XElement skips, so that
		/// element is left out of the request entirely instead of being sent empty.
		/// </summary>
		public static XDocument Info (string password, string[] location, string[] lockPattern)
		{
			return Document ("info", new XElement ("password", password),
				location == null ? null : Ids ("location", location), lockPattern == null ? null : Ids ("lockpattern", lockPattern));
		}

		/// <summary>
		/// Only the root is written, unformatted, after a fixed declaration, so any declaration on
		/// the XDocument itself is dropped; Start("k") gives the declaration followed by
		/// &lt;start&gt;&lt;public_key&gt;k&lt;/public_key&gt;&lt;/start&gt;.
		/// </summary>
		public static string ToUTF8 (XDocument document)
		{
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + document.Root.ToString (SaveOptions.DisableFormatting);
		}

		public static XDocument ToXDocument (string xml)
		{
			return XDocument.Parse (xml);
		}

		public static Start GetStart (XDocument document)
		{
			var root = document.Root;
			return new Start { PublicKey = Value (root, "public_key"), SesId = Value (root, "sesid"), Text = Value (root, "text"), Die = Value (root, "die") };
		}

		/// <summary>
		/// A missing errorno becomes 0, but a present and empty one makes Convert.ToInt32 throw
		/// FormatException.
		/// </summary>
		public static Error GetError (XDocument document)
		{
			var root = document.Root;
			return new Error { ErrorNo = Convert.ToInt32 (Value (root, "errorno")), Message = Value (root, "message"), Text = Value (root, "text") };
		}

		/// <summary>
		/// Descendants matches message elements at any depth, not only direct children of the root.
		/// Missing id or mode read as 0, missing time or expire as 0 through Convert.ToInt64,
		/// subject, text and file_name fall back to an empty string, and size and download stay
		/// null when missing or empty. ToList runs the parsing here, so a malformed number throws
		/// from this method.
		/// </summary>
		public static Files GetFiles (XDocument document)
		{
			var files = new Files ();
			var information = document.Root.Element ("information");
			if (information != null)
				files.Information = new Information (Number (information, "credit"), Number (information, "current"), Number (information, "max"));

			files.List = document.Root.Descendants ("message").Select (message => new EncryptedMessage (
				Number (message, "id"), Value (message, "box"), (CryptoMode)Number (message, "mode"), Value (message, "address"),
				Value (message, "subject") ?? string.Empty, Value (message, "text") ?? string.Empty, OptionalNumber (message, "size"),
				OptionalNumber (message, "download"), Value (message, "public_key"), Value (message, "file_name") ?? string.Empty,
				Convert.ToInt64 (Value (message, "time")), Convert.ToInt64 (Value (message, "expire")), false)).ToList ();
			return files;
		}

		public static Mail GetMail (XDocument document)
		{
			return new Mail { IsRegistered = Value (document.Root, "registered") == "true", Public = Value (document.Root, "public") };
		}

		public static Download GetDownload (XDocument document)
		{
			var root = document.Root;
			return new Download { UrlInfo = Value (root, "url_info"), UrlFile = Value (root, "url_file"), Password = Value (root, "password") };
		}

		public static Send GetSend (XDocument document)
		{
			return new Send { Path = Value (document.Root, "url") };
		}

		public static Info GetInfo (XDocument document)
		{
			var root = document.Root;
			return new Info {
				CryptKey = !string.IsNullOrEmpty (Value (root, "password")),
				Location = Values (root, "location"),
				LockPattern = Values (root, "lockpattern")
			};
		}

		/// <summary>
		/// Only direct prediction children of the root are read, and ToList builds the whole list
		/// before returning.
		/// </summary>
		public static IEnumerable<Place> GetPlaces (this XDocument document)
		{
			return document.Root.Elements ("prediction").Select (place => new Place {
				Description = Value (place, "description"),
				Reference = Value (place, "reference"),
				Id = Value (place, "id")
			}).ToList ();
		}

		/// <summary>
		/// Content is params object[] so callers can mix elements with null entries, which XElement
		/// drops.
		/// </summary>
		static XDocument Document (string name, params object[] content)
		{
			return new XDocument (new XElement (name, content));
		}

		static XElement Ids (string name, IEnumerable<string> values)
		{
			return new XElement (name, values.Select (value => new XElement ("id", value)));
		}

		/// <summary>
		/// Returns null for a missing child but an empty string for a present, empty one;
		/// OptionalNumber and the ?? fallbacks in GetFiles both depend on telling these apart.
		/// </summary>
		static string Value (XElement element, string name)
		{
			var child = element.Element (name);
			return child == null ? null : child.Value;
		}

		/// <summary>
		/// Null when the element is missing or empty, as the compose form writes a message's lock pattern when it has none.
		/// </summary>
		static string[] Values (XElement element, string name)
		{
			var child = element.Element (name);
			return child == null || !child.HasElements ? null : child.Elements ().Select (value => value.Value).ToArray ();
		}

		/// <summary>
		/// Convert.ToInt32 on a null string returns 0, so a missing element reads as 0, while
		/// non-numeric text throws.
		/// </summary>
		static int Number (XElement element, string name)
		{
			return Convert.ToInt32 (Value (element, name));
		}

		/// <summary>
		/// Looks the child up twice; &lt;size&gt;12&lt;/size&gt; gives 12, while &lt;size/&gt; or
		/// no size element gives null instead of throwing.
		/// </summary>
		static int? OptionalNumber (XElement element, string name)
		{
			return string.IsNullOrEmpty (Value (element, name)) ? new int? () : Number (element, name);
		}
	}
}
