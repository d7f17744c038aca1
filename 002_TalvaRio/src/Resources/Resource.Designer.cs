#pragma warning disable 1591

namespace TalvaRio
{
	/// <summary>
	///  Auto generated class containing all resource ids
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		/// <summary>
		///  The static method for updating the resource ids
		/// </summary>
		public static void UpdateIdValues()
		{
		}

		/// <summary>
		///  Auto generated class containing all resource ids
		/// </summary>
		public class Array
		{
			static Array()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Array() {}
			public const int planets_array = 2131492864;
		}

		/// <summary>
		///  Auto generated class containing all resource ids
		/// </summary>
		public class Attribute
		{
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Attribute() {}
			public const int buttonSize = 2130771971;
			public const int circleCrop = 2130771970;
			public const int colorScheme = 2130771972;
			public const int fastScrollEnabled = 2130771978;
			public const int fastScrollHorizontalThumbDrawable = 2130771981;
			public const int fastScrollHorizontalTrackDrawable = 2130771982;
			public const int fastScrollVerticalThumbDrawable = 2130771979;
			public const int fastScrollVerticalTrackDrawable = 2130771980;
			public const int font = 2130772000;
			public const int fontProviderAuthority = 2130771993;
			public const int fontProviderCerts = 2130771996;
			public const int fontProviderFetchStrategy = 2130771997;
			public const int fontProviderFetchTimeout = 2130771998;
			public const int fontProviderPackage = 2130771994;
			public const int fontProviderQuery = 2130771995;
			public const int fontStyle = 2130771999;
			public const int fontWeight = 2130772001;
			public const int imageAspectRatio = 2130771969;
			public const int imageAspectRatioAdjust = 2130771968;
			public const int layoutManager = 2130771974;
			public const int layout_aspectRatio = 2130771992;
			public const int layout_heightPercent = 2130771984;
			public const int layout_marginBottomPercent = 2130771989;
			public const int layout_marginEndPercent = 2130771991;
			public const int layout_marginLeftPercent = 2130771986;
			public const int layout_marginPercent = 2130771985;
			public const int layout_marginRightPercent = 2130771988;
			public const int layout_marginStartPercent = 2130771990;
			public const int layout_marginTopPercent = 2130771987;
			public const int layout_widthPercent = 2130771983;
			public const int reverseLayout = 2130771976;
			public const int scopeUris = 2130771973;
			public const int spanCount = 2130771975;
			public const int stackFromEnd = 2130771977;
		}

		/// <summary>
		///  Auto generated class containing all resource ids
		/// </summary>
		public class Boolean
		{
			static Boolean()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Boolean() {}
			public const int abc_action_bar_embed_tabs = 2131427328;
		}

		/// <summary>
		///  Auto generated class containing all resource ids
		/// </summary>
		public class Color
		{
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Color() {}
			public const int bright_green = 2131165201;
			public const int button_green = 2131165202;
			public const int colorstate_connected = 2131165203;
			public const int colorstate_connecting = 2131165204;
			public const int colorstate_disconnected = 2131165205;
			public const int common_google_signin_btn_text_dark = 2131165206;
			public const int common_google_signin_btn_text_dark_default = 2131165184;
			public const int common_google_signin_btn_text_dark_disabled = 2131165185;
			public const int common_google_signin_btn_text_dark_focused = 2131165186;
			public const int common_google_signin_btn_text_dark_pressed = 2131165187;
			public const int common_google_signin_btn_text_light = 2131165207;
			public const int common_google_signin_btn_text_light_default = 2131165188;
			public const int common_google_signin_btn_text_light_disabled = 2131165189;
			public const int common_google_signin_btn_text_light_focused = 2131165190;
			public const int common_google_signin_btn_text_light_pressed = 2131165191;
			public const int common_google_signin_btn_tint = 2131165208;
			public const int green_500 = 2131165209;
			public const int green_dark = 2131165200;
			public const int green_temp = 2131165199;
			public const int notification_action_color_filter = 2131165195;
			public const int notification_icon_bg_color = 2131165196;
			public const int notification_material_background_media_default_color = 2131165192;
			public const int primary_text_default_material_dark = 2131165193;
			public const int red_500 = 2131165210;
			public const int ripple_material_light = 2131165197;
			public const int secondary_text_default_material_dark = 2131165194;
			public const int secondary_text_default_material_light = 2131165198;
			public const int yellow_500 = 2131165211;
		}

