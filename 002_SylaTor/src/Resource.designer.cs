#pragma warning disable 1591

namespace SylaTor {
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues()
		{
			global::Appirater.Resource.Boolean.appirator_send_email = global::SylaTor.Resource.Boolean.appirator_send_email;
			global::Appirater.Resource.Boolean.appirator_test_mode = global::SylaTor.Resource.Boolean.appirator_test_mode;
			global::Appirater.Resource.Color.appirator_button_end_color = global::SylaTor.Resource.Color.appirator_button_end_color;
			global::Appirater.Resource.Color.appirator_button_start_color = global::SylaTor.Resource.Color.appirator_button_start_color;
			global::Appirater.Resource.Color.appirator_button_text_color = global::SylaTor.Resource.Color.appirator_button_text_color;
			global::Appirater.Resource.Color.appirator_text_color = global::SylaTor.Resource.Color.appirator_text_color;
			global::Appirater.Resource.Drawable.button_appirator = global::SylaTor.Resource.Drawable.button_appirator;
			global::Appirater.Resource.Id.cancel = global::SylaTor.Resource.Id.cancel;
			global::Appirater.Resource.Id.message = global::SylaTor.Resource.Id.message;
			global::Appirater.Resource.Id.rate = global::SylaTor.Resource.Id.rate;
			global::Appirater.Resource.Id.rateLater = global::SylaTor.Resource.Id.rateLater;
			global::Appirater.Resource.Integer.appirator_days_before_reminding = global::SylaTor.Resource.Integer.appirator_days_before_reminding;
			global::Appirater.Resource.Integer.appirator_days_until_prompt = global::SylaTor.Resource.Integer.appirator_days_until_prompt;
			global::Appirater.Resource.Integer.appirator_launches_until_prompt = global::SylaTor.Resource.Integer.appirator_launches_until_prompt;
			global::Appirater.Resource.Layout.appirater = global::SylaTor.Resource.Layout.appirater;
			global::Appirater.Resource.String.appirator_app_title = global::SylaTor.Resource.String.appirator_app_title;
			global::Appirater.Resource.String.appirator_market_url = global::SylaTor.Resource.String.appirator_market_url;
			global::Appirater.Resource.String.email_address = global::SylaTor.Resource.String.email_address;
			global::Appirater.Resource.String.email_chooser_title = global::SylaTor.Resource.String.email_chooser_title;
			global::Appirater.Resource.String.email_subject = global::SylaTor.Resource.String.email_subject;
			global::Appirater.Resource.String.rate = global::SylaTor.Resource.String.rate;
			global::Appirater.Resource.String.rate_cancel = global::SylaTor.Resource.String.rate_cancel;
			global::Appirater.Resource.String.rate_later = global::SylaTor.Resource.String.rate_later;
			global::Appirater.Resource.String.rate_message = global::SylaTor.Resource.String.rate_message;
			global::Appirater.Resource.String.rate_title = global::SylaTor.Resource.String.rate_title;
			global::Appirater.Resource.Style.appiratorButton = global::SylaTor.Resource.Style.appiratorButton;
			global::RentaTec.Resource.String.ApplicationName = global::SylaTor.Resource.String.ApplicationName;
			global::RentaTec.Resource.String.Hello = global::SylaTor.Resource.String.Hello;
		}
		
		public partial class Animation {
			
			// aapt resource value: 0x7f040003
			public const int left_in = 2130968579;
			
			// aapt resource value: 0x7f040004
			public const int left_out = 2130968580;
			
			// aapt resource value: 0x7f040000
			public const int None = 2130968576;
			
			// aapt resource value: 0x7f040005
			public const int slide_from_bottom = 2130968581;
			
			// aapt resource value: 0x7f040006
			public const int slide_from_top = 2130968582;
			
			// aapt resource value: 0x7f040007
			public const int slide_from_top_exit = 2130968583;
			
