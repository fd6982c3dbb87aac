using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using RentaTec.DataLayer;

namespace RentaTec.Utils.Xml
{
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
}