		/// <summary>
		///  Auto generated class containing all resource ids
		/// </summary>
		public class Dimension
		{
			static Dimension()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Dimension() {}
			public const int compat_button_inset_horizontal_material = 2131230730;
			public const int compat_button_inset_vertical_material = 2131230731;
			public const int compat_button_padding_horizontal_material = 2131230732;
			public const int compat_button_padding_vertical_material = 2131230733;
			public const int compat_control_corner_material = 2131230734;
			public const int fastscroll_default_thickness = 2131230720;
			public const int fastscroll_margin = 2131230721;
			public const int fastscroll_minimum_range = 2131230722;
			public const int header_end_padding = 2131230747;
			public const int header_start_padding = 2131230746;
			public const int item_touch_helper_max_drag_scroll_per_frame = 2131230723;
			public const int item_touch_helper_swipe_escape_max_velocity = 2131230724;
			public const int item_touch_helper_swipe_escape_velocity = 2131230725;
			public const int list_end_padding = 2131230749;
			public const int list_start_padding = 2131230748;
			public const int notification_action_icon_size = 2131230735;
			public const int notification_action_text_size = 2131230736;
			public const int notification_big_circle_margin = 2131230737;
			public const int notification_content_margin_start = 2131230727;
			public const int notification_large_icon_height = 2131230738;
			public const int notification_large_icon_width = 2131230739;
			public const int notification_main_column_padding_top = 2131230728;
			public const int notification_media_narrow_margin = 2131230729;
			public const int notification_right_icon_size = 2131230740;
			public const int notification_right_side_padding_top = 2131230726;
			public const int notification_small_icon_background_padding = 2131230741;
			public const int notification_small_icon_size_as_large = 2131230742;
			public const int notification_subtext_size = 2131230743;
			public const int notification_top_pad = 2131230744;
			public const int notification_top_pad_large_text = 2131230745;
		}

