// Stand-in for Android.Locations of Mono.Android: every provider is on, and the last known location is the one the
// device last fed in, which listeners get at once. The geocoder finds a place by its full name in places.txt, the data
// file of the server replacement's place search.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.Locations
{
    public enum Accuracy
    {
        Fine = 1
    }

    public enum Power
    {
        Low = 1
    }

    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2
    }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }

        public Power PowerRequirement { get; set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);

        void OnProviderDisabled(string provider);

        void OnProviderEnabled(string provider);

        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public long Time { get; set; }

        /// <summary>
        /// Metres along the earth's surface, taken as a sphere.
        /// </summary>
        public float DistanceTo(Location dest)
        {
            Func<double, double> radians = degrees => degrees * Math.PI / 180;
            var a = Math.Pow(Math.Sin(radians(dest.Latitude - Latitude) / 2), 2) +
                    Math.Cos(radians(Latitude)) * Math.Cos(radians(dest.Latitude)) * Math.Pow(Math.Sin(radians(dest.Longitude - Longitude) / 2), 2);
            // Android measures on the WGS84 ellipsoid, so its results differ slightly.
            return (float)(2 * 6371000 * Math.Asin(Math.Sqrt(a)));
        }
    }

    public class Address : Java.Lang.Object
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public class Geocoder : Java.Lang.Object
    {
        public Geocoder(Context context)
        {
        }

        public IList<Address> GetFromLocationName(string locationName, int maxResults)
        {
            return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "places.txt")).Select(line => line.Split(';'))
                .Where(place => place[0] == locationName).Take(maxResults)
                .Select(place => new Address { Latitude = double.Parse(place[1], CultureInfo.InvariantCulture), Longitude = double.Parse(place[2], CultureInfo.InvariantCulture) })
                .ToList();
        }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        internal static readonly LocationManager Instance = new LocationManager();
        private readonly List<ILocationListener> _listeners = new List<ILocationListener>();
        private Location _last;

        public bool IsProviderEnabled(string provider)
        {
            // Every provider counts as on here, whereas Android reports whether the user has it
            // enabled.
            return true;
        }

        public string GetBestProvider(Criteria criteria, bool enabledOnly)
        {
            // Criteria and enabledOnly are ignored and GPS is always chosen, where Android picks a
            // provider matching them.
            return GpsProvider;
        }

        public Location GetLastKnownLocation(string provider)
        {
            return _last;
        }

        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            // minTime and minDistance are ignored, so each fed location reaches every listener,
            // where Android throttles by them.
            _listeners.Add(listener);
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            _listeners.RemoveAll(l => l == listener);
        }

        internal void Feed(double latitude, double longitude)
        {
            _last = new Location(GpsProvider) { Latitude = latitude, Longitude = longitude, Time = Java.Lang.JavaSystem.CurrentTimeMillis() };
            foreach (var listener in _listeners.ToArray())
                listener.OnLocationChanged(_last);
        }
    }
}