			// aapt resource value: 0x7f040001
			public const int SlideDown = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int SlideUp = 2130968578;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public partial class Attribute {
			
			// aapt resource value: 0x7f010001
			public const int cameraBearing = 2130771969;
			
			// aapt resource value: 0x7f010002
			public const int cameraTargetLat = 2130771970;
			
			// aapt resource value: 0x7f010003
			public const int cameraTargetLng = 2130771971;
			
			// aapt resource value: 0x7f010004
			public const int cameraTilt = 2130771972;
			
			// aapt resource value: 0x7f010005
			public const int cameraZoom = 2130771973;
			
			// aapt resource value: 0x7f010014
			public const int centered = 2130771988;
			
			// aapt resource value: 0x7f01001c
			public const int clipPadding = 2130771996;
			
			// aapt resource value: 0x7f010015
			public const int fillColor = 2130771989;
			
			// aapt resource value: 0x7f01001d
			public const int footerColor = 2130771997;
			
			// aapt resource value: 0x7f010020
			public const int footerIndicatorHeight = 2130772000;
			
			// aapt resource value: 0x7f01001f
			public const int footerIndicatorStyle = 2130771999;
			
			// aapt resource value: 0x7f010021
			public const int footerIndicatorUnderlinePadding = 2130772001;
			
			// aapt resource value: 0x7f01001e
			public const int footerLineHeight = 2130771998;
			
			// aapt resource value: 0x7f010022
			public const int footerPadding = 2130772002;
			
			// aapt resource value: 0x7f010000
			public const int mapType = 2130771968;
			
			// aapt resource value: 0x7f010017
			public const int orientation = 2130771991;
			
			// aapt resource value: 0x7f010016
			public const int pageColor = 2130771990;
			
			// aapt resource value: 0x7f010018
			public const int radius = 2130771992;
			
			// aapt resource value: 0x7f010024
			public const int selectedBold = 2130772004;
			
			// aapt resource value: 0x7f010023
			public const int selectedColor = 2130772003;
			
			// aapt resource value: 0x7f01000e
			public const int side = 2130771982;
			
			// aapt resource value: 0x7f010019
			public const int snap = 2130771993;
			
			// aapt resource value: 0x7f01001a
			public const int strokeColor = 2130771994;
			
			// aapt resource value: 0x7f01001b
			public const int strokeWidth = 2130771995;
			
			// aapt resource value: 0x7f010025
			public const int textColor = 2130772005;
			
			// aapt resource value: 0x7f010026
			public const int textSize = 2130772006;
			
			// aapt resource value: 0x7f010027
			public const int titlePadding = 2130772007;
			
			// aapt resource value: 0x7f010028
			public const int topPadding = 2130772008;
			
			// aapt resource value: 0x7f01000f
			public const int type = 2130771983;
			
			// aapt resource value: 0x7f010006
			public const int uiCompass = 2130771974;
			
			// aapt resource value: 0x7f010007
			public const int uiRotateGestures = 2130771975;
			
			// aapt resource value: 0x7f010008
			public const int uiScrollGestures = 2130771976;
			
			// aapt resource value: 0x7f010009
			public const int uiTiltGestures = 2130771977;
			
			// aapt resource value: 0x7f01000a
			public const int uiZoomControls = 2130771978;
			
			// aapt resource value: 0x7f01000b
			public const int uiZoomGestures = 2130771979;
			
			// aapt resource value: 0x7f01000c
			public const int useViewLifecycle = 2130771980;
			
			// aapt resource value: 0x7f010010
			public const int vpiCirclePageIndicatorStyle = 2130771984;
			
			// aapt resource value: 0x7f010012
			public const int vpiTabPageIndicatorStyle = 2130771986;
			
			// aapt resource value: 0x7f010013
			public const int vpiTabTextStyle = 2130771987;
			
			// aapt resource value: 0x7f010011
			public const int vpiTitlePageIndicatorStyle = 2130771985;
			
			// aapt resource value: 0x7f01000d
			public const int zOrderOnTop = 2130771981;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Boolean {
			
			// aapt resource value: 0x7f090001
			public const int appirator_send_email = 2131296257;
			
			// aapt resource value: 0x7f090000
			public const int appirator_test_mode = 2131296256;
			
			static Boolean() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
		}
		
		public partial class Color {
			
			// aapt resource value: 0x7f05000b
			public const int appirator_button_end_color = 2131034123;
			
			// aapt resource value: 0x7f05000a
			public const int appirator_button_start_color = 2131034122;
			
			// aapt resource value: 0x7f05000c
			public const int appirator_button_text_color = 2131034124;
			
			// aapt resource value: 0x7f05000d
			public const int appirator_text_color = 2131034125;
			
			// aapt resource value: 0x7f05000e
			public const int background_color = 2131034126;
			
			// aapt resource value: 0x7f050009
			public const int common_action_bar_splitter = 2131034121;
			
			// aapt resource value: 0x7f050000
			public const int common_signin_btn_dark_text_default = 2131034112;
			
			// aapt resource value: 0x7f050002
			public const int common_signin_btn_dark_text_disabled = 2131034114;
			
			// aapt resource value: 0x7f050003
			public const int common_signin_btn_dark_text_focused = 2131034115;
			
			// aapt resource value: 0x7f050001
			public const int common_signin_btn_dark_text_pressed = 2131034113;
			
			// aapt resource value: 0x7f050008
			public const int common_signin_btn_default_background = 2131034120;
			
			// aapt resource value: 0x7f050004
			public const int common_signin_btn_light_text_default = 2131034116;
			
			// aapt resource value: 0x7f050006
			public const int common_signin_btn_light_text_disabled = 2131034118;
			
			// aapt resource value: 0x7f050007
			public const int common_signin_btn_light_text_focused = 2131034119;
			
			// aapt resource value: 0x7f050005
			public const int common_signin_btn_light_text_pressed = 2131034117;
			
			// aapt resource value: 0x7f050013
			public const int common_signin_btn_text_dark = 2131034131;
			
			// aapt resource value: 0x7f050014
			public const int common_signin_btn_text_light = 2131034132;
			
			// aapt resource value: 0x7f050011
			public const int grey = 2131034129;
			
			// aapt resource value: 0x7f05000f
			public const int text_color = 2131034127;
			
			// aapt resource value: 0x7f050010
			public const int transparent = 2131034128;
			
			// aapt resource value: 0x7f050012
			public const int white = 2131034130;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public partial class Dimension {
			
			// aapt resource value: 0x7f0b0012
			public const int CellHeight = 2131427346;
			
			// aapt resource value: 0x7f0b0014
			public const int CellMarginLeft = 2131427348;
			
			// aapt resource value: 0x7f0b0013
			public const int CellMarginTop = 2131427347;
			
			// aapt resource value: 0x7f0b0015
			public const int CellTextSize = 2131427349;
			
			// aapt resource value: 0x7f0b0011
			public const int CellWidth = 2131427345;
			
			// aapt resource value: 0x7f0b0010
			public const int WeekMarginLeft = 2131427344;
			
			// aapt resource value: 0x7f0b000f
			public const int WeekMarginTop = 2131427343;
			
			// aapt resource value: 0x7f0b0007
			public const int checkBoxHeight = 2131427335;
			
			// aapt resource value: 0x7f0b0017
			public const int checkBoxPadding = 2131427351;
			
			// aapt resource value: 0x7f0b0016
			public const int controllersPadding = 2131427350;
			
			// aapt resource value: 0x7f0b000e
			public const int logoPadding = 2131427342;
			
			// aapt resource value: 0x7f0b000c
			public const int main_screen_space_after_picture = 2131427340;
			
			// aapt resource value: 0x7f0b0005
			public const int outgoingMargin = 2131427333;
			
			// aapt resource value: 0x7f0b000a
			public const int outgoing_message_bottom_margin = 2131427338;
			
			// aapt resource value: 0x7f0b0008
			public const int outgoing_message_left_margin = 2131427336;
			
			// aapt resource value: 0x7f0b0009
			public const int outgoing_message_right_margin = 2131427337;
			
			// aapt resource value: 0x7f0b000b
			public const int outgoing_message_space_between_elements = 2131427339;
			
			// aapt resource value: 0x7f0b0002
			public const int smallerTextSize = 2131427330;
			
			// aapt resource value: 0x7f0b0006
			public const int standardButtonHeight = 2131427334;
			
			// aapt resource value: 0x7f0b0004
			public const int standardPadding = 2131427332;
			
			// aapt resource value: 0x7f0b0001
			public const int standardTextSize = 2131427329;
			
			// aapt resource value: 0x7f0b0000
			public const int textBoxTextSize = 2131427328;
			
			// aapt resource value: 0x7f0b0003
			public const int textViewHeight = 2131427331;
			
			// aapt resource value: 0x7f0b000d
			public const int triangle_size = 2131427341;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int _blank = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int _page = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int aac = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int ai = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int aiff = 2130837508;
			
			// aapt resource value: 0x7f0200e0
			public const int android_progress_bar = 2130837728;
			
			// aapt resource value: 0x7f020005
			public const int attach_audio = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int attachFile = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int attachSubject = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int attah_gallery = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int audio_pauseButton = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int audio_playButton = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int audio_recordButton = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int audio_stopButton = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int avatar = 2130837517;
			
			// aapt resource value: 0x7f0200e1
			public const int avatar_anon = 2130837729;
			
			// aapt resource value: 0x7f02000e
			public const int avi = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int backButton = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int bmp = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int btn_default_disabled_focused_holo_light = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int btn_default_disabled_holo_light = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int btn_default_focused_holo_light = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int btn_default_holo_light = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int btn_default_normal_holo_light = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int btn_default_pressed_holo_light = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int btn_radio_holo_light = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int btn_radio_off_disabled_focused_holo_light = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int btn_radio_off_disabled_holo_light = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int btn_radio_off_focused_holo_light = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int btn_radio_off_holo_light = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int btn_radio_off_pressed_holo_light = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int btn_radio_on_disabled_focused_holo_light = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int btn_radio_on_disabled_holo_light = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int btn_radio_on_focused_holo_light = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int btn_radio_on_holo_light = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int btn_radio_on_pressed_holo_light = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int button_appirator = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int c = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int common_signin_btn_icon_dark = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int common_signin_btn_icon_disabled_dark = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int common_signin_btn_icon_disabled_focus_dark = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int common_signin_btn_icon_disabled_focus_light = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int common_signin_btn_icon_disabled_light = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int common_signin_btn_icon_focus_dark = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int common_signin_btn_icon_focus_light = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int common_signin_btn_icon_light = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int common_signin_btn_icon_normal_dark = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int common_signin_btn_icon_normal_light = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int common_signin_btn_icon_pressed_dark = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int common_signin_btn_icon_pressed_light = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int common_signin_btn_text_dark = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int common_signin_btn_text_disabled_dark = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int common_signin_btn_text_disabled_focus_dark = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int common_signin_btn_text_disabled_focus_light = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int common_signin_btn_text_disabled_light = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int common_signin_btn_text_focus_dark = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int common_signin_btn_text_focus_light = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int common_signin_btn_text_light = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int common_signin_btn_text_normal_dark = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int common_signin_btn_text_normal_light = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int common_signin_btn_text_pressed_dark = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int common_signin_btn_text_pressed_light = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int cpp = 2130837564;
			
			// aapt resource value: 0x7f0200da
			public const int CreateDotLock = 2130837722;
			
			// aapt resource value: 0x7f0200db
			public const int CreateDotLockA = 2130837723;
			
			// aapt resource value: 0x7f0200dc
			public const int CreateGPS = 2130837724;
			
			// aapt resource value: 0x7f0200dd
			public const int CreateGPSA = 2130837725;
			
			// aapt resource value: 0x7f0200de
			public const int CreatePassword = 2130837726;
			
			// aapt resource value: 0x7f0200df
			public const int CreatePasswordA = 2130837727;
			
			// aapt resource value: 0x7f02003d
			public const int css = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int dat = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int dmg = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int doc = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int dotlock = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int dotLockButton = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int dotlockRed = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int dotLockRedButton = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int dotx = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int draw = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int drawRed = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int dwg = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int dxf = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int edit_text_holo_light = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int envelope = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int eps = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public const int exe = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int file = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int fileAttached = 2130837583;
			
			// aapt resource value: 0x7f020050
			public const int flv = 2130837584;
			
			// aapt resource value: 0x7f020051
			public const int folder = 2130837585;
			
			// aapt resource value: 0x7f020052
			public const int forward = 2130837586;
			
			// aapt resource value: 0x7f020053
			public const int geoLock = 2130837587;
			
			// aapt resource value: 0x7f020054
			public const int geoLockButton = 2130837588;
			
			// aapt resource value: 0x7f020055
			public const int geoLockRed = 2130837589;
			
			// aapt resource value: 0x7f020056
			public const int geoLockRedButton = 2130837590;
			
			// aapt resource value: 0x7f020057
			public const int gif = 2130837591;
			
			// aapt resource value: 0x7f020058
			public const int greenCheckMark = 2130837592;
			
			// aapt resource value: 0x7f020059
			public const int h = 2130837593;
			
			// aapt resource value: 0x7f02005a
			public const int HorizontalProgressBar = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public const int hpp = 2130837595;
			
			// aapt resource value: 0x7f02005c
			public const int html = 2130837596;
			
			// aapt resource value: 0x7f02005d
			public const int ic_launcher = 2130837597;
			
			// aapt resource value: 0x7f02005e
			public const int ics = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public const int imagebtn_default_holo_light = 2130837599;
			
			// aapt resource value: 0x7f020060
			public const int incoming_play = 2130837600;
			
			// aapt resource value: 0x7f020061
			public const int incoming_stop = 2130837601;
			
			// aapt resource value: 0x7f020062
			public const int infoButton = 2130837602;
			
			// aapt resource value: 0x7f020063
			public const int iso = 2130837603;
			
			// aapt resource value: 0x7f020064
			public const int java = 2130837604;
			
			// aapt resource value: 0x7f020065
			public const int jpg = 2130837605;
			
			// aapt resource value: 0x7f020066
			public const int key = 2130837606;
			
			// aapt resource value: 0x7f020067
			public const int list_focused_holo = 2130837607;
			
			// aapt resource value: 0x7f020068
			public const int list_longpressed_holo = 2130837608;
			
			// aapt resource value: 0x7f020069
			public const int list_pressed_holo_light = 2130837609;
			
			// aapt resource value: 0x7f02006a
			public const int list_selector_background_transition_holo_light = 2130837610;
			
			// aapt resource value: 0x7f02006b
			public const int list_selector_disabled_holo_light = 2130837611;
			
			// aapt resource value: 0x7f02006c
			public const int list_selector_holo_light = 2130837612;
			
			// aapt resource value: 0x7f02006d
			public const int @lock = 2130837613;
			
			// aapt resource value: 0x7f02006e
			public const int lockArrowGreenUp = 2130837614;
			
			// aapt resource value: 0x7f02006f
			public const int lockArrowRedUp = 2130837615;
			
			// aapt resource value: 0x7f020070
			public const int lockButtonDefault = 2130837616;
			
			// aapt resource value: 0x7f020071
			public const int lockButtonTouched = 2130837617;
			
			// aapt resource value: 0x7f020072
			public const int lockCircleAreaDefaultHolo = 2130837618;
			
			// aapt resource value: 0x7f020073
			public const int lockCircleAreaGreenHolo = 2130837619;
			
			// aapt resource value: 0x7f020074
			public const int lockCircleAreaRedHolo = 2130837620;
			
			// aapt resource value: 0x7f020075
			public const int lockCircleGreenHolo = 2130837621;
			
			// aapt resource value: 0x7f020076
			public const int lockCircleRedHolo = 2130837622;
			
			// aapt resource value: 0x7f0200e2
			public const int lockpatternIconDeselected = 2130837730;
			
			// aapt resource value: 0x7f0200e3
			public const int lockpatternIconSelected = 2130837731;
			
			// aapt resource value: 0x7f020077
			public const int lockSmall = 2130837623;
			
			// aapt resource value: 0x7f020078
			public const int mid = 2130837624;
			
			// aapt resource value: 0x7f020079
			public const int mp3 = 2130837625;
			
			// aapt resource value: 0x7f02007a
			public const int mp4 = 2130837626;
			
			// aapt resource value: 0x7f02007b
			public const int mpg = 2130837627;
			
			// aapt resource value: 0x7f02007c
			public const int newmessage_play = 2130837628;
			
			// aapt resource value: 0x7f02007d
			public const int newmessage_record = 2130837629;
			
			// aapt resource value: 0x7f02007e
			public const int newmessage_stop = 2130837630;
			
			// aapt resource value: 0x7f0200e4
			public const int notification_icon = 2130837732;
			
			// aapt resource value: 0x7f02007f
			public const int odf = 2130837631;
			
			// aapt resource value: 0x7f020080
			public const int ods = 2130837632;
			
			// aapt resource value: 0x7f020081
			public const int odt = 2130837633;
			
			// aapt resource value: 0x7f020082
			public const int otp = 2130837634;
			
			// aapt resource value: 0x7f020083
			public const int ots = 2130837635;
			
			// aapt resource value: 0x7f020084
			public const int ott = 2130837636;
			
			// aapt resource value: 0x7f020085
			public const int password = 2130837637;
			
			// aapt resource value: 0x7f020086
			public const int passwordButton = 2130837638;
			
			// aapt resource value: 0x7f0200e5
			public const int passwordIconDeselected = 2130837733;
			
			// aapt resource value: 0x7f0200e6
			public const int passwordIconSelected = 2130837734;
			
			// aapt resource value: 0x7f020087
			public const int passwordRed = 2130837639;
			
			// aapt resource value: 0x7f020088
			public const int passwordRedButton = 2130837640;
			
			// aapt resource value: 0x7f0200e7
			public const int pause = 2130837735;
			
			// aapt resource value: 0x7f0200e8
			public const int pb = 2130837736;
			
			// aapt resource value: 0x7f020089
			public const int pdf = 2130837641;
			
			// aapt resource value: 0x7f02008a
			public const int php = 2130837642;
			
			// aapt resource value: 0x7f0200e9
			public const int play = 2130837737;
			
			// aapt resource value: 0x7f02008b
			public const int plus = 2130837643;
			
			// aapt resource value: 0x7f02008c
			public const int png = 2130837644;
			
			// aapt resource value: 0x7f02008d
			public const int ppt = 2130837645;
			
			// aapt resource value: 0x7f02008e
			public const int progress_indeterminate_horizontal_holo_light = 2130837646;
			
			// aapt resource value: 0x7f0200ea
			public const int progressbar = 2130837738;
			
			// aapt resource value: 0x7f02008f
			public const int progressbar_indeterminate_holo1 = 2130837647;
			
			// aapt resource value: 0x7f020090
			public const int progressbar_indeterminate_holo2 = 2130837648;
			
			// aapt resource value: 0x7f020091
			public const int progressbar_indeterminate_holo3 = 2130837649;
			
			// aapt resource value: 0x7f020092
			public const int progressbar_indeterminate_holo4 = 2130837650;
			
			// aapt resource value: 0x7f020093
			public const int progressbar_indeterminate_holo5 = 2130837651;
			
			// aapt resource value: 0x7f020094
			public const int progressbar_indeterminate_holo6 = 2130837652;
			
			// aapt resource value: 0x7f020095
			public const int progressbar_indeterminate_holo7 = 2130837653;
			
			// aapt resource value: 0x7f020096
			public const int progressbar_indeterminate_holo8 = 2130837654;
			
			// aapt resource value: 0x7f020097
			public const int psd = 2130837655;
			
			// aapt resource value: 0x7f020098
			public const int py = 2130837656;
			
			// aapt resource value: 0x7f020099
			public const int qt = 2130837657;
			
			// aapt resource value: 0x7f02009a
			public const int rar = 2130837658;
			
			// aapt resource value: 0x7f02009b
			public const int rb = 2130837659;
			
			// aapt resource value: 0x7f02009c
			public const int refreshButton = 2130837660;
			
			// aapt resource value: 0x7f02009d
			public const int rtf = 2130837661;
			
			// aapt resource value: 0x7f02009e
			public const int securebag = 2130837662;
			
			// aapt resource value: 0x7f02009f
			public const int secureBagGreen = 2130837663;
			
			// aapt resource value: 0x7f0200a0
			public const int securebagIco = 2130837664;
			
			// aapt resource value: 0x7f0200a1
			public const int securebagRed = 2130837665;
			
			// aapt resource value: 0x7f0200a2
			public const int SelectCalendarDay = 2130837666;
			
			// aapt resource value: 0x7f0200a3
			public const int sendButton = 2130837667;
			
			// aapt resource value: 0x7f0200a4
			public const int sendButton_disabled = 2130837668;
			
			// aapt resource value: 0x7f0200a5
			public const int sendButtonSelector = 2130837669;
			
			// aapt resource value: 0x7f0200a6
			public const int settings_auto_decrypt = 2130837670;
			
			// aapt resource value: 0x7f0200a7
			public const int settings_email = 2130837671;
			
			// aapt resource value: 0x7f0200a8
			public const int settings_faq = 2130837672;
			
			// aapt resource value: 0x7f0200a9
			public const int settings_feedback = 2130837673;
			
			// aapt resource value: 0x7f0200aa
			public const int settings_like = 2130837674;
			
			// aapt resource value: 0x7f0200ab
			public const int settings_notification = 2130837675;
			
			// aapt resource value: 0x7f0200ac
			public const int settings_survey = 2130837676;
			
			// aapt resource value: 0x7f0200ad
			public const int settings_update = 2130837677;
			
			// aapt resource value: 0x7f0200ae
			public const int settings_youtube = 2130837678;
			
			// aapt resource value: 0x7f0200af
			public const int showIconsButton = 2130837679;
			
			// aapt resource value: 0x7f0200b0
			public const int signInButton = 2130837680;
			
			// aapt resource value: 0x7f0200b1
			public const int signInLogo = 2130837681;
			
			// aapt resource value: 0x7f0200b2
			public const int signUpButton = 2130837682;
			
			// aapt resource value: 0x7f0200b3
			public const int signUpImage = 2130837683;
			
			// aapt resource value: 0x7f0200b4
			public const int signUpLogo = 2130837684;
			
			// aapt resource value: 0x7f0200b5
			public const int splash = 2130837685;
			
			// aapt resource value: 0x7f0200b6
			public const int sql = 2130837686;
			
			// aapt resource value: 0x7f0200b7
			public const int startRecordingButton = 2130837687;
			
			// aapt resource value: 0x7f0200b8
			public const int stopRecordingButton = 2130837688;
			
			// aapt resource value: 0x7f0200b9
			public const int tab_selected_focused_holo = 2130837689;
			
			// aapt resource value: 0x7f0200ba
			public const int tab_selected_holo = 2130837690;
			
			// aapt resource value: 0x7f0200bb
			public const int tab_selected_pressed_holo = 2130837691;
			
			// aapt resource value: 0x7f0200bc
			public const int tab_unselected_focused_holo = 2130837692;
			
			// aapt resource value: 0x7f0200bd
			public const int tab_unselected_holo = 2130837693;
			
			// aapt resource value: 0x7f0200be
			public const int tab_unselected_pressed_holo = 2130837694;
			
			// aapt resource value: 0x7f0200bf
			public const int tabStrip = 2130837695;
			
			// aapt resource value: 0x7f0200c0
			public const int textfield_activated_holo_light = 2130837696;
			
			// aapt resource value: 0x7f0200c1
			public const int textfield_default_holo_light = 2130837697;
			
			// aapt resource value: 0x7f0200c2
			public const int textfield_disabled_focused_holo_light = 2130837698;
			
			// aapt resource value: 0x7f0200c3
			public const int textfield_disabled_holo_light = 2130837699;
			
			// aapt resource value: 0x7f0200c4
			public const int textfield_focused_holo_light = 2130837700;
			
			// aapt resource value: 0x7f0200c5
			public const int tga = 2130837701;
			
			// aapt resource value: 0x7f0200c6
			public const int tgz = 2130837702;
			
			// aapt resource value: 0x7f0200c7
			public const int tiff = 2130837703;
			
			// aapt resource value: 0x7f0200c8
			public const int timeLock = 2130837704;
			
			// aapt resource value: 0x7f0200c9
			public const int timeLockButton = 2130837705;
			
			// aapt resource value: 0x7f0200ca
			public const int timeLockRed = 2130837706;
			
			// aapt resource value: 0x7f0200cb
			public const int timeLockRedButton = 2130837707;
			
			// aapt resource value: 0x7f0200cc
			public const int trash = 2130837708;
			
			// aapt resource value: 0x7f0200eb
			public const int trash_default_big = 2130837739;
			
			// aapt resource value: 0x7f0200ec
			public const int trash_default_small = 2130837740;
			
			// aapt resource value: 0x7f0200ed
			public const int trash_red_big = 2130837741;
			
			// aapt resource value: 0x7f0200ee
			public const int trash_red_small = 2130837742;
			
			// aapt resource value: 0x7f0200cd
			public const int trashOpen = 2130837709;
			
			// aapt resource value: 0x7f0200ce
			public const int trashOpenSmall = 2130837710;
			
			// aapt resource value: 0x7f0200cf
			public const int trashSmall = 2130837711;
			
			// aapt resource value: 0x7f0200d0
			public const int txt = 2130837712;
			
			// aapt resource value: 0x7f0200d1
			public const int vpi__tab_indicator = 2130837713;
			
			// aapt resource value: 0x7f0200ef
			public const int watchIconDeselected = 2130837743;
			
			// aapt resource value: 0x7f0200f0
			public const int watchIconSelected = 2130837744;
			
			// aapt resource value: 0x7f0200d2
			public const int wav = 2130837714;
			
			// aapt resource value: 0x7f0200d3
			public const int writeNewMessage = 2130837715;
			
			// aapt resource value: 0x7f0200d4
			public const int xButton = 2130837716;
			
			// aapt resource value: 0x7f0200d5
			public const int xls = 2130837717;
			
			// aapt resource value: 0x7f0200d6
			public const int xlsx = 2130837718;
			
			// aapt resource value: 0x7f0200d7
			public const int xml = 2130837719;
			
			// aapt resource value: 0x7f0200d8
			public const int yml = 2130837720;
			
			// aapt resource value: 0x7f0200d9
			public const int zip = 2130837721;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7f0600b5
			public const int actv_address_text = 2131099829;
			
			// aapt resource value: 0x7f0600b6
			public const int attachedFileIcon = 2131099830;
			
			// aapt resource value: 0x7f0600b7
			public const int attachedMessageLayout = 2131099831;
			
			// aapt resource value: 0x7f0600b8
			public const int avatar = 2131099832;
			
			// aapt resource value: 0x7f0600b9
			public const int b_delete_button = 2131099833;
			
			// aapt resource value: 0x7f0600ba
			public const int b_erase_button = 2131099834;
			
			// aapt resource value: 0x7f0600bb
			public const int b_save_button = 2131099835;
			
			// aapt resource value: 0x7f06009e
			public const int Back = 2131099806;
			
			// aapt resource value: 0x7f0600bc
			public const int calendarView = 2131099836;
			
			// aapt resource value: 0x7f0600bd
			public const int checkBox1 = 2131099837;
			
			// aapt resource value: 0x7f0600be
			public const int checkBox2 = 2131099838;
			
			// aapt resource value: 0x7f0600bf
			public const int cnvAddress = 2131099839;
			
			// aapt resource value: 0x7f0600c0
			public const int cnvAvatar = 2131099840;
			
			// aapt resource value: 0x7f0600c1
			public const int cnvDate = 2131099841;
			
			// aapt resource value: 0x7f0600c2
			public const int cnvEnvelope = 2131099842;
			
			// aapt resource value: 0x7f0600c3
			public const int cnvName = 2131099843;
			
			// aapt resource value: 0x7f0600c4
			public const int cnvUnreadCount = 2131099844;
			
			// aapt resource value: 0x7f0600c5
			public const int contact_tab_contact_status = 2131099845;
			
			// aapt resource value: 0x7f0600c6
			public const int current_date_label = 2131099846;
			
			// aapt resource value: 0x7f06009f
			public const int CurrentTimeLabel = 2131099807;
			
			// aapt resource value: 0x7f0600c7
			public const int decryptImageButton = 2131099847;
			
			// aapt resource value: 0x7f0600a0
			public const int DeleteBtn = 2131099808;
			
			// aapt resource value: 0x7f0600c8
			public const int dialog_layout = 2131099848;
			
			// aapt resource value: 0x7f0600c9
			public const int dialog_tlayout = 2131099849;
			
			// aapt resource value: 0x7f0600ca
			public const int dropdown_item_first_line = 2131099850;
			
			// aapt resource value: 0x7f0600cb
			public const int editText_address = 2131099851;
			
			// aapt resource value: 0x7f0600cc
			public const int editText_date = 2131099852;
			
			// aapt resource value: 0x7f0600cd
			public const int emailText = 2131099853;
			
			// aapt resource value: 0x7f0600a1
			public const int ErrorTextview = 2131099809;
			
			// aapt resource value: 0x7f0600ce
			public const int etxt_search = 2131099854;
			
			// aapt resource value: 0x7f0600cf
			public const int expiration_date_button = 2131099855;
			
			// aapt resource value: 0x7f0600d0
			public const int expiration_time_label = 2131099856;
			
			// aapt resource value: 0x7f0600d1
			public const int expireLabel = 2131099857;
			
			// aapt resource value: 0x7f0600a2
			public const int FileManagerFileDate = 2131099810;
			
			// aapt resource value: 0x7f0600a3
			public const int FileManagerFileImage = 2131099811;
			
			// aapt resource value: 0x7f0600a4
			public const int FileManagerFileName = 2131099812;
			
			// aapt resource value: 0x7f0600a5
			public const int FileManagerFileSize = 2131099813;
			
			// aapt resource value: 0x7f0600d3
			public const int files_item_check_button = 2131099859;
			
			// aapt resource value: 0x7f0600d4
			public const int files_item_image = 2131099860;
			
			// aapt resource value: 0x7f0600d5
			public const int files_item_text = 2131099861;
			
			// aapt resource value: 0x7f0600d2
			public const int fileScrollLayout = 2131099858;
			
			// aapt resource value: 0x7f0600d6
			public const int forwardMailButton = 2131099862;
			
			// aapt resource value: 0x7f0600a6
			public const int Holder = 2131099814;
			
			// aapt resource value: 0x7f0600d7
			public const int imageText = 2131099863;
			
			// aapt resource value: 0x7f0600d8
			public const int imageView_profilePicture = 2131099864;
			
			// aapt resource value: 0x7f0600d9
			public const int info_web_view = 2131099865;
			
			// aapt resource value: 0x7f0600da
			public const int lpv_lock_pattern_view = 2131099866;
			
			// aapt resource value: 0x7f0600db
			public const int mail_from_text = 2131099867;
			
			// aapt resource value: 0x7f0600dc
			public const int mail_to_input = 2131099868;
			
			// aapt resource value: 0x7f0600dd
			public const int mainLayout = 2131099869;
			
			// aapt resource value: 0x7f0600de
			public const int mainLayout1 = 2131099870;
			
			// aapt resource value: 0x7f0600df
			public const int map = 2131099871;
			
			// aapt resource value: 0x7f0600a7
			public const int MaxTimeLabel = 2131099815;
			
			// aapt resource value: 0x7f0600e2
			public const int message_dialog_parent = 2131099874;
			
			// aapt resource value: 0x7f0600e0
			public const int messageImage = 2131099872;
			
			// aapt resource value: 0x7f0600a8
			public const int MessageIsSecure = 2131099816;
			
			// aapt resource value: 0x7f0600a9
			public const int MessageIsSet = 2131099817;
			
			// aapt resource value: 0x7f0600aa
			public const int MessageIsUnSecure = 2131099818;
			
			// aapt resource value: 0x7f0600e1
			public const int messageLayoutBase = 2131099873;
			
			// aapt resource value: 0x7f0600e3
			public const int messages_attach_audio = 2131099875;
			
			// aapt resource value: 0x7f0600e4
			public const int messages_attach_icon = 2131099876;
			
			// aapt resource value: 0x7f0600e5
			public const int messages_attach_layout = 2131099877;
			
			// aapt resource value: 0x7f0600e6
			public const int messages_calendar = 2131099878;
			
			// aapt resource value: 0x7f0600e7
			public const int messages_cc_bcc = 2131099879;
			
			// aapt resource value: 0x7f0600e8
			public const int messages_delete_audio = 2131099880;
			
			// aapt resource value: 0x7f0600e9
			public const int messages_encryptions = 2131099881;
			
			// aapt resource value: 0x7f0600ea
			public const int messages_file = 2131099882;
			
			// aapt resource value: 0x7f0600eb
			public const int messages_first_icon = 2131099883;
			
			// aapt resource value: 0x7f0600ec
			public const int messages_gallery = 2131099884;
			
			// aapt resource value: 0x7f0600ed
			public const int messages_header = 2131099885;
			
			// aapt resource value: 0x7f0600ee
			public const int messages_reader = 2131099886;
			
			// aapt resource value: 0x7f0600ef
			public const int messages_record_after_layout = 2131099887;
			
			// aapt resource value: 0x7f0600f0
			public const int messages_record_current_time_node = 2131099888;
			
			// aapt resource value: 0x7f0600f1
			public const int messages_record_max_time_node = 2131099889;
			
			// aapt resource value: 0x7f0600f2
			public const int messages_record_play_button = 2131099890;
			
			// aapt resource value: 0x7f0600f3
			public const int messages_record_playback_progress_bar = 2131099891;
			
			// aapt resource value: 0x7f0600f4
			public const int messages_record_playback_stop_button = 2131099892;
			
			// aapt resource value: 0x7f0600f5
			public const int messages_record_start_button = 2131099893;
			
			// aapt resource value: 0x7f0600f6
			public const int messages_record_stop_button = 2131099894;
			
			// aapt resource value: 0x7f0600f7
			public const int messages_second_icon = 2131099895;
			
			// aapt resource value: 0x7f0600f8
			public const int messages_selected_attach_files_layout = 2131099896;
			
			// aapt resource value: 0x7f0600f9
			public const int messages_send_button = 2131099897;
			
			// aapt resource value: 0x7f0600fa
			public const int messages_subject = 2131099898;
			
			// aapt resource value: 0x7f0600fb
			public const int messages_third_icon = 2131099899;
			
			// aapt resource value: 0x7f0600ab
			public const int MessagesTopLayout = 2131099819;
			
			// aapt resource value: 0x7f0600fc
			public const int mliGenericName = 2131099900;
			
			// aapt resource value: 0x7f0600fd
			public const int new_message = 2131099901;
			
			// aapt resource value: 0x7f0600fe
			public const int next = 2131099902;
			
			// aapt resource value: 0x7f0600ac
			public const int PasswordText = 2131099820;
			
			// aapt resource value: 0x7f0600ff
			public const int passwordText = 2131099903;
			
			// aapt resource value: 0x7f0600ad
			public const int PasswordTextRe = 2131099821;
			
			// aapt resource value: 0x7f0600ae
			public const int PasswordView = 2131099822;
			
			// aapt resource value: 0x7f060100
			public const int path = 2131099904;
			
			// aapt resource value: 0x7f0600b0
			public const int PlaybackProgress = 2131099824;
			
			// aapt resource value: 0x7f0600af
			public const int PlayPauseButton = 2131099823;
			
			// aapt resource value: 0x7f0600b1
			public const int PointWebView = 2131099825;
			
			// aapt resource value: 0x7f060102
			public const int progress_progessbar = 2131099906;
			
			// aapt resource value: 0x7f060101
			public const int progressLayout = 2131099905;
			
			// aapt resource value: 0x7f060080
			public const int PullToRefreshButton = 2131099776;
			
			// aapt resource value: 0x7f06007e
			public const int PullToRefreshHeader = 2131099774;
			
			// aapt resource value: 0x7f060103
			public const int pulltorefreshlistview_imagebutton = 2131099907;
			
			// aapt resource value: 0x7f060104
			public const int pulltorefreshlistview_progressbar = 2131099908;
			
			// aapt resource value: 0x7f060105
			public const int pulltorefreshlistview_textview = 2131099909;
			
			// aapt resource value: 0x7f060081
			public const int PullToRefreshProgress = 2131099777;
			
			// aapt resource value: 0x7f06007f
			public const int PullToRefreshText = 2131099775;
			
			// aapt resource value: 0x7f060106
			public const int read_contacts_button = 2131099910;
			
			// aapt resource value: 0x7f060107
			public const int read_contacts_progressbar = 2131099911;
			
			// aapt resource value: 0x7f060108
			public const int read_contacts_text = 2131099912;
			
			// aapt resource value: 0x7f060109
			public const int recordSaveBtn = 2131099913;
			
			// aapt resource value: 0x7f06010a
			public const int recordText = 2131099914;
			
			// aapt resource value: 0x7f06010b
			public const int repasswordText = 2131099915;
			
			// aapt resource value: 0x7f06010c
			public const int rightArrowLayout = 2131099916;
			
			// aapt resource value: 0x7f06010d
			public const int save_button = 2131099917;
			
			// aapt resource value: 0x7f0600b2
			public const int SaveBtn = 2131099826;
			
			// aapt resource value: 0x7f06010e
			public const int smallExpiredImage = 2131099918;
			
			// aapt resource value: 0x7f06010f
			public const int smallIconLayout = 2131099919;
			
			// aapt resource value: 0x7f060110
			public const int smallLocationImage = 2131099920;
			
			// aapt resource value: 0x7f060111
			public const int smallLockPatternImage = 2131099921;
			
			// aapt resource value: 0x7f060112
			public const int smallPasswdImage = 2131099922;
			
			// aapt resource value: 0x7f0600b3
			public const int SmallTrashButton = 2131099827;
			
			// aapt resource value: 0x7f060113
			public const int taptorefreshheader_button = 2131099923;
			
			// aapt resource value: 0x7f060114
			public const int taptorefreshheader_progressbar = 2131099924;
			
			// aapt resource value: 0x7f060115
			public const int taptorefreshheader_status = 2131099925;
			
			// aapt resource value: 0x7f0600b4
			public const int TextView1 = 2131099828;
			
			// aapt resource value: 0x7f060116
			public const int textView1 = 2131099926;
			
			// aapt resource value: 0x7f060117
			public const int textView3 = 2131099927;
			
			// aapt resource value: 0x7f060118
			public const int textView4 = 2131099928;
			
			// aapt resource value: 0x7f060119
			public const int timeView = 2131099929;
			
			// aapt resource value: 0x7f06011a
			public const int trashImageButton = 2131099930;
			
			// aapt resource value: 0x7f06011b
			public const int tutorial_header = 2131099931;
			
			// aapt resource value: 0x7f06011c
			public const int tutorial_message = 2131099932;
			
			// aapt resource value: 0x7f06011d
			public const int tv_pattern_info_pattern_view = 2131099933;
			
			// aapt resource value: 0x7f06011e
			public const int txt_progresstitle = 2131099934;
			
			// aapt resource value: 0x7f060051
			public const int Webview = 2131099729;
			
			// aapt resource value: 0x7f060049
			public const int actionButtonLayout = 2131099721;
			
			// aapt resource value: 0x7f06004c
			public const int addToSecureBagButton = 2131099724;
			
			// aapt resource value: 0x7f060070
			public const int addressAutoComplete = 2131099760;
			
			// aapt resource value: 0x7f060014
			public const int addressLabel = 2131099668;
			
			// aapt resource value: 0x7f06005f
			public const int afterRecordLayout = 2131099743;
			
			// aapt resource value: 0x7f060063
			public const int attachAudioButton = 2131099747;
			
			// aapt resource value: 0x7f060056
			public const int attachButton = 2131099734;
			
			// aapt resource value: 0x7f060057
			public const int attachGalleryButton = 2131099735;
			
			// aapt resource value: 0x7f060055
			public const int attachLayout = 2131099733;
			
			// aapt resource value: 0x7f060043
			public const int audioLayout = 2131099715;
			
			// aapt resource value: 0x7f06002b
			public const int backPicture = 2131099691;
			
			// aapt resource value: 0x7f06007b
			public const int buttonLinearLayout = 2131099771;
			
			// aapt resource value: 0x7f06000e
			public const int calendar = 2131099662;
			
			// aapt resource value: 0x7f06000d
			public const int cancel = 2131099661;
			
			// aapt resource value: 0x7f060072
			public const int checkMarkImage = 2131099762;
			
			// aapt resource value: 0x7f06001e
			public const int composeButton = 2131099678;
			
			// aapt resource value: 0x7f060021
			public const int currentDateLabel = 2131099681;
			
			// aapt resource value: 0x7f060047
			public const int currentTimeLabel = 2131099719;
			
			// aapt resource value: 0x7f060015
			public const int dateLabel = 2131099669;
			
			// aapt resource value: 0x7f060050
			public const int decryptButton = 2131099728;
			
			// aapt resource value: 0x7f06004e
			public const int decryptButtonLayout = 2131099726;
			
			// aapt resource value: 0x7f060030
			public const int deleteButton = 2131099696;
			
			// aapt resource value: 0x7f06003c
			public const int dotLockIcon = 2131099708;
			
			// aapt resource value: 0x7f06001f
			public const int dropDownText = 2131099679;
			
			// aapt resource value: 0x7f06008e
			public const int emailCheckBox = 2131099790;
			
			// aapt resource value: 0x7f06008d
			public const int emailCheckLayout = 2131099789;
			
			// aapt resource value: 0x7f06008b
			public const int emailLayout = 2131099787;
			
			// aapt resource value: 0x7f06008c
			public const int emailTextBox = 2131099788;
			
			// aapt resource value: 0x7f06006f
			public const int emptyLayout = 2131099759;
			
			// aapt resource value: 0x7f060066
			public const int emptyTextView = 2131099750;
			
			// aapt resource value: 0x7f060087
			public const int enableNotification = 2131099783;
			
			// aapt resource value: 0x7f060058
			public const int enableSubject = 2131099736;
			
			// aapt resource value: 0x7f060054
			public const int encryptionLayout = 2131099732;
			
			// aapt resource value: 0x7f060017
			public const int envelopePicture = 2131099671;
			
			// aapt resource value: 0x7f06006b
			public const int eraseButton = 2131099755;
			
			// aapt resource value: 0x7f060075
			public const int errorLinearLayout = 2131099765;
			
			// aapt resource value: 0x7f060076
			public const int errorTextView = 2131099766;
			
			// aapt resource value: 0x7f060023
			public const int expDateButton = 2131099683;
			
			// aapt resource value: 0x7f06003b
			public const int expirationIcon = 2131099707;
			
			// aapt resource value: 0x7f060037
			public const int expirationLabel = 2131099703;
			
			// aapt resource value: 0x7f060035
			public const int expirationLabelsLayout = 2131099701;
			
			// aapt resource value: 0x7f060020
			public const int expirationLayout = 2131099680;
			
			// aapt resource value: 0x7f06003d
			public const int fileAttachedIcon = 2131099709;
			
			// aapt resource value: 0x7f060029
			public const int fileDate = 2131099689;
			
			// aapt resource value: 0x7f06002a
			public const int fileDeleteButton = 2131099690;
			
			// aapt resource value: 0x7f060026
			public const int fileImage = 2131099686;
			
			// aapt resource value: 0x7f060042
			public const int fileLayout = 2131099714;
			
			// aapt resource value: 0x7f060027
			public const int fileName = 2131099687;
			
			// aapt resource value: 0x7f06002c
			public const int filePath = 2131099692;
			
			// aapt resource value: 0x7f060028
			public const int fileSize = 2131099688;
			
			// aapt resource value: 0x7f060082
			public const int fileSizeLabel = 2131099778;
			
			// aapt resource value: 0x7f06001a
			public const int footerButton = 2131099674;
			
			// aapt resource value: 0x7f06000f
			public const int footerLayout = 2131099663;
			
			// aapt resource value: 0x7f06004a
			public const int forwardButton = 2131099722;
			
			// aapt resource value: 0x7f06003a
			public const int geoLocationIcon = 2131099706;
			
			// aapt resource value: 0x7f060006
			public const int horizontal = 2131099654;
			
			// aapt resource value: 0x7f060004
			public const int hybrid = 2131099652;
			
			// aapt resource value: 0x7f060038
			public const int iconLayout = 2131099704;
			
			// aapt resource value: 0x7f060089
			public const int imageLayout = 2131099785;
			
			// aapt resource value: 0x7f06001b
			public const int indicator = 2131099675;
			
			// aapt resource value: 0x7f060094
			public const int infoButton = 2131099796;
			
			// aapt resource value: 0x7f060092
			public const int infoButtonLayout = 2131099794;
			
			// aapt resource value: 0x7f060069
			public const int infoTextView = 2131099753;
			
			// aapt resource value: 0x7f06008f
			public const int keepMeCheckBox = 2131099791;
			
			// aapt resource value: 0x7f060031
			public const int linearLayout1 = 2131099697;
			
			// aapt resource value: 0x7f060068
			public const int loadingProgress = 2131099752;
			
			// aapt resource value: 0x7f060067
			public const int loadingTextView = 2131099751;
			
			// aapt resource value: 0x7f06006a
			public const int lockPatternView = 2131099754;
			
			// aapt resource value: 0x7f060018
			public const int mainFooterLayout = 2131099672;
			
			// aapt resource value: 0x7f06006e
			public const int mainScreenDetailsLinearLayout = 2131099758;
			
			// aapt resource value: 0x7f06002d
			public const int mapLayout = 2131099693;
			
			// aapt resource value: 0x7f06002f
			public const int mapTextView = 2131099695;
			
			// aapt resource value: 0x7f06002e
			public const int mapView = 2131099694;
			
			// aapt resource value: 0x7f06000a
			public const int message = 2131099658;
			
			// aapt resource value: 0x7f060033
			public const int messageLayout = 2131099699;
			
			// aapt resource value: 0x7f06006c
			public const int messageLayoutLinearLayout = 2131099756;
			
			// aapt resource value: 0x7f060013
			public const int nameLabel = 2131099667;
			
			// aapt resource value: 0x7f06006d
			public const int newMessage = 2131099757;
			
			// aapt resource value: 0x7f06001d
			public const int newMessageButtonLayout = 2131099677;
			
			// aapt resource value: 0x7f060053
			public const int newMessageLayout = 2131099731;
			
			// aapt resource value: 0x7f060052
			public const int newMessageRootLayout = 2131099730;
			
			// aapt resource value: 0x7f060011
			public const int nextButton = 2131099665;
			
			// aapt resource value: 0x7f060000
			public const int none = 2131099648;
			
			// aapt resource value: 0x7f060001
			public const int normal = 2131099649;
			
			// aapt resource value: 0x7f06001c
			public const int pager = 2131099676;
			
			// aapt resource value: 0x7f060039
			public const int passwordIcon = 2131099705;
			
			// aapt resource value: 0x7f060073
			public const int passwordLayout = 2131099763;
			
			// aapt resource value: 0x7f060077
			public const int passwordLinearLayout = 2131099767;
			
			// aapt resource value: 0x7f060078
			public const int passwordTextBox = 2131099768;
			
			// aapt resource value: 0x7f060084
			public const int pauseButton = 2131099780;
			
			// aapt resource value: 0x7f060044
			public const int playButton = 2131099716;
			
			// aapt resource value: 0x7f060046
			public const int playbackProgressBar = 2131099718;
			
			// aapt resource value: 0x7f06009a
			public const int policyTextView = 2131099802;
			
			// aapt resource value: 0x7f060010
			public const int previousButton = 2131099664;
			
			// aapt resource value: 0x7f060012
			public const int profilePicture = 2131099666;
			
			// aapt resource value: 0x7f060064
			public const int progressBar = 2131099748;
			
			// aapt resource value: 0x7f06007d
			public const int progressBarImagesLayout = 2131099773;
			
			// aapt resource value: 0x7f060040
			public const int progressBarLayout = 2131099712;
			
			// aapt resource value: 0x7f06007c
			public const int progressBarTitle = 2131099772;
			
			// aapt resource value: 0x7f06000b
			public const int rate = 2131099659;
			
			// aapt resource value: 0x7f06000c
			public const int rateLater = 2131099660;
			
			// aapt resource value: 0x7f060097
			public const int rePasswordLayout = 2131099799;
			
			// aapt resource value: 0x7f060079
			public const int rePasswordLinearLayout = 2131099769;
			
			// aapt resource value: 0x7f06007a
			public const int rePasswordTextBox = 2131099770;
			
			// aapt resource value: 0x7f06005d
			public const int recordButton = 2131099741;
			
			// aapt resource value: 0x7f060083
			public const int recordButtonLabel = 2131099779;
			
			// aapt resource value: 0x7f060061
			public const int recordNewButton = 2131099745;
			
			// aapt resource value: 0x7f060048
			public const int relativeLayout1 = 2131099720;
			
			// aapt resource value: 0x7f060098
			public const int repasswordTextBox = 2131099800;
			
			// aapt resource value: 0x7f06004b
			public const int replyButton = 2131099723;
			
			// aapt resource value: 0x7f060002
			public const int satellite = 2131099650;
			
			// aapt resource value: 0x7f060025
			public const int saveButton = 2131099685;
			
			// aapt resource value: 0x7f060019
			public const int searchField = 2131099673;
			
			// aapt resource value: 0x7f060065
			public const int sectionDateLabel = 2131099749;
			
			// aapt resource value: 0x7f06003e
			public const int secureBagIcon = 2131099710;
			
			// aapt resource value: 0x7f060062
			public const int sendButton = 2131099746;
			
			// aapt resource value: 0x7f06009b
			public const int separatorTextView = 2131099803;
			
			// aapt resource value: 0x7f06009c
			public const int serviceTextView = 2131099804;
			
			// aapt resource value: 0x7f060085
			public const int settingsIcon = 2131099781;
			
			// aapt resource value: 0x7f060086
			public const int settingsText = 2131099782;
			
			// aapt resource value: 0x7f06005a
			public const int showEncryptionIconsButton = 2131099738;
			
			// aapt resource value: 0x7f060091
			public const int signInButton = 2131099793;
			
			// aapt resource value: 0x7f060090
			public const int signInButtonLayout = 2131099792;
			
			// aapt resource value: 0x7f06008a
			public const int signInImageView = 2131099786;
			
			// aapt resource value: 0x7f060093
			public const int signUpButton = 2131099795;
			
			// aapt resource value: 0x7f060099
			public const int signUpButtonLayout = 2131099801;
			
			// aapt resource value: 0x7f060088
			public const int singInRelativeLayout = 2131099784;
			
			// aapt resource value: 0x7f060096
			public const int singUpImageView = 2131099798;
			
			// aapt resource value: 0x7f060095
			public const int singUpRelativeLayout = 2131099797;
			
			// aapt resource value: 0x7f060005
			public const int small = 2131099653;
			
			// aapt resource value: 0x7f06005e
			public const int stopButton = 2131099742;
			
			// aapt resource value: 0x7f060060
			public const int stopPlaybackButton = 2131099744;
			
			// aapt resource value: 0x7f06005b
			public const int subjectField = 2131099739;
			
			// aapt resource value: 0x7f06003f
			public const int subjectLabel = 2131099711;
			
			// aapt resource value: 0x7f060071
			public const int subjectLayout = 2131099761;
			
			// aapt resource value: 0x7f060003
			public const int terrain = 2131099651;
			
			// aapt resource value: 0x7f06005c
			public const int textField = 2131099740;
			
			// aapt resource value: 0x7f060041
			public const int textLabel = 2131099713;
			
			// aapt resource value: 0x7f060022
			public const int textLayout = 2131099682;
			
			// aapt resource value: 0x7f060074
			public const int textRelativeLayout = 2131099764;
			
			// aapt resource value: 0x7f060059
			public const int textsLayout = 2131099737;
			
			// aapt resource value: 0x7f060036
			public const int timeLabel = 2131099702;
			
			// aapt resource value: 0x7f060024
			public const int timeTextBox = 2131099684;
			
			// aapt resource value: 0x7f060034
			public const int topLayout = 2131099700;
			
			// aapt resource value: 0x7f060045
			public const int totalTimeLabel = 2131099717;
			
			// aapt resource value: 0x7f06004f
			public const int trashButton = 2131099727;
			
			// aapt resource value: 0x7f06004d
			public const int trashButtonSmall = 2131099725;
			
			// aapt resource value: 0x7f060008
			public const int triangle = 2131099656;
			
			// aapt resource value: 0x7f060032
			public const int triangleLayout = 2131099698;
			
			// aapt resource value: 0x7f060009
			public const int underline = 2131099657;
			
			// aapt resource value: 0x7f060016
			public const int unreadCountLabel = 2131099670;
			
			// aapt resource value: 0x7f06009d
			public const int versionNumberID = 2131099805;
			
			// aapt resource value: 0x7f060007
			public const int vertical = 2131099655;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Integer {
			
			// aapt resource value: 0x7f080002
			public const int appirator_days_before_reminding = 2131230722;
			
			// aapt resource value: 0x7f080000
			public const int appirator_days_until_prompt = 2131230720;
			
			// aapt resource value: 0x7f080001
			public const int appirator_launches_until_prompt = 2131230721;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f030000
			public const int appirater = 2130903040;
			
			// aapt resource value: 0x7f030025
			public const int AttachedFileView = 2130903077;
			
			// aapt resource value: 0x7f030001
			public const int Calendar = 2130903041;
			
			// aapt resource value: 0x7f030037
			public const int calendar_activity = 2130903095;
			
			// aapt resource value: 0x7f030002
			public const int Contact = 2130903042;
			
			// aapt resource value: 0x7f030026
			public const int ContactListItem = 2130903078;
			
			// aapt resource value: 0x7f030003
			public const int Contacts = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int ContactSearch = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int ContactsFooter = 2130903045;
			
			// aapt resource value: 0x7f030027
			public const int ContactsFragment = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int ContactsView = 2130903080;
			
			// aapt resource value: 0x7f030006
			public const int ContactTab2 = 2130903046;
			
			// aapt resource value: 0x7f030038
			public const int dropdown_list_item = 2130903096;
			
			// aapt resource value: 0x7f030007
			public const int DropDownListItem = 2130903047;
			
			// aapt resource value: 0x7f030039
			public const int expiration_date = 2130903097;
			
			// aapt resource value: 0x7f030008
			public const int ExpirationDate = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int File = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int FileAttached = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int FileAttachedNewMessage = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int FileHeader = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int FileList = 2130903053;
			
			// aapt resource value: 0x7f030029
			public const int FileManagerListItem = 2130903081;
			
			// aapt resource value: 0x7f03003a
			public const int files = 2130903098;
			
			// aapt resource value: 0x7f03002a
			public const int GenericListItem = 2130903082;
			
			// aapt resource value: 0x7f03000e
			public const int GoogleMap = 2130903054;
			
			// aapt resource value: 0x7f03002b
			public const int GoogleMapLayout = 2130903083;
			
			// aapt resource value: 0x7f03003b
			public const int header = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int headerview = 2130903100;
			
			// aapt resource value: 0x7f03000f
			public const int IncomingMessage = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int Info = 2130903056;
			
			// aapt resource value: 0x7f03002d
			public const int InfoLayout = 2130903085;
			
			// aapt resource value: 0x7f03002c
			public const int InMessageLayout = 2130903084;
			
			// aapt resource value: 0x7f030011
			public const int layout1 = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int layout2 = 2130903058;
			
			// aapt resource value: 0x7f03003d
			public const int layout_popup_with_search_view = 2130903101;
			
			// aapt resource value: 0x7f03002e
			public const int ListDropDown1 = 2130903086;
			
			// aapt resource value: 0x7f030013
			public const int ListSectionHeader = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int ListStyle = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int LockPattern = 2130903061;
			
			// aapt resource value: 0x7f03002f
			public const int LockPatternLayout = 2130903087;
			
			// aapt resource value: 0x7f03003e
			public const int message_dialog = 2130903102;
			
			// aapt resource value: 0x7f030016
			public const int MessageDialog = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int Messages = 2130903063;
			
			// aapt resource value: 0x7f030030
			public const int MessagesFooter = 2130903088;
			
			// aapt resource value: 0x7f030018
			public const int MessagesHeader = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int NewMessage = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int OutgoingMessage = 2130903066;
			
			// aapt resource value: 0x7f030031
			public const int OutMessageLayout = 2130903089;
			
			// aapt resource value: 0x7f03001b
			public const int Password = 2130903067;
			
			// aapt resource value: 0x7f030032
			public const int PasswordView = 2130903090;
			
			// aapt resource value: 0x7f030033
			public const int PointView = 2130903091;
			
			// aapt resource value: 0x7f03001c
			public const int ProgressBar = 2130903068;
			
			// aapt resource value: 0x7f03003f
			public const int progressbar = 2130903103;
			
			// aapt resource value: 0x7f03001d
			public const int PullToRefreshHeader = 2130903069;
			
			// aapt resource value: 0x7f030040
			public const int pulltorefreshlistview_item = 2130903104;
			
			// aapt resource value: 0x7f03001e
			public const int RecordAudio = 2130903070;
			
			// aapt resource value: 0x7f030034
			public const int RecordAudioView = 2130903092;
			
			// aapt resource value: 0x7f030041
			public const int selected_file_item = 2130903105;
			
			// aapt resource value: 0x7f03001f
			public const int SeparatorLayout = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int SettingsElement = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int SignIn = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int SignUp = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int Tab2 = 2130903075;
			
			// aapt resource value: 0x7f030035
			public const int TapToRefreshHeader = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int ThreadContactView = 2130903094;
			
			// aapt resource value: 0x7f030042
			public const int tutorialdialog = 2130903106;
			
			// aapt resource value: 0x7f030024
			public const int TutorialMessage = 2130903076;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f0700e1
			public const int add_file_fatal = 2131165409;
			
			// aapt resource value: 0x7f0700e2
			public const int add_file_successful = 2131165410;
			
			// aapt resource value: 0x7f070020
			public const int ApplicationName = 2131165216;
			
			// aapt resource value: 0x7f0700e3
			public const int cant_add_audio = 2131165411;
			
			// aapt resource value: 0x7f0700e4
			public const int cant_open_file = 2131165412;
			
			// aapt resource value: 0x7f0700e5
			public const int contact_picker_title = 2131165413;
			
			// aapt resource value: 0x7f0700e6
			public const int contact_tab_all_text = 2131165414;
			
			// aapt resource value: 0x7f0700e7
			public const int contact_tab_error_dialog_cancel = 2131165415;
			
			// aapt resource value: 0x7f0700e8
			public const int contact_tab_error_dialog_ok = 2131165416;
			
			// aapt resource value: 0x7f0700e9
			public const int contact_tab_insec_contacts_text = 2131165417;
			
			// aapt resource value: 0x7f0700ea
			public const int contact_tab_is_refreshing = 2131165418;
			
			// aapt resource value: 0x7f0700eb
			public const int contact_tab_last_refresh = 2131165419;
			
			// aapt resource value: 0x7f0700ec
			public const int contact_tab_names_text = 2131165420;
			
			// aapt resource value: 0x7f0700ed
			public const int contact_tab_no_contacts_in_secure = 2131165421;
			
			// aapt resource value: 0x7f0700ee
			public const int contact_tab_no_contacts_with_secure = 2131165422;
			
			// aapt resource value: 0x7f0700ef
			public const int contact_tab_no_siob_contacts = 2131165423;
			
			// aapt resource value: 0x7f0700f0
			public const int contact_tab_settings_text = 2131165424;
			
			// aapt resource value: 0x7f0700f1
			public const int contactsenderReceiver_fillEmailHint = 2131165425;
			
			// aapt resource value: 0x7f070088
			public const int CurrentDate = 2131165320;
			
			// aapt resource value: 0x7f0700f2
			public const int decoding = 2131165426;
			
			// aapt resource value: 0x7f0700f3
			public const int empty_sign_in_text = 2131165427;
			
			// aapt resource value: 0x7f0700f4
			public const int enable_location_service = 2131165428;
			
			// aapt resource value: 0x7f0700f5
			public const int encrypt_text_progress = 2131165429;
			
			// aapt resource value: 0x7f0700f6
			public const int error_302 = 2131165430;
			
			// aapt resource value: 0x7f0700f7
			public const int error_405 = 2131165431;
			
			// aapt resource value: 0x7f0700f8
			public const int error_406 = 2131165432;
			
			// aapt resource value: 0x7f0700f9
			public const int error_407 = 2131165433;
			
			// aapt resource value: 0x7f0700fa
			public const int error_create_box_text = 2131165434;
			
			// aapt resource value: 0x7f0700fb
			public const int error_expiration_date = 2131165435;
			
			// aapt resource value: 0x7f0700fc
			public const int error_expiration_date_format = 2131165436;
			
			// aapt resource value: 0x7f0700fd
			public const int error_new_machine_url = 2131165437;
			
			// aapt resource value: 0x7f0700fe
			public const int error_no_302 = 2131165438;
			
			// aapt resource value: 0x7f0700ff
			public const int error_no_402 = 2131165439;
			
			// aapt resource value: 0x7f070100
			public const int error_no_405 = 2131165440;
			
			// aapt resource value: 0x7f070101
			public const int error_no_406 = 2131165441;
			
			// aapt resource value: 0x7f070102
			public const int error_no_408 = 2131165442;
			
			// aapt resource value: 0x7f070103
			public const int error_open_folder = 2131165443;
			
			// aapt resource value: 0x7f070104
			public const int exit_dialog_message = 2131165444;
			
			// aapt resource value: 0x7f070105
			public const int exit_dialog_no = 2131165445;
			
			// aapt resource value: 0x7f070106
			public const int exit_dialog_title = 2131165446;
			
			// aapt resource value: 0x7f070107
			public const int exit_dialog_yes = 2131165447;
			
			// aapt resource value: 0x7f070089
			public const int ExpirationDate = 2131165321;
			
			// aapt resource value: 0x7f070108
			public const int file_doesnt_exists = 2131165448;
			
			// aapt resource value: 0x7f070109
			public const int general_errormessage = 2131165449;
			
			// aapt resource value: 0x7f07009b
			public const int GoogleKey = 2131165339;
			
			// aapt resource value: 0x7f0700d6
			public const int GoogleMapConnectionError = 2131165398;
			
			// aapt resource value: 0x7f070021
			public const int Hello = 2131165217;
			
			// aapt resource value: 0x7f07010a
			public const int information = 2131165450;
			
			// aapt resource value: 0x7f07010b
			public const int invalid_email_signup_text = 2131165451;
			
			// aapt resource value: 0x7f07010c
			public const int invalid_email_text = 2131165452;
			
			// aapt resource value: 0x7f07010d
			public const int invalid_password_6_chars_text = 2131165453;
			
			// aapt resource value: 0x7f07010e
			public const int invalid_passwords_text = 2131165454;
			
			// aapt resource value: 0x7f07010f
			public const int location_decryption_failed = 2131165455;
			
			// aapt resource value: 0x7f070110
			public const int location_service_disabled_information = 2131165456;
			
			// aapt resource value: 0x7f070081
			public const int LockPattern3Dots = 2131165313;
			
			// aapt resource value: 0x7f070111
			public const int lockpattern_decryption_failed = 2131165457;
			
			// aapt resource value: 0x7f070078
			public const int LockPatternAdded = 2131165304;
			
			// aapt resource value: 0x7f07007a
			public const int LockPatternCleared = 2131165306;
			
			// aapt resource value: 0x7f07007f
			public const int LockPatternCompleted = 2131165311;
			
			// aapt resource value: 0x7f070080
			public const int LockPatternDecrypt = 2131165312;
			
			// aapt resource value: 0x7f07007b
			public const int LockPatternDraw = 2131165307;
			
			// aapt resource value: 0x7f07007c
			public const int LockPatternReDraw = 2131165308;
			
			// aapt resource value: 0x7f070079
			public const int LockPatternRecorded = 2131165305;
			
			// aapt resource value: 0x7f07007d
			public const int LockPatternRelease = 2131165309;
			
			// aapt resource value: 0x7f07007e
			public const int LockPatternSorry = 2131165310;
			
			// aapt resource value: 0x7f070077
			public const int LockPatternStarted = 2131165303;
			
			// aapt resource value: 0x7f070112
			public const int message_can_not_decrypt = 2131165458;
			
			// aapt resource value: 0x7f070113
			public const int message_corrupted = 2131165459;
			
			// aapt resource value: 0x7f070114
			public const int message_empty = 2131165460;
			
			// aapt resource value: 0x7f070115
			public const int message_list_id_3 = 2131165461;
			
			// aapt resource value: 0x7f070116
			public const int message_password_and_location = 2131165462;
			
			// aapt resource value: 0x7f070117
			public const int message_sending_progress = 2131165463;
			
			// aapt resource value: 0x7f070118
			public const int message_without_password = 2131165464;
			
			// aapt resource value: 0x7f070119
			public const int messages_ask_delete_messages = 2131165465;
			
			// aapt resource value: 0x7f07011a
			public const int messages_ask_delete_messages_yes = 2131165466;
			
			// aapt resource value: 0x7f07011b
			public const int messages_checking = 2131165467;
			
			// aapt resource value: 0x7f07011c
			public const int mli_disabled_add_new_contact = 2131165468;
			
			// aapt resource value: 0x7f07011d
			public const int more_than_1mb = 2131165469;
			
			// aapt resource value: 0x7f07011e
			public const int new_version_message = 2131165470;
			
			// aapt resource value: 0x7f07011f
			public const int new_version_title = 2131165471;
			
			// aapt resource value: 0x7f070121
			public const int no_emoti_text = 2131165473;
			
			// aapt resource value: 0x7f070120
			public const int noAppAvailable = 2131165472;
			
			// aapt resource value: 0x7f070122
			public const int not_enter_password = 2131165474;
			
			// aapt resource value: 0x7f070123
			public const int password_not_match = 2131165475;
			
			// aapt resource value: 0x7f0700d7
			public const int PatternInfoConfirmed = 2131165399;
			
			// aapt resource value: 0x7f0700d8
			public const int PatternInfoDraw = 2131165400;
			
			// aapt resource value: 0x7f0700d9
			public const int PatternInfoDrawStart = 2131165401;
			
			// aapt resource value: 0x7f0700da
			public const int PatternInfoErase = 2131165402;
			
			// aapt resource value: 0x7f0700db
			public const int PatternInfoFewDot = 2131165403;
			
			// aapt resource value: 0x7f0700dc
			public const int PatternInfoNoMatched = 2131165404;
			
			// aapt resource value: 0x7f0700dd
			public const int PatternInfoReDraw = 2131165405;
			
			// aapt resource value: 0x7f07009c
			public const int PlacesKey = 2131165340;
			
			// aapt resource value: 0x7f070124
			public const int progress_decrypt_file = 2131165476;
			
			// aapt resource value: 0x7f070125
			public const int progress_decryption = 2131165477;
			
			// aapt resource value: 0x7f070126
			public const int progress_pull_file = 2131165478;
			
			// aapt resource value: 0x7f070127
			public const int progress_pull_from_server = 2131165479;
			
			// aapt resource value: 0x7f070128
			public const int progress_pull_mail = 2131165480;
			
			// aapt resource value: 0x7f070129
			public const int progressbar_long_signin_text = 2131165481;
			
			// aapt resource value: 0x7f07012a
			public const int progressbar_session_text = 2131165482;
			
			// aapt resource value: 0x7f07012b
			public const int progressbar_signin_text = 2131165483;
			
			// aapt resource value: 0x7f07012c
			public const int progressbar_signup_text = 2131165484;
			
			// aapt resource value: 0x7f07012d
			public const int pulltorefreshlist_refreshing = 2131165485;
			
			// aapt resource value: 0x7f07012e
			public const int pulltorefreshlist_tap = 2131165486;
			
			// aapt resource value: 0x7f070086
			public const int PullToRefreshRelease = 2131165318;
			
			// aapt resource value: 0x7f070085
			public const int PullToRefreshText = 2131165317;
			
			// aapt resource value: 0x7f070087
			public const int PullToRefreshUpdate = 2131165319;
			
			// aapt resource value: 0x7f0700b5
			public const int addTime = 2131165365;
			
			// aapt resource value: 0x7f07009d
			public const int addressLabelHint = 2131165341;
			
			// aapt resource value: 0x7f0700b1
			public const int alertBody = 2131165361;
			
			// aapt resource value: 0x7f070015
			public const int appirator_app_title = 2131165205;
			
			// aapt resource value: 0x7f070016
			public const int appirator_market_url = 2131165206;
			
			// aapt resource value: 0x7f07000f
			public const int auth_client_availability_notification_title = 2131165199;
			
			// aapt resource value: 0x7f070010
			public const int auth_client_play_services_err_notification_msg = 2131165200;
			
			// aapt resource value: 0x7f070011
			public const int auth_client_requested_by_msg = 2131165201;
			
			// aapt resource value: 0x7f0700d4
			public const int auto = 2131165396;
			
			// aapt resource value: 0x7f070025
			public const int cancel = 2131165221;
			
			// aapt resource value: 0x7f070099
			public const int cantOpen = 2131165337;
			
			// aapt resource value: 0x7f070090
			public const int cantPlay = 2131165328;
			
			// aapt resource value: 0x7f0700ae
			public const int cantQuickViewFile = 2131165358;
			
			// aapt resource value: 0x7f0700cb
			public const int checking = 2131165387;
			
			// aapt resource value: 0x7f070006
			public const int common_google_play_services_enable_button = 2131165190;
			
			// aapt resource value: 0x7f070005
			public const int common_google_play_services_enable_text = 2131165189;
			
			// aapt resource value: 0x7f070004
			public const int common_google_play_services_enable_title = 2131165188;
			
			// aapt resource value: 0x7f070003
			public const int common_google_play_services_install_button = 2131165187;
			
			// aapt resource value: 0x7f070001
			public const int common_google_play_services_install_text_phone = 2131165185;
			
			// aapt resource value: 0x7f070002
			public const int common_google_play_services_install_text_tablet = 2131165186;
			
			// aapt resource value: 0x7f070000
			public const int common_google_play_services_install_title = 2131165184;
			
			// aapt resource value: 0x7f070009
			public const int common_google_play_services_unknown_issue = 2131165193;
			
			// aapt resource value: 0x7f07000b
			public const int common_google_play_services_unsupported_text = 2131165195;
			
			// aapt resource value: 0x7f07000a
			public const int common_google_play_services_unsupported_title = 2131165194;
			
			// aapt resource value: 0x7f07000c
			public const int common_google_play_services_update_button = 2131165196;
			
			// aapt resource value: 0x7f070008
			public const int common_google_play_services_update_text = 2131165192;
			
			// aapt resource value: 0x7f070007
			public const int common_google_play_services_update_title = 2131165191;
			
			// aapt resource value: 0x7f07000d
			public const int common_signin_button_text = 2131165197;
			
			// aapt resource value: 0x7f07000e
			public const int common_signin_button_text_long = 2131165198;
			
			// aapt resource value: 0x7f0700b8
			public const int communication = 2131165368;
			
			// aapt resource value: 0x7f0700d5
			public const int confirm = 2131165397;
			
			// aapt resource value: 0x7f0700a3
			public const int contactChoose = 2131165347;
			
			// aapt resource value: 0x7f070066
			public const int contactQuestionHeader = 2131165286;
			
			// aapt resource value: 0x7f070067
			public const int contactQuestionMessage = 2131165287;
			
			// aapt resource value: 0x7f070068
			public const int contactReadingProgressMessage = 2131165288;
			
			// aapt resource value: 0x7f0700a0
			public const int currentDate = 2131165344;
			
			// aapt resource value: 0x7f0700a8
			public const int deFile = 2131165352;
			
			// aapt resource value: 0x7f0700cd
			public const int decryptText = 2131165389;
			
			// aapt resource value: 0x7f0700c8
			public const int decrypting = 2131165384;
			
			// aapt resource value: 0x7f0700d3
			public const int delete = 2131165395;
			
			// aapt resource value: 0x7f070083
			public const int deleteButton = 2131165315;
			
			// aapt resource value: 0x7f070069
			public const int disableContacts = 2131165289;
			
			// aapt resource value: 0x7f0700a7
			public const int dlFile = 2131165351;
			
			// aapt resource value: 0x7f0700c1
			public const int drawError = 2131165377;
			
			// aapt resource value: 0x7f0700bb
			public const int email = 2131165371;
			
			// aapt resource value: 0x7f07004d
			public const int emailAddress = 2131165261;
			
			// aapt resource value: 0x7f07002b
			public const int emailCheckBox = 2131165227;
			
			// aapt resource value: 0x7f07004b
			public const int emailChooser = 2131165259;
			
			// aapt resource value: 0x7f07004c
			public const int emailSubject = 2131165260;
			
			// aapt resource value: 0x7f070029
			public const int emailTextBox = 2131165225;
			
			// aapt resource value: 0x7f07001c
			public const int email_address = 2131165212;
			
			// aapt resource value: 0x7f07001d
			public const int email_chooser_title = 2131165213;
			
			// aapt resource value: 0x7f07001e
			public const int email_subject = 2131165214;
			
			// aapt resource value: 0x7f07006a
			public const int enableContacts = 2131165290;
			
			// aapt resource value: 0x7f0700cc
			public const int encryptText = 2131165388;
			
			// aapt resource value: 0x7f070084
			public const int eraseButton = 2131165316;
			
			// aapt resource value: 0x7f0700ba
			public const int error = 2131165370;
			
			// aapt resource value: 0x7f0700bd
			public const int error405 = 2131165373;
			
			// aapt resource value: 0x7f0700be
			public const int error406 = 2131165374;
			
			// aapt resource value: 0x7f0700bf
			public const int error408 = 2131165375;
			
			// aapt resource value: 0x7f070027
			public const int errorHeader = 2131165223;
			
			// aapt resource value: 0x7f0700c4
			public const int establish = 2131165380;
			
			// aapt resource value: 0x7f070093
			public const int exitMessage = 2131165331;
			
			// aapt resource value: 0x7f0700a1
			public const int expirationDate = 2131165345;
			
			// aapt resource value: 0x7f0700c2
			public const int fileAttachError = 2131165378;
			
			// aapt resource value: 0x7f070095
			public const int fileSelection = 2131165333;
			
			// aapt resource value: 0x7f0700ca
			public const int generating = 2131165386;
			
			// aapt resource value: 0x7f0700c3
			public const int geoCodeError = 2131165379;
			
			// aapt resource value: 0x7f0700c0
			public const int gpsDisabled = 2131165376;
			
			// aapt resource value: 0x7f07009e
			public const int holder = 2131165342;
			
			// aapt resource value: 0x7f07009f
			public const int incoming = 2131165343;
			
			// aapt resource value: 0x7f07002f
			public const int infoButton = 2131165231;
			
			// aapt resource value: 0x7f0700b3
			public const int invalidMail = 2131165363;
			
			// aapt resource value: 0x7f0700b2
			public const int invalidMailPassword = 2131165362;
			
			// aapt resource value: 0x7f0700b6
			public const int invalidTime = 2131165366;
			
			// aapt resource value: 0x7f0700a4
			public const int isIncoming = 2131165348;
			
			// aapt resource value: 0x7f0700a6
			public const int isIncoming_encrypted = 2131165350;
			
			// aapt resource value: 0x7f0700a5
			public const int isSecure = 2131165349;
			
			// aapt resource value: 0x7f07002c
			public const int keepMeCheckBox = 2131165228;
			
			// aapt resource value: 0x7f070096
			public const int limitReached = 2131165334;
			
			// aapt resource value: 0x7f070026
			public const int loading = 2131165222;
			
			// aapt resource value: 0x7f0700bc
			public const int location = 2131165372;
			
			// aapt resource value: 0x7f0700ce
			public const int locationIncorrect = 2131165390;
			
			// aapt resource value: 0x7f070012
			public const int location_client_ulr_inactive_age_under_13 = 2131165202;
			
			// aapt resource value: 0x7f070013
			public const int location_client_ulr_inactive_age_unknown = 2131165203;
			
			// aapt resource value: 0x7f070014
			public const int location_client_ulr_inactive_unknown_restriction = 2131165204;
			
			// aapt resource value: 0x7f0700cf
			public const int lockPatternIncorrect = 2131165391;
			
			// aapt resource value: 0x7f07006e
			public const int logOutMessage = 2131165294;
			
			// aapt resource value: 0x7f07006f
			public const int logOutSure = 2131165295;
			
			// aapt resource value: 0x7f07009a
			public const int mapTextView = 2131165338;
			
			// aapt resource value: 0x7f070091
			public const int maximumFileSizeError = 2131165329;
			
			// aapt resource value: 0x7f0700ac
			public const int menuDotLock = 2131165356;
			
			// aapt resource value: 0x7f0700ab
			public const int menuExpire = 2131165355;
			
			// aapt resource value: 0x7f0700ad
			public const int menuFile = 2131165357;
			
			// aapt resource value: 0x7f0700aa
			public const int menuLocation = 2131165354;
			
			// aapt resource value: 0x7f0700a9
			public const int menuPassword = 2131165353;
			
			// aapt resource value: 0x7f07006c
			public const int newMessage = 2131165292;
			
			// aapt resource value: 0x7f07004e
			public const int newVersionHeader = 2131165262;
			
			// aapt resource value: 0x7f07004f
			public const int newVersionMessage = 2131165263;
			
			// aapt resource value: 0x7f070023
			public const int no = 2131165219;
			
			// aapt resource value: 0x7f0700b0
			public const int noConnection = 2131165360;
			
			// aapt resource value: 0x7f070092
			public const int noPermission = 2131165330;
			
			// aapt resource value: 0x7f07006d
			public const int notFound = 2131165293;
			
			// aapt resource value: 0x7f070024
			public const int ok = 2131165220;
			
			// aapt resource value: 0x7f0700b7
			public const int passwordEmpty = 2131165367;
			
			// aapt resource value: 0x7f0700d0
			public const int passwordIncorrect = 2131165392;
			
			// aapt resource value: 0x7f0700d2
			public const int passwordLength = 2131165394;
			
			// aapt resource value: 0x7f0700b4
			public const int passwordMissmatch = 2131165364;
			
			// aapt resource value: 0x7f07002a
			public const int passwordTextBox = 2131165226;
			
			// aapt resource value: 0x7f07008f
			public const int pauseFile = 2131165327;
			
			// aapt resource value: 0x7f07008d
			public const int playFile = 2131165325;
			
			// aapt resource value: 0x7f070034
			public const int policyTextView = 2131165236;
			
			// aapt resource value: 0x7f070076
			public const int progressBarSendingFile = 2131165302;
			
			// aapt resource value: 0x7f0700d1
			public const int provider = 2131165393;
			
			// aapt resource value: 0x7f070019
			public const int rate = 2131165209;
			
			// aapt resource value: 0x7f07012f
			public const int rate_app_message = 2131165487;
			
			// aapt resource value: 0x7f07001b
			public const int rate_cancel = 2131165211;
			
			// aapt resource value: 0x7f07001a
			public const int rate_later = 2131165210;
			
			// aapt resource value: 0x7f070018
			public const int rate_message = 2131165208;
			
			// aapt resource value: 0x7f070017
			public const int rate_title = 2131165207;
			
			// aapt resource value: 0x7f070130
			public const int read_contacts_disable = 2131165488;
			
			// aapt resource value: 0x7f070131
			public const int read_contacts_enable = 2131165489;
			
			// aapt resource value: 0x7f070132
			public const int read_contacts_message = 2131165490;
			
			// aapt resource value: 0x7f070133
			public const int read_contacts_refresh = 2131165491;
			
			// aapt resource value: 0x7f070134
			public const int read_contacts_title = 2131165492;
			
			// aapt resource value: 0x7f070135
			public const int record_file_not_record = 2131165493;
			
			// aapt resource value: 0x7f070033
			public const int rePasswordTextBox = 2131165235;
			
			// aapt resource value: 0x7f07006b
			public const int refreshContacts = 2131165291;
			
			// aapt resource value: 0x7f0700c7
			public const int resuming = 2131165383;
			
			// aapt resource value: 0x7f070094
			public const int rootError = 2131165332;
			
			// aapt resource value: 0x7f070097
			public const int sameFile = 2131165335;
			
			// aapt resource value: 0x7f070082
			public const int saveButton = 2131165314;
			
			// aapt resource value: 0x7f07008c
			public const int saveFile = 2131165324;
			
			// aapt resource value: 0x7f0700a2
			public const int searchTextView = 2131165346;
			
			// aapt resource value: 0x7f070136
			public const int select_picture = 2131165494;
			
			// aapt resource value: 0x7f07004a
			public const int selectPicturePopUp = 2131165258;
			
			// aapt resource value: 0x7f070137
			public const int send_mail_connection = 2131165495;
			
			// aapt resource value: 0x7f0700af
			public const int sendToSecureBag = 2131165359;
			
			// aapt resource value: 0x7f0700c9
			public const int sending = 2131165385;
			
			// aapt resource value: 0x7f070035
			public const int serviceTextView = 2131165237;
			
			// aapt resource value: 0x7f070028
			public const int settingMenuName = 2131165224;
			
			// aapt resource value: 0x7f07005d
			public const int setting_youtube_link = 2131165277;
			
			// aapt resource value: 0x7f070051
			public const int settings_auto = 2131165265;
			
			// aapt resource value: 0x7f070056
			public const int settings_email = 2131165270;
			
			// aapt resource value: 0x7f07005e
			public const int settings_faq = 2131165278;
			
			// aapt resource value: 0x7f07005b
			public const int settings_faq_link = 2131165275;
			
			// aapt resource value: 0x7f070055
			public const int settings_fb = 2131165269;
			
			// aapt resource value: 0x7f07005a
			public const int settings_fb_applink = 2131165274;
			
			// aapt resource value: 0x7f07005c
			public const int settings_fb_httplink = 2131165276;
			
			// aapt resource value: 0x7f070054
			public const int settings_feedback = 2131165268;
			
			// aapt resource value: 0x7f070059
			public const int settings_feedback_like = 2131165273;
			
			// aapt resource value: 0x7f070138
			public const int settings_help_us = 2131165496;
			
			// aapt resource value: 0x7f070139
			public const int settings_info_darkmarket = 2131165497;
			
			// aapt resource value: 0x7f07013a
			public const int settings_info_email = 2131165498;
			
			// aapt resource value: 0x7f07013b
			public const int settings_info_email_intent = 2131165499;
			
			// aapt resource value: 0x7f07013c
			public const int settings_info_email_subject = 2131165500;
			
			// aapt resource value: 0x7f07013d
			public const int settings_info_mailto = 2131165501;
			
			// aapt resource value: 0x7f07013e
			public const int settings_info_mailto_alternative = 2131165502;
			
			// aapt resource value: 0x7f07013f
			public const int settings_info_market = 2131165503;
			
			// aapt resource value: 0x7f070140
			public const int settings_mailto_info = 2131165504;
			
			// aapt resource value: 0x7f070050
			public const int settings_notification = 2131165264;
			
			// aapt resource value: 0x7f070141
			public const int settings_rate_app = 2131165505;
			
			// aapt resource value: 0x7f070142
			public const int settings_read_darkmarket_info = 2131165506;
			
			// aapt resource value: 0x7f070143
			public const int settings_read_faqs = 2131165507;
			
			// aapt resource value: 0x7f070144
			public const int settings_read_market_info = 2131165508;
			
			// aapt resource value: 0x7f070145
			public const int settings_read_update_info = 2131165509;
			
			// aapt resource value: 0x7f070146
			public const int settings_send_errorlogger = 2131165510;
			
			// aapt resource value: 0x7f070147
			public const int settings_send_feedback = 2131165511;
			
			// aapt resource value: 0x7f070057
			public const int settings_survey = 2131165271;
			
			// aapt resource value: 0x7f070058
			public const int settings_survey_privacy = 2131165272;
			
			// aapt resource value: 0x7f070052
			public const int settings_updates = 2131165266;
			
			// aapt resource value: 0x7f070053
			public const int settings_videos = 2131165267;
			
			// aapt resource value: 0x7f07002d
			public const int signInButton = 2131165229;
			
			// aapt resource value: 0x7f07002e
			public const int signUpButton = 2131165230;
			
			// aapt resource value: 0x7f0700c5
			public const int signin = 2131165381;
			
			// aapt resource value: 0x7f070070
			public const int signingUp = 2131165296;
			
			// aapt resource value: 0x7f0700c6
			public const int signup = 2131165382;
			
			// aapt resource value: 0x7f070148
			public const int sound_recorder_text_record = 2131165512;
			
			// aapt resource value: 0x7f070149
			public const int sound_recorder_text_recording = 2131165513;
			
			// aapt resource value: 0x7f07001f
			public const int standardTextSize = 2131165215;
			
			// aapt resource value: 0x7f07008a
			public const int startRecording = 2131165322;
			
			// aapt resource value: 0x7f07008e
			public const int stopFile = 2131165326;
			
			// aapt resource value: 0x7f07008b
			public const int stopRecording = 2131165323;
			
			// aapt resource value: 0x7f070071
			public const int subjectHint = 2131165297;
			
			// aapt resource value: 0x7f070063
			public const int tabContacts = 2131165283;
			
			// aapt resource value: 0x7f070064
			public const int tabContactsEmptyText = 2131165284;
			
			// aapt resource value: 0x7f07005f
			public const int tabInbox = 2131165279;
			
			// aapt resource value: 0x7f070060
			public const int tabInboxEmptyText = 2131165280;
			
			// aapt resource value: 0x7f070061
			public const int tabSecureBag = 2131165281;
			
			// aapt resource value: 0x7f070062
			public const int tabSecureBagEmptyText = 2131165282;
			
			// aapt resource value: 0x7f070065
			public const int tabSettings = 2131165285;
			
			// aapt resource value: 0x7f070073
			public const int textEmptyError = 2131165299;
			
			// aapt resource value: 0x7f070072
			public const int textHint = 2131165298;
			
			// aapt resource value: 0x7f07014a
			public const int toast_exit = 2131165514;
			
			// aapt resource value: 0x7f07014b
			public const int toast_isroot = 2131165515;
			
			// aapt resource value: 0x7f07014c
			public const int tuteal_password = 2131165516;
			
			// aapt resource value: 0x7f070049
			public const int tutorial_dot = 2131165257;
			
			// aapt resource value: 0x7f070047
			public const int tutorial_expiration = 2131165255;
			
			// aapt resource value: 0x7f07014d
			public const int tutorial_expiration_date = 2131165517;
			
			// aapt resource value: 0x7f070048
			public const int tutorial_geo = 2131165256;
			
			// aapt resource value: 0x7f07014e
			public const int tutorial_id_text = 2131165518;
			
			// aapt resource value: 0x7f070039
			public const int tutorial_message_1_text = 2131165241;
			
			// aapt resource value: 0x7f07003a
			public const int tutorial_message_2_subject = 2131165242;
			
			// aapt resource value: 0x7f07003b
			public const int tutorial_message_2_text = 2131165243;
			
			// aapt resource value: 0x7f07003c
			public const int tutorial_message_3_subject = 2131165244;
			
			// aapt resource value: 0x7f07003d
			public const int tutorial_message_3_text = 2131165245;
			
			// aapt resource value: 0x7f07003e
			public const int tutorial_message_4_subject = 2131165246;
			
			// aapt resource value: 0x7f07003f
			public const int tutorial_message_4_text = 2131165247;
			
			// aapt resource value: 0x7f070040
			public const int tutorial_message_5_subject = 2131165248;
			
			// aapt resource value: 0x7f070041
			public const int tutorial_message_5_text = 2131165249;
			
			// aapt resource value: 0x7f070042
			public const int tutorial_message_6_subject = 2131165250;
			
			// aapt resource value: 0x7f070043
			public const int tutorial_message_6_text = 2131165251;
			
			// aapt resource value: 0x7f070044
			public const int tutorial_message_7_subject = 2131165252;
			
			// aapt resource value: 0x7f070045
			public const int tutorial_message_7_text = 2131165253;
			
			// aapt resource value: 0x7f070038
			public const int tutorial_message_sender = 2131165240;
			
			// aapt resource value: 0x7f070046
			public const int tutorial_password = 2131165254;
			
			// aapt resource value: 0x7f07014f
			public const int tutorial_password_text = 2131165519;
			
			// aapt resource value: 0x7f070031
			public const int tutorial_signin_password = 2131165233;
			
			// aapt resource value: 0x7f070030
			public const int tutorial_signin_username = 2131165232;
			
			// aapt resource value: 0x7f070032
			public const int tutorial_signup = 2131165234;
			
			// aapt resource value: 0x7f070150
			public const int tutorial_signup_email_text = 2131165520;
			
			// aapt resource value: 0x7f070037
			public const int tutorial_signup_password = 2131165239;
			
			// aapt resource value: 0x7f070151
			public const int tutorial_signup_password_text = 2131165521;
			
			// aapt resource value: 0x7f070152
			public const int tutorial_signup_text = 2131165522;
			
			// aapt resource value: 0x7f070036
			public const int tutorial_signup_username = 2131165238;
			
			// aapt resource value: 0x7f0700de
			public const int TutorialGoogleMap = 2131165406;
			
			// aapt resource value: 0x7f0700df
			public const int TutorialLockPattern = 2131165407;
			
			// aapt resource value: 0x7f0700b9
			public const int unable = 2131165369;
			
			// aapt resource value: 0x7f070153
			public const int unknown = 2131165523;
			
			// aapt resource value: 0x7f070075
			public const int unregisteredErrorEncryptions = 2131165301;
			
			// aapt resource value: 0x7f070074
			public const int unregisteredErrorNoPassword = 2131165300;
			
			// aapt resource value: 0x7f070154
			public const int uploading_files = 2131165524;
			
			// aapt resource value: 0x7f070155
			public const int view_error_email = 2131165525;
			
			// aapt resource value: 0x7f070098
			public const int voiceAdded = 2131165336;
			
			// aapt resource value: 0x7f0700e0
			public const int WebViewLoading = 2131165408;
			
			// aapt resource value: 0x7f070022
			public const int yes = 2131165218;
			
			// aapt resource value: 0x7f070156
			public const int yes_emoti_text = 2131165526;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public partial class Style {
			
			// aapt resource value: 0x7f0a000f
			public const int AutoCompleteTextViewAppTheme = 2131361807;
			
			// aapt resource value: 0x7f0a000b
			public const int ButtonAppTheme = 2131361803;
			
			// aapt resource value: 0x7f0a000e
			public const int DialogAppTheme = 2131361806;
			
			// aapt resource value: 0x7f0a0010
			public const int DialogTheme = 2131361808;
			
			// aapt resource value: 0x7f0a0013
			public const int dialogTransparent = 2131361811;
			
			// aapt resource value: 0x7f0a000d
			public const int EditTextAppTheme = 2131361805;
			
			// aapt resource value: 0x7f0a0014
			public const int full_screen_dialog_opaqe = 2131361812;
			
			// aapt resource value: 0x7f0a000a
			public const int ImageButtonAppTheme = 2131361802;
			
			// aapt resource value: 0x7f0a000c
			public const int ListView = 2131361804;
			
			// aapt resource value: 0x7f0a0015
			public const int mlScrollBar = 2131361813;
			
			// aapt resource value: 0x7f0a0011
			public const int SearchViewStyle = 2131361809;
			
			// aapt resource value: 0x7f0a0007
			public const int TextAppearance_TabPageIndicator = 2131361799;
			
			// aapt resource value: 0x7f0a0003
			public const int Theme_PageIndicatorDefaults = 2131361795;
			
			// aapt resource value: 0x7f0a0002
			public const int Theme_Belnevik = 2131361794;
			
			// aapt resource value: 0x7f0a0001
			public const int Theme_Splash = 2131361793;
			
			// aapt resource value: 0x7f0a0012
			public const int TutorialDialogTheme = 2131361810;
			
			// aapt resource value: 0x7f0a0004
			public const int Widget = 2131361796;
			
			// aapt resource value: 0x7f0a0008
			public const int Widget_DropDownItemLight = 2131361800;
			
			// aapt resource value: 0x7f0a0005
			public const int Widget_TabPageIndicator = 2131361797;
			
			// aapt resource value: 0x7f0a0006
			public const int Widget_TabPageIndicator_Text = 2131361798;
			
			// aapt resource value: 0x7f0a0000
			public const int appiratorButton = 2131361792;
			
			// aapt resource value: 0x7f0a0009
			public const int checkBoxAppTheme = 2131361801;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public partial class Styleable {
			
			public static int[] CirclePageIndicator = new int[] {
					2130771988,
					2130771989,
					2130771990,
					2130771991,
					2130771992,
					2130771993,
					2130771994,
					2130771995};
			
			// aapt resource value: 0
			public const int CirclePageIndicator_centered = 0;
			
			// aapt resource value: 1
			public const int CirclePageIndicator_fillColor = 1;
			
			// aapt resource value: 3
			public const int CirclePageIndicator_orientation = 3;
			
			// aapt resource value: 2
			public const int CirclePageIndicator_pageColor = 2;
			
			// aapt resource value: 4
			public const int CirclePageIndicator_radius = 4;
			
			// aapt resource value: 5
			public const int CirclePageIndicator_snap = 5;
			
			// aapt resource value: 6
			public const int CirclePageIndicator_strokeColor = 6;
			
			// aapt resource value: 7
			public const int CirclePageIndicator_strokeWidth = 7;
			
			public static int[] MapAttrs = new int[] {
					2130771968,
					2130771969,
					2130771970,
					2130771971,
					2130771972,
					2130771973,
					2130771974,
					2130771975,
					2130771976,
					2130771977,
					2130771978,
					2130771979,
					2130771980,
					2130771981};
			
			// aapt resource value: 1
			public const int MapAttrs_cameraBearing = 1;
			
			// aapt resource value: 2
			public const int MapAttrs_cameraTargetLat = 2;
			
			// aapt resource value: 3
			public const int MapAttrs_cameraTargetLng = 3;
			
			// aapt resource value: 4
			public const int MapAttrs_cameraTilt = 4;
			
			// aapt resource value: 5
			public const int MapAttrs_cameraZoom = 5;
			
			// aapt resource value: 0
			public const int MapAttrs_mapType = 0;
			
			// aapt resource value: 6
			public const int MapAttrs_uiCompass = 6;
			
			// aapt resource value: 7
			public const int MapAttrs_uiRotateGestures = 7;
			
			// aapt resource value: 8
			public const int MapAttrs_uiScrollGestures = 8;
			
			// aapt resource value: 9
			public const int MapAttrs_uiTiltGestures = 9;
			
			// aapt resource value: 10
			public const int MapAttrs_uiZoomControls = 10;
			
			// aapt resource value: 11
			public const int MapAttrs_uiZoomGestures = 11;
			
			// aapt resource value: 12
			public const int MapAttrs_useViewLifecycle = 12;
			
			// aapt resource value: 13
			public const int MapAttrs_zOrderOnTop = 13;
			
			public static int[] TitlePageIndicator = new int[] {
					2130771996,
					2130771997,
					2130771998,
					2130771999,
					2130772000,
					2130772001,
					2130772002,
					2130772003,
					2130772004,
					2130772005,
					2130772006,
					2130772007,
					2130772008};
			
			// aapt resource value: 0
			public const int TitlePageIndicator_clipPadding = 0;
			
			// aapt resource value: 1
			public const int TitlePageIndicator_footerColor = 1;
			
			// aapt resource value: 4
			public const int TitlePageIndicator_footerIndicatorHeight = 4;
			
			// aapt resource value: 3
			public const int TitlePageIndicator_footerIndicatorStyle = 3;
			
			// aapt resource value: 5
			public const int TitlePageIndicator_footerIndicatorUnderlinePadding = 5;
			
			// aapt resource value: 2
			public const int TitlePageIndicator_footerLineHeight = 2;
			
			// aapt resource value: 6
			public const int TitlePageIndicator_footerPadding = 6;
			
			// aapt resource value: 8
			public const int TitlePageIndicator_selectedBold = 8;
			
			// aapt resource value: 7
			public const int TitlePageIndicator_selectedColor = 7;
			
			// aapt resource value: 9
			public const int TitlePageIndicator_textColor = 9;
			
			// aapt resource value: 10
			public const int TitlePageIndicator_textSize = 10;
			
			// aapt resource value: 11
			public const int TitlePageIndicator_titlePadding = 11;
			
			// aapt resource value: 12
			public const int TitlePageIndicator_topPadding = 12;
			
			public static int[] ViewPagerIndicator = new int[] {
					2130771984,
					2130771985,
					2130771986,
					2130771987};
			
			// aapt resource value: 0
			public const int ViewPagerIndicator_vpiCirclePageIndicatorStyle = 0;
			
			// aapt resource value: 2
			public const int ViewPagerIndicator_vpiTabPageIndicatorStyle = 2;
			
			// aapt resource value: 3
			public const int ViewPagerIndicator_vpiTabTextStyle = 3;
			
			// aapt resource value: 1
			public const int ViewPagerIndicator_vpiTitlePageIndicatorStyle = 1;
			
			public static int[] trash_type = new int[] {
					2130771983};
			
			// aapt resource value: 0
			public const int trash_type_type = 0;
			
			public static int[] which_side = new int[] {
					2130771982};
			
			// aapt resource value: 0
			public const int which_side_side = 0;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