		/// <summary>
		///  Auto generated class containing all resource ids
		/// </summary>
		public class Drawable
		{
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Drawable() {}
			public const int back_muscles_bg = 2130837504;
			public const int bg = 2130837505;
			public const int bg_erg = 2130837506;
			public const int bg_fra = 2130837507;
			public const int bluetooth = 2130837508;
			public const int cadenceicon = 2130837509;
			public const int cancel = 2130837510;
			public const int cellarrowicon = 2130837511;
			public const int cellgradient = 2130837512;
			public const int circleIndicatorgradient1 = 2130837513;
			public const int common_full_open_on_phone = 2130837514;
			public const int common_google_signin_btn_icon_dark = 2130837515;
			public const int common_google_signin_btn_icon_dark_focused = 2130837516;
			public const int common_google_signin_btn_icon_dark_normal = 2130837517;
			public const int common_google_signin_btn_icon_dark_normal_background = 2130837518;
			public const int common_google_signin_btn_icon_disabled = 2130837519;
			public const int common_google_signin_btn_icon_light = 2130837520;
			public const int common_google_signin_btn_icon_light_focused = 2130837521;
			public const int common_google_signin_btn_icon_light_normal = 2130837522;
			public const int common_google_signin_btn_icon_light_normal_background = 2130837523;
			public const int common_google_signin_btn_text_dark = 2130837524;
			public const int common_google_signin_btn_text_dark_focused = 2130837525;
			public const int common_google_signin_btn_text_dark_normal = 2130837526;
			public const int common_google_signin_btn_text_dark_normal_background = 2130837527;
			public const int common_google_signin_btn_text_disabled = 2130837528;
			public const int common_google_signin_btn_text_light = 2130837529;
			public const int common_google_signin_btn_text_light_focused = 2130837530;
			public const int common_google_signin_btn_text_light_normal = 2130837531;
			public const int common_google_signin_btn_text_light_normal_background = 2130837532;
			public const int connection_progressbar = 2130837533;
			public const int cyclingicon = 2130837534;
			public const int delete = 2130837535;
			public const int distanceicon = 2130837536;
			public const int edit = 2130837537;
			public const int elevationicon = 2130837538;
			public const int exercise = 2130837539;
			public const int front_muscles_bg = 2130837540;
			public const int full_battery512 = 2130837541;
			public const int googleg_disabled_color_18 = 2130837542;
			public const int googleg_standard_color_18 = 2130837543;
			public const int halfcircleindicatorgradient = 2130837544;
			public const int hearticon = 2130837545;
			public const int heartrate = 2130837546;
			public const int ic_toggle = 2130837547;
			public const int ic_toggle_bg = 2130837548;
			public const int Icon = 2130837549;
			public const int icon180x180 = 2130837550;
			public const int icon_heart_rate = 2130837551;
			public const int icon_lock_closed = 2130837552;
			public const int icon_lock_open = 2130837553;
			public const int icon_muscle_load = 2130837554;
			public const int icon_pause = 2130837555;
			public const int icon_resume = 2130837556;
			public const int icon_stop = 2130837557;
			public const int Iconm = 2130837558;
			public const int left_glute = 2130837559;
			public const int left_ham = 2130837560;
			public const int left_quad = 2130837561;
			public const int lockzone = 2130837562;
			public const int low_battery = 2130837563;
			public const int medium_battery = 2130837564;
			public const int memory_slot = 2130837565;
			public const int memoryslot = 2130837566;
			public const int mtbicon = 2130837567;
			public const int muscleload = 2130837568;
			public const int mute = 2130837569;
			public const int rensalia_logo = 2130837570;
			public const int notification_action_background = 2130837571;
			public const int notification_bg = 2130837572;
			public const int notification_bg_low = 2130837573;
			public const int notification_bg_low_normal = 2130837574;
			public const int notification_bg_low_pressed = 2130837575;
			public const int notification_bg_normal = 2130837576;
			public const int notification_bg_normal_pressed = 2130837577;
			public const int notification_icon_background = 2130837578;
			public const int notification_template_icon_bg = 2130837624;
			public const int notification_template_icon_low_bg = 2130837625;
			public const int notification_tile_bg = 2130837579;
			public const int notify_panel_notification_icon_bg = 2130837580;
			public const int overzoneicon = 2130837581;
			public const int paceicon = 2130837582;
			public const int pause = 2130837583;
			public const int play = 2130837584;
			public const int power = 2130837585;
			public const int productshot = 2130837586;
			public const int right_glute = 2130837587;
			public const int right_ham = 2130837588;
			public const int right_quad = 2130837589;
			public const int round_flag = 2130837590;
			public const int roundedButton = 2130837591;
			public const int running = 2130837592;
			public const int running_icon = 2130837593;
			public const int runningicon = 2130837594;
			public const int separator = 2130837595;
			public const int settings = 2130837596;
			public const int settings2 = 2130837597;
			public const int soundon = 2130837598;
			public const int splash = 2130837599;
			public const int star = 2130837600;
			public const int star2 = 2130837601;
			public const int switch_control = 2130837602;
			public const int switchoff = 2130837603;
			public const int switchon = 2130837604;
			public const int sync = 2130837605;
			public const int tabbar_me = 2130837606;
			public const int tabbar_me_on = 2130837607;
			public const int tabbar_settings = 2130837608;
			public const int tabbar_settings_on = 2130837609;
			public const int tabbar_summary = 2130837610;
			public const int tabbar_summaryon = 2130837611;
			public const int test = 2130837612;
			public const int timer = 2130837613;
			public const int totaltimeicon = 2130837614;
			public const int trashicon = 2130837615;
			public const int underzoneicon = 2130837616;
			public const int unlockzone = 2130837617;
			public const int user = 2130837618;
			public const int video_record = 2130837619;
			public const int walkingicon = 2130837620;
			public const int withinzoneicon = 2130837621;
			public const int zonealert = 2130837622;
			public const int zonelock = 2130837623;
		}

		/// <summary>
		///  Auto generated class containing all resource ids
		/// </summary>
		public class Font
		{
			static Font()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Font() {}
			public const int exo = 2130903040;
			public const int exo_medium = 2130903041;
			public const int exo_regular = 2130903042;
		}

