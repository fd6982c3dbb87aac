/*
 * Lets the user pick a circular area on a Google map and saves it as a serialized LocationModel
 * under the "location" preference. Typing in the address box queues autocomplete commands on an
 * Invoker, and their results fill the drop-down; picking a suggestion geocodes it and moves the
 * camera there. A red circle, created on the first OnResume, follows the camera target and is
 * resized from the visible region on every camera change. OnResume centres on a saved location if
 * there is one, otherwise on the best provider's last known position. Save stores the circle and
 * Delete clears the key.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using RentaTec.Command;
using RentaTec.Utils;
using RentaTec.Utils.Xml;
using SylaTor.Adapters;
using SylaTor.Models;
using SylaTor.Session;
using SylaTor.Views;

namespace SylaTor.Activities
{
	[Activity (Label = "Location", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
	public class GoogleMapActivity : FragmentActivity, ILocationListener
	{
		/// <summary>
		/// Zoom used when the camera is centred on a saved location or on the provider's last known
		/// position.
		/// </summary>
		private int _defaultZoom = 18;

		/// <summary>
		/// Assigned as the address box's completion threshold, so suggestions can drop down from
		/// the first typed character.
		/// </summary>
		private const int Threshold = 0;

		private GoogleMap _mapView;

		private SupportMapFragment _fragment;

		/// <summary>
		/// Marks the chosen area; it is created once in OnResume and kept centred on the camera by
		/// ChangeCircle, and its centre and radius are what Save stores.
		/// </summary>
		private Circle _circle;

		private AutoCompleteTextView _textView;

		private Button _deleteButton;

		private Button _saveButton;


		private LocationManager _locationManager;

		private Canvas _canvas;

		/// <summary>
		/// Turns the text of a picked suggestion back into coordinates in the ItemClick handler.
		/// </summary>
		private Geocoder _coder;

		private string _locationProvider;

		/// <summary>
		/// Holds the serialized LocationModel under the "location" key; OnResume reads it, and Save
		/// and Delete write it.
		/// </summary>
		private SharedPreferences _preferences;

		private LocationModel _model;

		/// <summary>
		/// Runs the autocomplete commands; their results come back through
		/// InvokerOnCommandFinished.
		/// </summary>
		private Invoker _invoker;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.GoogleMapLayout);
			OverridePendingTransition(0,0);

			_invoker = new Invoker();
			_invoker.CommandFinished += InvokerOnCommandFinished;

			var googleMapOptions = new GoogleMapOptions()
				.InvokeMapType(GoogleMap.MapTypeNormal)
				.InvokeZoomControlsEnabled(false)
				.InvokeCompassEnabled(true);

			// The map fragment is built in code with these options and added to the map container;
			// OnResume later looks it up by that container id to get the map.
			FragmentTransaction ft = SupportFragmentManager.BeginTransaction ();
			SupportMapFragment mapFragment = SupportMapFragment.NewInstance (googleMapOptions);
			ft.Add (Resource.Id.map, mapFragment, "mapView");
			ft.Commit ();

			_textView = FindViewById<AutoCompleteTextView> (Resource.Id.actv_address_text);
			_deleteButton = FindViewById<Button> (Resource.Id.b_delete_button);
			_saveButton = FindViewById<Button> (Resource.Id.b_save_button);

			_preferences = new SharedPreferences (this);
			_model = new LocationModel ();

			_saveButton.Click += SaveButtonOnClick;
			_deleteButton.Click += DeleteButtonOnClick;

			_canvas = new Canvas ();

			_coder = new Geocoder (this);
			_textView.Threshold = Threshold;
			// Only odd text lengths queue a lookup, which halves the requests: typing "Ber" (3)
			// sends one and "Bern" (4) does not. Changes made while a suggestion is being filled
			// in are skipped.
			_textView.TextChanged += (sender, args) => {
				if((args.Text.Count() % 2) == 1
					&& (sender as AutoCompleteTextView).IsPerformingCompletion != true)
					_invoker.Put(new MapAutoCompleteCommand((sender as AutoCompleteTextView).Text));
			};
			// A picked suggestion is geocoded to at most one address; if one is found, the camera
			// jumps to it, zooms to 18 and the keyboard is hidden. An IOException shows a
			// connection toast.
			_textView.ItemClick += (sender, args) => {
				var box = sender as AutoCompleteTextView;
				var o = box.Adapter.GetItem(args.Position);

				try {
					var addresses = _coder.GetFromLocationName(o.ToString(), 1);
					if (addresses.Count > 0) {
						CameraUpdate center =
							CameraUpdateFactory.NewLatLng(
							new LatLng(addresses[0].Latitude,
									   addresses[0].Longitude));
						CameraUpdate zoom = CameraUpdateFactory.ZoomTo(18);
						_mapView.MoveCamera(center);
						_mapView.AnimateCamera(zoom);
						InputMethodManager inputManager =
							GetSystemService(Context.InputMethodService) as InputMethodManager;
						inputManager.HideSoftInputFromWindow(box.WindowToken, HideSoftInputFlags.None);
					}
				}
				catch (Java.IO.IOException) {
					Toast.MakeText(this, Resources.GetString(Resource.String.GoogleMapConnectionError),
					               ToastLength.Short).Show();
				}
				catch (Exception) {
				}
				// The box is cleared whatever the geocoding outcome, so the picked text does not
				// trigger another lookup.
				_textView.Text = string.Empty;
				HideKeyboardActivity.HideSoftKeyboard(this);
			};

			_textView.EditorAction += (sender, args) => {
				var box = sender as EditText;
				if (args.ActionId == Android.Views.InputMethods.ImeAction.Done) {
					InputMethodManager inputManager =
						GetSystemService(Context.InputMethodService) as InputMethodManager;
					inputManager.HideSoftInputFromWindow(box.WindowToken, HideSoftInputFlags.None);
				}
			};
			
			// Bit 0x0004 of the stored tutorial flags records that this screen's tutorial has been
			// shown.
			ShowTutorialWithText (Resources.GetString (Resource.String.TutorialGoogleMap), 0x0004);
		}

		/// <summary>
		/// The result is XML; each place's Description becomes a suggestion in a new adapter. An
		/// empty result leaves the previous suggestions in place.
		/// </summary>
		private void InvokerOnCommandFinished (object sender, Invoker.InvokerEventArgs args)
		{
			if (args.CommandType == Invoker.CommandTypes.MapAutoComplete) {
				if (!string.IsNullOrEmpty (args.Result)) {

					var places = Xml.ToXDocument (args.Result).GetPlaces ();

					var adapter = new DropDownListAdapter (this,
					                                       Resource.Layout.DropDownListItem,
					                                       places.Select (address =>
					                                                      address.Description).ToList ());

					_textView.Adapter = adapter;

					adapter.SetNotifyOnChange (true);
					adapter.NotifyDataSetChanged ();
				}
			}
		}

		private void DeleteButtonOnClick (object sender, EventArgs eventArgs)
		{
			_preferences ["location"] = string.Empty;
			Finish ();
		}

		/// <summary>
		/// Reads _circle, so it relies on OnResume having created the circle; the stored centre is
		/// the camera target and the radius is in metres.
		/// </summary>
		private void SaveButtonOnClick (object sender, EventArgs eventArgs)
		{
			_model = new LocationModel {
				Latitude = _circle.Center.Latitude,
				Longitude = _circle.Center.Longitude,
				Radius = _circle.Radius
			};
			_preferences ["location"] = _model.Serialize ();

			Finish ();
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			// The map and circle are set up only on the first resume; later resumes reuse them, so
			// the CameraChange handler is attached just once.
			if (_circle == null) {
				_fragment = (SupportMapFragment)SupportFragmentManager.FindFragmentById (Resource.Id.map);
				_mapView = _fragment.Map;
				
				var circleOptions = new CircleOptions ();
				// The circle starts at the current camera target with a 10 m radius until the
				// first camera change resizes it.
				circleOptions.InvokeCenter (_mapView.CameraPosition.Target);
				circleOptions.InvokeRadius (10);
				circleOptions.InvokeFillColor (new Color (255, 0, 0, 60).ToArgb ());
				circleOptions.InvokeStrokeColor (new Color (255, 0, 0).ToArgb ());
				circleOptions.InvokeStrokeWidth (2);
				
				_circle = _mapView.AddCircle (circleOptions);
				_mapView.CameraChange += (sender, args) => {
					this.ChangeCircle ();
				};
			}

			// A saved location takes priority: the camera centres on it and no location updates
			// are requested, so _locationManager can stay null, which OnPause checks for.
			string modelString = _preferences ["location"];
			LocationModel model = null;
			if (!string.IsNullOrEmpty (modelString)) {
				model = modelString.DeSerialize<LocationModel> ();
			}

			if (model != null) {
				ChangeCamera (model.Latitude, model.Longitude, _defaultZoom);
				return;
			}

			_locationManager = GetSystemService (Context.LocationService) as LocationManager;
			
			// Asks for fine accuracy at low power; the true argument limits the choice to enabled
			// providers, and a null or empty name skips positioning and leaves the camera as it
			// is.
			var criteria = new Criteria { Accuracy = Accuracy.Fine, PowerRequirement = Power.Low };
			
			_locationProvider = _locationManager.GetBestProvider (criteria, true);
			if (!string.IsNullOrEmpty (_locationProvider)) {
				
				// Updates come at most every 2000 ms or after 1 m of movement, delivered to this
				// activity's ILocationListener methods, and OnPause removes them.
				_locationManager.RequestLocationUpdates (_locationProvider, 2000, 1, this);

				_mapView.MyLocationEnabled = true;
				
				modelString = _preferences ["location"];
				model = null;
				if (!string.IsNullOrEmpty (modelString)) {
					model = modelString.DeSerialize<LocationModel> ();
				}
				
				if (model != null) {
					ChangeCamera (model.Latitude, model.Longitude, model.Zoom);
					return;
				}
				
				// With no saved location, the camera centres on the provider's last fix, if it has
				// one.
				if (_locationManager.GetLastKnownLocation (_locationProvider) != null) {
					ChangeCamera (
						_locationManager.GetLastKnownLocation (_locationProvider).Latitude,
						_locationManager.GetLastKnownLocation (_locationProvider).Longitude,
						_defaultZoom
						);
				}
			}
		}

		protected override void OnPause ()
		{
			base.OnPause ();
			if (_locationManager != null)
				_locationManager.RemoveUpdates (this);
			_mapView.MyLocationEnabled = false;
		}

		/// <summary>
		/// Jumps to the centre without animation and then animates only the zoom; the resulting
		/// camera changes run ChangeCircle.
		/// </summary>
		private void ChangeCamera (double lat, double lon, int z)
		{
			CameraUpdate center =
				CameraUpdateFactory.NewLatLng (new LatLng (lat, lon));
		
			CameraUpdate zoom = CameraUpdateFactory.ZoomTo (z);
		
			_mapView.MoveCamera (center);
			_mapView.AnimateCamera (zoom);
		}

		/// <summary>
		/// The radius is half the distance between the far-left and far-right corners of the
		/// visible region. For example, corners 200 m apart give a 100 m circle, so the circle
		/// always spans half the width at that edge.
		/// </summary>
		private void ChangeCircle ()
		{
			_circle.Center = _mapView.CameraPosition.Target;
			var nearLocation = new Location ("1") {
				Latitude = _mapView.Projection.VisibleRegion.FarLeft.Latitude,
				Longitude = _mapView.Projection.VisibleRegion.FarLeft.Longitude
			};
			
			var farLocation = new Location ("2") {
				Latitude = _mapView.Projection.VisibleRegion.FarRight.Latitude,
				Longitude = _mapView.Projection.VisibleRegion.FarRight.Longitude
			};
			
			_circle.Radius = nearLocation.DistanceTo (farLocation) / 2;
		}

		public void OnLocationChanged (Location location)
		{
		}

		public void OnProviderEnabled (string provider)
		{
		}

		public void OnProviderDisabled (string provider)
		{
		}

		public void OnStatusChanged (string provider, Availability status, Bundle extras)
		{
		}

		#region Tutorial

		/// <summary>
		/// mode is a single bit in the stored Tutorial flags, and the dialog shows only while that
		/// bit is clear. For example, with Tutorial 0x0008 and mode 0x0004 the AND is 0, so the
		/// dialog is shown and 0x000C is stored, and it will not show again.
		/// </summary>
		public void ShowTutorialWithText (string str, int mode)
		{
			var sp = new SharedPreferences (this);
			if (((sp.Tutorial & mode) == 0)) {
				var tutorialView = new TutorialDialogView (this, null, str);
				var dialog = new Dialog (this, Resource.Style.TutorialDialogTheme);

				var p = dialog.Window.Attributes;
				p.Gravity = GravityFlags.Top;
				p.Flags = WindowManagerFlags.DimBehind;

				dialog.Window.Attributes = p;

				dialog.SetContentView (tutorialView.View);
				dialog.SetCanceledOnTouchOutside (true);
				dialog.Show ();
				// Closing the tutorial toggles the soft keyboard.
				dialog.CancelEvent += (sender, args) => {
					var imm = (InputMethodManager)GetSystemService (Context.InputMethodService);
					imm.ToggleSoftInput (ShowFlags.Forced, HideSoftInputFlags.None);
				};

				sp.Tutorial = (uint)(sp.Tutorial | mode);
			}
		}

		#endregion
	}
}
