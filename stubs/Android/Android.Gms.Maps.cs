// Stand-in for Android.Gms.Maps (Google Play services maps): a map is its camera, a target and a zoom; its visible
// region spans 360 / 2^zoom degrees of longitude; moving the camera raises CameraChange. Nothing is drawn.
using System;
using Android.OS;
using Android.Views;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
    public class GoogleMapOptions : Java.Lang.Object
    {
        public GoogleMapOptions InvokeMapType(int mapType)
        {
            return this;
        }

        public GoogleMapOptions InvokeZoomControlsEnabled(bool enabled)
        {
            return this;
        }

        public GoogleMapOptions InvokeCompassEnabled(bool enabled)
        {
            return this;
        }
    }

    public class SupportMapFragment : Support.V4.App.Fragment
    {
        public GoogleMap Map { get; } = new GoogleMap();

        public static SupportMapFragment NewInstance(GoogleMapOptions options)
        {
            return new SupportMapFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return new View(Activity);
        }
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal LatLng Target;
        internal float? Zoom;
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLng(LatLng latLng)
        {
            return new CameraUpdate { Target = latLng };
        }

        public static CameraUpdate ZoomTo(float zoom)
        {
            return new CameraUpdate { Zoom = zoom };
        }
    }

    public class Projection : Java.Lang.Object
    {
        public VisibleRegion VisibleRegion { get; internal set; }
    }

    public class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNormal = 1;

        public event EventHandler<CameraChangeEventArgs> CameraChange;

        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), 2);

        public bool MyLocationEnabled { get; set; }

        public Projection Projection
        {
            get
            {
                var target = CameraPosition.Target;
                var half = 180 / Math.Pow(2, CameraPosition.Zoom);
                return new Projection
                {
                    VisibleRegion = new VisibleRegion(new LatLng(target.Latitude + half / 2, target.Longitude - half), new LatLng(target.Latitude + half / 2, target.Longitude + half))
                };
            }
        }

        public Circle AddCircle(CircleOptions options)
        {
            return new Circle { Center = options.Center, Radius = options.Radius };
        }

        public void MoveCamera(CameraUpdate update)
        {
            CameraPosition = new CameraPosition(update.Target ?? CameraPosition.Target, update.Zoom ?? CameraPosition.Zoom);
            var handler = CameraChange;
            if (handler != null)
                handler(this, new CameraChangeEventArgs(CameraPosition));
        }

        public void AnimateCamera(CameraUpdate update)
        {
            MoveCamera(update);
        }

        public class CameraChangeEventArgs : EventArgs
        {
            public CameraChangeEventArgs(CameraPosition position)
            {
                Position = position;
            }

            public CameraPosition Position { get; private set; }
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; private set; }

        public double Longitude { get; private set; }
    }

    public class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        public LatLng Target { get; private set; }

        public float Zoom { get; private set; }
    }

    public class VisibleRegion : Java.Lang.Object
    {
        public VisibleRegion(LatLng farLeft, LatLng farRight)
        {
            FarLeft = farLeft;
            FarRight = farRight;
        }

        public LatLng FarLeft { get; private set; }

        public LatLng FarRight { get; private set; }
    }

    public class Circle : Java.Lang.Object
    {
        public LatLng Center { get; set; }

        public double Radius { get; set; }
    }

    public class CircleOptions : Java.Lang.Object
    {
        internal LatLng Center;
        internal double Radius;

        public CircleOptions InvokeCenter(LatLng center)
        {
            Center = center;
            return this;
        }

        public CircleOptions InvokeRadius(double radius)
        {
            Radius = radius;
            return this;
        }

        public CircleOptions InvokeFillColor(int color)
        {
            return this;
        }

        public CircleOptions InvokeStrokeColor(int color)
        {
            return this;
        }

        public CircleOptions InvokeStrokeWidth(float width)
        {
            return this;
        }
    }
}