		/// <summary>
		///  Auto generated class containing all resource ids
		/// </summary>
		public class Id
		{
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Id() {}
			public const int action0 = 2131296289;
			public const int action_container = 2131296286;
			public const int action_divider = 2131296293;
			public const int action_image = 2131296287;
			public const int action_text = 2131296288;
			public const int actions = 2131296303;
			public const int address_text = 2131296416;
			public const int adjust_height = 2131296263;
			public const int adjust_width = 2131296264;
			public const int @async = 2131296272;
			public const int authButton = 2131296417;
			public const int auto = 2131296269;
			public const int Battery0Txt = 2131296418;
			public const int Battery1Txt = 2131296419;
			public const int Battery2Txt = 2131296420;
			public const int Battery3Txt = 2131296421;
			public const int BatteryCharge0Image = 2131296422;
			public const int BatteryCharge1Image = 2131296423;
			public const int BatteryCharge2Image = 2131296424;
			public const int BatteryCharge3Image = 2131296425;
			public const int BatteryNotCharge0Image = 2131296426;
			public const int BatteryNotCharge1Image = 2131296427;
			public const int BatteryNotCharge2Image = 2131296428;
			public const int BatteryNotCharge3Image = 2131296429;
			public const int batteryStatus = 2131296348;
			public const int blocking = 2131296273;
			public const int BodyPlace1 = 2131296430;
			public const int BodyPlace2 = 2131296431;
			public const int BodyPlace3 = 2131296432;
			public const int BodyPlace4 = 2131296433;
			public const int btnClearAll = 2131296434;
			public const int btnClearDebugLog = 2131296435;
			public const int btnListMbodies = 2131296436;
			public const int btnSelectMbodies = 2131296437;
			public const int buttonAddMarker = 2131296353;
			public const int buttonDone = 2131296438;
			public const int buttonDownload = 2131296439;
			public const int buttonGo = 2131296280;
			public const int buttonMCellConnected1 = 2131296349;
			public const int buttonMCellConnected2 = 2131296350;
			public const int buttonMCellConnected3 = 2131296351;
			public const int buttonMCellConnected4 = 2131296352;
			public const int buttonOpenFile = 2131296440;
			public const int buttonProfile = 2131296282;
			public const int buttonProtocols = 2131296283;
			public const int buttonSettings = 2131296284;
			public const int buttonStopExercise = 2131296342;
			public const int buttonStopHR = 2131296441;
			public const int buttonStopVerifyConnection = 2131296323;
			public const int buttonWearHrdel = 2131296442;
			public const int button_clear_log = 2131296408;
			public const int button_discover_devices = 2131296406;
			public const int button_exercise_alertLock = 2131296314;
			public const int button_exercise_zoneLock = 2131296313;
			public const int button_go_reconnect = 2131296392;
			public const int button_go_setrtc = 2131296390;
			public const int button_go_start = 2131296391;
			public const int button_Reconnect = 2131296443;
			public const int button_select_hrm = 2131296405;
			public const int button_select_mcell = 2131296403;
			public const int button_settings_delete_hr = 2131296413;
			public const int button_settings_stop_hr = 2131296412;
			public const int button_stop = 2131296444;
			public const int button_summary_download_hr = 2131296399;
			public const int button_summary_finish = 2131296400;
			public const int button_summary_stop_hr = 2131296401;
			public const int cancel_action = 2131296290;
			public const int chronometer = 2131296298;
			public const int dark = 2131296270;
			public const int Device0Connection = 2131296445;
			public const int Device0Name = 2131296446;
			public const int Device1Connection = 2131296447;
			public const int Device1Name = 2131296448;
			public const int Device2Connection = 2131296449;
			public const int Device2Name = 2131296450;
			public const int Device3Connection = 2131296451;
			public const int Device3Name = 2131296452;
			public const int DeviceConnectingCountTxt = 2131296453;
			public const int deviceItemFour = 2131296454;
			public const int deviceItemOne = 2131296455;
			public const int deviceItemThree = 2131296456;
			public const int deviceItemTwo = 2131296457;
			public const int end_padder = 2131296305;
			public const int exercise_distance_value = 2131296315;
			public const int exercise_gps_speed = 2131296308;
			public const int exercise_hr_value = 2131296307;
			public const int exercise_mft = 2131296311;
			public const int exercise_muscleload_value = 2131296306;
			public const int exercise_time_value = 2131296310;
			public const int exercise_withinzone_value = 2131296309;
			public const int exercise_zone1_value = 2131296320;
			public const int exercise_zone2_value = 2131296319;
			public const int exercise_zone3_value = 2131296318;
			public const int exercise_zone4_value = 2131296317;
			public const int exercise_zone5_value = 2131296316;
			public const int exercise_zone_current = 2131296312;
			public const int forever = 2131296274;
			public const int freeSpace = 2131296346;
			public const int goButton = 2131296458;
			public const int go_full_battery_1 = 2131296355;
			public const int go_full_battery_2 = 2131296361;
			public const int go_full_battery_3 = 2131296367;
			public const int go_full_battery_4 = 2131296373;
			public const int go_low_battery_1 = 2131296356;
			public const int go_low_battery_2 = 2131296362;
			public const int go_low_battery_3 = 2131296368;
			public const int go_low_battery_4 = 2131296374;
			public const int icon = 2131296300;
			public const int icon_group = 2131296304;
			public const int icon_only = 2131296266;
			public const int imageView1 = 2131296281;
			public const int info = 2131296299;
			public const int italic = 2131296275;
			public const int item_touch_helper_previous_elevation = 2131296256;
			public const int light = 2131296271;
			public const int line1 = 2131296257;
			public const int line3 = 2131296258;
			public const int linearLayout1 = 2131296324;
			public const int linearLayout2 = 2131296328;
			public const int linearLayout3 = 2131296332;
			public const int linearLayout4 = 2131296336;
			public const int linearLayout5 = 2131296378;
			public const int linearLayout6 = 2131296385;
			public const int listAppHistoryFiles = 2131296459;
			public const int media_actions = 2131296292;
			public const int none = 2131296265;
			public const int normal = 2131296276;
			public const int notification_background = 2131296302;
			public const int notification_main_column = 2131296295;
			public const int notification_main_column_container = 2131296294;
			public const int pager_title_strip = 2131296344;
			public const int pager_title_strip_settings = 2131296415;
			public const int PairedDeviceFour = 2131296460;
			public const int PairedDeviceOne = 2131296461;
			public const int PairedDeviceThree = 2131296462;
			public const int PairedDeviceTwo = 2131296463;
			public const int progressBar = 2131296464;
			public const int progressBar_go_start = 2131296393;
			public const int progressbar_exercise_stop = 2131296341;
			public const int rectangle_exercise_swipeable = 2131296343;
			public const int rectangle_go_exercise = 2131296395;
			public const int rectangle_settings_swipeable = 2131296414;
			public const int RetryButton = 2131296465;
			public const int right_icon = 2131296301;
			public const int right_side = 2131296296;
			public const int RTCButton = 2131296466;
			public const int settingsButton = 2131296467;
			public const int settings_fragment1 = 2131296402;
			public const int settings_fragment2 = 2131296407;
			public const int settings_fragment3 = 2131296409;
			public const int settings_list_csv = 2131296410;
			public const int space1 = 2131296389;
			public const int standard = 2131296267;
			public const int StatusButton1 = 2131296468;
			public const int StatusButton2 = 2131296469;
			public const int StatusButton3 = 2131296470;
			public const int StatusButton4 = 2131296471;
			public const int status_bar_latest_event_content = 2131296291;
			public const int swipe_dismiss = 2131296394;
			public const int swipe_dismiss_fr4 = 2131296321;
			public const int tag_transition_group = 2131296259;
			public const int text = 2131296260;
			public const int text2 = 2131296261;
			public const int textHeartRate = 2131296472;
			public const int textSelectedItem = 2131296473;
			public const int textView1 = 2131296474;
			public const int textView2 = 2131296475;
			public const int textView3 = 2131296476;
			public const int textView4 = 2131296477;
			public const int textViewDebugLog = 2131296478;
			public const int textViewStartVersion = 2131296479;
			public const int textView_seconds = 2131296480;
			public const int text_exe_zensaza_logo_1 = 2131296325;
			public const int text_exe_zensaza_logo_2 = 2131296329;
			public const int text_exe_zensaza_logo_3 = 2131296333;
			public const int text_exe_zensaza_logo_4 = 2131296337;
			public const int text_exe_zensaza_status_1 = 2131296327;
			public const int text_exe_zensaza_status_2 = 2131296331;
			public const int text_exe_zensaza_status_3 = 2131296335;
			public const int text_exe_zensaza_status_4 = 2131296339;
			public const int text_exe_zensaza_value_1 = 2131296326;
			public const int text_exe_zensaza_value_2 = 2131296330;
			public const int text_exe_zensaza_value_3 = 2131296334;
			public const int text_exe_zensaza_value_4 = 2131296338;
			public const int text_go_gps_logo = 2131296386;
			public const int text_go_gps_status = 2131296388;
			public const int text_go_gps_value = 2131296387;
			public const int text_go_hrm_logo = 2131296379;
			public const int text_go_hrm_status = 2131296384;
			public const int text_go_hrm_value = 2131296383;
			public const int text_go_zensaza_logo_1 = 2131296354;
			public const int text_go_zensaza_logo_2 = 2131296360;
			public const int text_go_zensaza_logo_3 = 2131296366;
			public const int text_go_zensaza_logo_4 = 2131296372;
			public const int text_go_zensaza_status_1 = 2131296359;
			public const int text_go_zensaza_status_2 = 2131296365;
			public const int text_go_zensaza_status_3 = 2131296371;
			public const int text_go_zensaza_status_4 = 2131296377;
			public const int text_go_zensaza_value_1 = 2131296357;
			public const int text_go_zensaza_value_2 = 2131296363;
			public const int text_go_zensaza_value_3 = 2131296369;
			public const int text_go_zensaza_value_4 = 2131296375;
			public const int text_go_memory_1 = 2131296358;
			public const int text_go_memory_2 = 2131296364;
			public const int text_go_memory_3 = 2131296370;
			public const int text_go_memory_4 = 2131296376;
			public const int text_go_wear_command = 2131296380;
			public const int text_go_wear_status = 2131296382;
			public const int text_go_wear_value = 2131296381;
			public const int text_settings_selectedcsv = 2131296411;
			public const int text_settings_text_log = 2131296404;
			public const int text_settings_versioninfo_main = 2131296285;
			public const int text_stop_exercise = 2131296340;
			public const int text_stop_verify = 2131296322;
			public const int text_summary_duration = 2131296396;
			public const int text_summary_heartrate = 2131296398;
			public const int text_summary_muscleload = 2131296397;
			public const int texture = 2131296277;
			public const int time = 2131296297;
			public const int title = 2131296262;
			public const int totalTimer = 2131296347;
			public const int tvResultId = 2131296481;
			public const int tvResultTime = 2131296482;
			public const int video = 2131296278;
			public const int videoTextReminder = 2131296279;
			public const int videoTimer = 2131296345;
			public const int WearHR = 2131296483;
			public const int wearHR = 2131296484;
			public const int WearHRText = 2131296485;
			public const int wearHRText = 2131296486;
			public const int wide = 2131296268;
		}

