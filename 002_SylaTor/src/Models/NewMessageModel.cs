/*
 * Collects what a new protected message needs before it is sent: recipient, subject, text, box,
 * attached files with their total size, an expiry date and the optional locks (location, dot
 * pattern, password). Each Encrypted property builds a new Cryptography helper on every read and
 * encrypts the raw lock values again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RentaTec.Utils;
using RentaTec.Utils.Xml;
using RentaTec.Utils.Security;

namespace SylaTor.Models
{
    public class NewMessageModel : ModelBase
    {
        public DateTime Date { get; set; }

        public LocationModel Location { get; set; }

        public int[] DotLock { get; set; }

        public string Password { get; set; }

        public string Subject { get; set; }

        public string Text { get; set; }

        public string Address { get; set; }

        public string Box { get; set; }

        public IDictionary<string, FileManager> Files { get; set; }

        public long FilesLength { get; set; }

        public NewMessageModel()
        {
            Files = new Dictionary<string, FileManager>();
            // Defaults to midnight thirty days from today, because .Date drops the time before the
            // days are added.
            Date = DateTime.Now.Date.AddDays(30);
        }


        public string[] EncryptedLocation
        {
            get
            {
                var securityLib = new RentaTec.Utils.Security.Cryptography();

                // Encrypts latitude, longitude and radius in that order, as their default ToString
                // text. Returns null when no location is set.
                if (Location != null)
                {
                    return new string[]
                        {
                            securityLib.EncryptInfo(Location.Latitude.ToString()),
                            securityLib.EncryptInfo(Location.Longitude.ToString()),
                            securityLib.EncryptInfo(Location.Radius.ToString())
                        };
                }
                return null;
            }

            set
            {
                // Reads three strings in the getter's order into a new LocationModel. Convert
                // throws FormatException on text that is not an integer, and Zoom stays 0.
                Location = new LocationModel
                               {
                                   Latitude = Convert.ToInt32(value[0]),
                                   Longitude = Convert.ToInt32(value[1]),
                                   Radius = Convert.ToInt64(value[2])
                               };
            }
        }

        public string[] EncryptedDotLock
        {
            get
            {
                var securityLib = new RentaTec.Utils.Security.Cryptography();

                // Produces one encrypted string per dot, in order. A null DotLock makes Select
                // throw ArgumentNullException.
                return DotLock.Select(
                                        x => securityLib.EncryptInfo(x.ToString())
                                      ).ToArray();


            }
        }

        public string EncryptedPassword
        {
            get
            {
                var securityLib = new RentaTec.Utils.Security.Cryptography();

                // Encrypts the fixed text "1", not Password, whenever a password is set, and
                // returns null otherwise.
                if (!string.IsNullOrEmpty(Password))
                {
                    return securityLib.EncryptInfo("1");
                }
                return null;
            }
        }
    }
}
