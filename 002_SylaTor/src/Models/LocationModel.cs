/*
 * Holds a chosen map location (latitude, longitude and radius) plus a zoom level, with each setter
 * raising a property-change notice. The static Convert pair moves coordinates between degrees and
 * integers scaled by one million.
 */
using System;
using System.Text;

namespace SylaTor.Models
{
    public class LocationModel : ModelBase
    {
        private double _longitude;

        public double Longitude
        {
            get
            {
                return _longitude;
            }
            set
            {
                _longitude = value;
                OnPropertyChanged("Longitude");
            }
        }

        private double _latitude;

        public double Latitude
        {
            get
            {
                return _latitude;
            }
            set
            {
                _latitude = value;
                OnPropertyChanged("Latitude");
            }
        }

        private double _radius;

        public double Radius
        {
            get
            {
                return _radius;
            }
            set
            {
                _radius = value;
                OnPropertyChanged("Radius");
            }
        }

        private int _zoomLevel;

        public int Zoom
        {
            get
            {
                return _zoomLevel;
            }
            set
            {
                _zoomLevel = value;
                OnPropertyChanged("Zoom");
            }
        }

        /// <summary>
        /// Multiplies by 1E6 and truncates toward zero, so 12.3456789 becomes 12345678. The result
        /// fits an int only for values within about ±2147, which covers coordinates.
        /// </summary>
        public static int Convert(double value)
        {
            return ((int)(value * 1E6));
        }
        /// <summary>
        /// Inverse scaling: 12345678 becomes 12.345678. Digits dropped by the truncation above are
        /// not restored.
        /// </summary>
        public static double Convert(int value)
        {
            return ((double)value / 1E6);
        }

        /// <summary>
        /// Zoom is not part of the text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("Latitude: " + Latitude);
            stringBuilder.AppendLine("Longitude: " + Longitude);
            stringBuilder.AppendLine("Radius: " + Radius);
            return stringBuilder.ToString();
        }
    }
}