		/// <summary>
		///  Auto generated class containing all resource ids
		/// </summary>
		public class Integer
		{
			static Integer()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Integer() {}
			public const int cancel_button_image_alpha = 2131034113;
			public const int google_play_services_version = 2131034112;
			public const int status_bar_notification_info_maxnum = 2131034114;
		}

		/// <summary>
		///  Auto generated class containing all resource ids
		/// </summary>
		public class Layout
		{
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Layout() {}
			public const int Activity_Summary = 2130968605;
			public const int ExerciseFragment4 = 2130968606;
			public const int fragment_camera2_video = 2130968576;
			public const int Go = 2130968607;
			public const int Main = 2130968577;
			public const int notification_action = 2130968578;
			public const int notification_action_tombstone = 2130968579;
			public const int notification_media_action = 2130968580;
			public const int notification_media_cancel_action = 2130968581;
			public const int notification_template_big_media = 2130968582;
			public const int notification_template_big_media_custom = 2130968583;
			public const int notification_template_big_media_narrow = 2130968584;
			public const int notification_template_big_media_narrow_custom = 2130968585;
			public const int notification_template_custom_big = 2130968586;
			public const int notification_template_icon_group = 2130968587;
			public const int notification_template_lines_media = 2130968588;
			public const int notification_template_media = 2130968589;
			public const int notification_template_media_custom = 2130968590;
			public const int notification_template_part_chronometer = 2130968591;
			public const int notification_template_part_time = 2130968592;
			public const int Rectangle_Exercise_Fragment_1 = 2130968593;
			public const int Rectangle_Exercise_Fragment_2 = 2130968594;
			public const int Rectangle_Exercise_Fragment_3 = 2130968595;
			public const int Rectangle_Exercise_Fragment_4 = 2130968596;
			public const int Rectangle_Exercise_Swipeable = 2130968597;
			public const int Rectangle_Go_Connect = 2130968598;
			public const int Rectangle_Go_Exercise = 2130968599;
			public const int Rectangle_Go_Summary = 2130968600;
			public const int Rectangle_Settings_Fragment_1 = 2130968601;
			public const int Rectangle_Settings_Fragment_2 = 2130968602;
			public const int Rectangle_Settings_Fragment_3 = 2130968603;
			public const int RectangleSettingsSwipeable = 2130968604;
			public const int Settings_s1Layout = 2130968608;
			public const int Settings_s2Layout = 2130968609;
			public const int Settings_s3Layout = 2130968610;
		}

		/// <summary>
		///  Auto generated class containing all resource ids
		/// </summary>
		public class String
		{
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private String() {}
			public const int app_name = 2131099666;
			public const int common_google_play_services_enable_button = 2131099649;
			public const int common_google_play_services_enable_text = 2131099650;
			public const int common_google_play_services_enable_title = 2131099651;
			public const int common_google_play_services_install_button = 2131099652;
			public const int common_google_play_services_install_text = 2131099653;
			public const int common_google_play_services_install_title = 2131099654;
			public const int common_google_play_services_notification_ticker = 2131099655;
			public const int common_google_play_services_unknown_issue = 2131099648;
			public const int common_google_play_services_unsupported_text = 2131099656;
			public const int common_google_play_services_update_button = 2131099657;
			public const int common_google_play_services_update_text = 2131099658;
			public const int common_google_play_services_update_title = 2131099659;
			public const int common_google_play_services_updating_text = 2131099660;
			public const int common_google_play_services_wear_update_text = 2131099661;
			public const int common_open_on_phone = 2131099662;
			public const int common_signin_button_text = 2131099663;
			public const int common_signin_button_text_long = 2131099664;
			public const int exercise_button_stop = 2131099691;
			public const int exercise_button_verify = 2131099692;
			public const int exercise_gps_label = 2131099683;
			public const int exercise_gps_speed = 2131099682;
			public const int exercise_hr_label = 2131099690;
			public const int exercise_hr_value = 2131099681;
			public const int exercise_label = 2131099688;
			public const int exercise_ml_label = 2131099689;
			public const int exercise_muscleload_value = 2131099680;
			public const int exercise_stop_default = 2131099693;
			public const int exercise_stop_disclaimer = 2131099694;
			public const int exercise_stop_verify = 2131099695;
			public const int exercise_time_label = 2131099685;
			public const int exercise_time_value = 2131099684;
			public const int exercise_withinzone_label = 2131099687;
			public const int exercise_withinzone_value = 2131099686;
			public const int go_set_rtc = 2131099697;
			public const int go_start_disclaimer = 2131099696;
			public const int hello_round = 2131099668;
			public const int landing_profile_rect = 2131099670;
			public const int landing_protocols_rect = 2131099671;
			public const int landing_settings_rect = 2131099672;
			public const int landing_start_rect = 2131099669;
			public const int profile_history_rect = 2131099674;
			public const int profile_metrics_rect = 2131099673;
			public const int profile_sync_rect = 2131099675;
			public const int settings_clear_log = 2131099679;
			public const int settings_device_scan = 2131099676;
			public const int settings_device_select = 2131099677;
			public const int settings_device_select_hrm = 2131099678;
			public const int status_bar_notification_info_overflow = 2131099665;
			public const int version_info = 2131099667;
		}
		
		/// <summary>
		///  Auto generated class containing all resource ids
		/// </summary>
		public class Style
		{
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Style() {}
			public const int AppTheme = 2131361804;
			public const int PagerTabStripText = 2131361811;
			public const int TextAppearance_Compat_Notification = 2131361797;
			public const int TextAppearance_Compat_Notification_Info = 2131361798;
			public const int TextAppearance_Compat_Notification_Info_Media = 2131361792;
			public const int TextAppearance_Compat_Notification_Line2 = 2131361803;
			public const int TextAppearance_Compat_Notification_Line2_Media = 2131361796;
			public const int TextAppearance_Compat_Notification_Media = 2131361793;
			public const int TextAppearance_Compat_Notification_Time = 2131361799;
			public const int TextAppearance_Compat_Notification_Time_Media = 2131361794;
			public const int TextAppearance_Compat_Notification_Title = 2131361800;
			public const int TextAppearance_Compat_Notification_Title_Media = 2131361795;
			public const int Widget_Button_Toggle = 2131361806;
			public const int Widget_Compat_NotificationActionContainer = 2131361801;
			public const int Widget_Compat_NotificationActionText = 2131361802;
			public const int button_exercise_bottombar_theme = 2131361805;
			public const int pager_tabstrip_header = 2131361812;
			public const int text_param_medium_style = 2131361808;
			public const int text_param_small_style = 2131361809;
			public const int text_param_xsmall_style = 2131361810;
			public const int toggleButton = 2131361807;
		}
		
		/// <summary>
		///  Auto generated class containing all resource ids
		/// </summary>
		public class Styleable
		{
			static Styleable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Styleable() {}
			public static int[] FontFamily = new int[] {
				2130771993,
				2130771994,
				2130771995,
				2130771996,
				2130771997,
				2130771998};
			public const int FontFamily_fontProviderAuthority = 0;
			public const int FontFamily_fontProviderCerts = 3;
			public const int FontFamily_fontProviderFetchStrategy = 4;
			public const int FontFamily_fontProviderFetchTimeout = 5;
			public const int FontFamily_fontProviderPackage = 1;
			public const int FontFamily_fontProviderQuery = 2;

			
			public static int[] FontFamilyFont = new int[] {
				16844082,
				16844083,
				16844095,
				2130771999,
				2130772000,
				2130772001};
			public const int FontFamilyFont_android_font = 0;
			public const int FontFamilyFont_android_fontStyle = 2;
			public const int FontFamilyFont_android_fontWeight = 1;
			public const int FontFamilyFont_font = 4;
			public const int FontFamilyFont_fontStyle = 3;
			public const int FontFamilyFont_fontWeight = 5;

			
			public static int[] LoadingImageView = new int[] {
				2130771968,
				2130771969,
				2130771970};
			public const int LoadingImageView_circleCrop = 2;
			public const int LoadingImageView_imageAspectRatio = 1;
			public const int LoadingImageView_imageAspectRatioAdjust = 0;

			
			public static int[] PercentLayout_Layout = new int[] {
				2130771983,
				2130771984,
				2130771985,
				2130771986,
				2130771987,
				2130771988,
				2130771989,
				2130771990,
				2130771991,
				2130771992};
			public const int PercentLayout_Layout_layout_aspectRatio = 9;
			public const int PercentLayout_Layout_layout_heightPercent = 1;
			public const int PercentLayout_Layout_layout_marginBottomPercent = 6;
			public const int PercentLayout_Layout_layout_marginEndPercent = 8;
			public const int PercentLayout_Layout_layout_marginLeftPercent = 3;
			public const int PercentLayout_Layout_layout_marginPercent = 2;
			public const int PercentLayout_Layout_layout_marginRightPercent = 5;
			public const int PercentLayout_Layout_layout_marginStartPercent = 7;
			public const int PercentLayout_Layout_layout_marginTopPercent = 4;
			public const int PercentLayout_Layout_layout_widthPercent = 0;

			
			public static int[] RecyclerView = new int[] {
				16842948,
				16842993,
				2130771974,
				2130771975,
				2130771976,
				2130771977,
				2130771978,
				2130771979,
				2130771980,
				2130771981,
				2130771982};
			public const int RecyclerView_android_descendantFocusability = 1;
			public const int RecyclerView_android_orientation = 0;
			public const int RecyclerView_fastScrollEnabled = 6;
			public const int RecyclerView_fastScrollHorizontalThumbDrawable = 9;
			public const int RecyclerView_fastScrollHorizontalTrackDrawable = 10;
			public const int RecyclerView_fastScrollVerticalThumbDrawable = 7;
			public const int RecyclerView_fastScrollVerticalTrackDrawable = 8;
			public const int RecyclerView_layoutManager = 2;
			public const int RecyclerView_reverseLayout = 4;
			public const int RecyclerView_spanCount = 3;
			public const int RecyclerView_stackFromEnd = 5;

			
			public static int[] SignInButton = new int[] {
				2130771971,
				2130771972,
				2130771973};
			public const int SignInButton_buttonSize = 0;
			public const int SignInButton_colorScheme = 1;
			public const int SignInButton_scopeUris = 2;
			
		}
	}
}
#pragma warning restore 1591
