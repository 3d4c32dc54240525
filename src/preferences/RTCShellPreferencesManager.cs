/*
 * Reads and writes the shell's settings, held in memory as a ShellPreferences model (shellPrefs)
 * and on disk as id/value entries in a UserPreferences store (shellUserPreferences). On
 * construction, the store is opened by file name and LoadShellPreferences resets the model to
 * defaults, then overlays every stored entry whose id it recognises. Callers read and change the
 * model through the getters, then call a Store method. Each Store method turns one group back into
 * entries carrying a value and a type tag and saves the file. Compare-tool entries are kept only
 * when they differ from the tool's default. Import replaces the stored entries with those of
 * another file and reloads the model; export copies the preferences file out.
 */
using System;
using System.Diagnostics;
using com.ibm.team.foundation.core.preferences;
using com.ibm.team.foundation.core.explorer.preferences;
using com.ibm.team.RTC.NET.diagnostic;
using com.ibm.team.foundation.core.explorer.events;
using com.ibm.team.foundation.core;
using com.ibm.team.foundation.core.io;
using System.IO;

namespace com.ibm.team.foundation.core.explorer.preferences
{
	/// <summary>
	/// The <code>RTCShellPreferencesManager</code> captures the preferences defined
	/// by RTC as needed by the RM Shell.
    /// This class follows the Singleton pattern.
	/// </summary>

	public class RTCShellPreferencesManager : AbstractPersistenceManager
    {
		/// <summary>
		/// Default file name, used by the singleton constructor.
		/// </summary>
		private string SHELL_PREFS = "rtc-shell.prefs";
		/// <summary>
		/// Name of the staging copy that ImportPreferences makes inside the preferences folder; an
		/// earlier copy is deleted before each import.
		/// </summary>
		private string importPrefs = "import-rtc-shell.prefs";
		
		/// <summary>
		/// Set by either constructor before InitializePreferences runs, and passed to
		/// UserPreferences.GetCurrentPreferences.
		/// </summary>
		private string fileName = null;
		/// <summary>
		/// Persisted store: LoadShellPreferences reads from it and every Store method writes to it.
		/// </summary>
		private UserPreferences shellUserPreferences = null;
		/// <summary>
		/// Guards the first creation of instance in DefaultInstance.
		/// </summary>
		private static object lockObj = new Object();
		/// <summary>
		/// Group name under which every entry is read and written; entries of any other group are
		/// neither loaded nor imported.
		/// </summary>
		private const string SHELLPREFERENCE = "shellpref";
		/// <summary>
		/// Each stored entry gets a type attribute naming its group, one of the constants below.
		/// This class writes it but never reads it back: loading goes by entry id alone.
		/// </summary>
		private const string TYPE = "type";
		private const string CHECKINPOLICIES = "checkinpolicies";
		private const string EXTERNALEDITOR = "externaleditor";
		private const string SOURCECONTROL = "sourcecontrol";
		private const string RTCSTARTUPDIALOG = "startupdialog";
		private const string GENERAL = "general";
		/// <summary>
		/// Attribute that holds the setting as text; booleans and integers are written with
		/// ToString and parsed back on load.
		/// </summary>
		private const string VALUE = "value";
		
		/// <summary>
		/// Entry ids for the check-in group. These strings are the ids in the file, so renaming one
		/// makes values saved under the old id be ignored on load, and the default is used instead.
		/// </summary>
		private const string KEY_AUTOCHECKIN = "autocheckin";
		private const string KEY_ALLOWPARTIALCHECKIN = "allowpartialcheckin";
		private const string KEY_NUMBEROFFILESEXCEEDS = "numfilesexceeds";
		
		/// <summary>
		/// External compare group. After the two shared keys come seven ids per compare tool (BC,
		/// DM, P4M, CCM, WM, Custom). The suffix ties each id to the matching property object in
		/// ReadIntoShellPreferences and in the UpdateToolPreferences calls.
		/// </summary>
		private const string KEY_USEEXTERNALEDITOR = "useexternaleditor";
		private const string KEY_TOOLTOUSE = "tooltouse";
		private const string KEY_COMPAREACTION = "compareaction";
		private const string KEY_SUPPORTTWOWAYCOMPARE_BC = "supporttwoway_bc";
		private const string KEY_TWOWAYCOMPAREEXEC_BC = "twowaycompareexec_bc";
		private const string KEY_TWOWAYLOCALARGS_BC = "twowaylocalargs_bc";
		private const string KEY_TWOWAYREMOTEARGS_BC = "twowayremoteargs_bc";
		private const string KEY_SUPPORTTHREEWAYCOMPARE_BC = "supportthreeway_bc";
		private const string KEY_THREEWAYCOMPAREEXEC_BC = "threewaycompareexec_bc";
		private const string KEY_THREEWAYCOMPAREARGS_BC = "threewaycompareargs_bc";
		private const string KEY_SUPPORTTWOWAYCOMPARE_DM = "supporttwoway_DM";
		private const string KEY_TWOWAYCOMPAREEXEC_DM = "twowaycompareexec_dm";
		private const string KEY_TWOWAYLOCALARGS_DM = "twowaylocalargs_dm";
		private const string KEY_TWOWAYREMOTEARGS_DM = "twowayremoteargs_dm";
		private const string KEY_SUPPORTTHREEWAYCOMPARE_DM = "supportthreeway_dm";
		private const string KEY_THREEWAYCOMPAREEXEC_DM = "threewaycompareexec_dm";
		private const string KEY_THREEWAYCOMPAREARGS_DM = "threewaycompareargs_dm";
		private const string KEY_SUPPORTTWOWAYCOMPARE_P4M = "supporttwoway_p4m";
		private const string KEY_TWOWAYCOMPAREEXEC_P4M = "twowaycompareexec_p4m";
		private const string KEY_TWOWAYLOCALARGS_P4M = "twowaylocalargs_p4m";
		private const string KEY_TWOWAYREMOTEARGS_P4M = "twowayremoteargs_p4m";
		private const string KEY_SUPPORTTHREEWAYCOMPARE_P4M = "supportthreeway_p4m";
		private const string KEY_THREEWAYCOMPAREEXEC_P4M = "threewaycompareexec_p4m";
		private const string KEY_THREEWAYCOMPAREARGS_P4M = "threewaycompareargs_p4m";
		private const string KEY_SUPPORTTWOWAYCOMPARE_CCM = "supporttwoway_ccm";
		private const string KEY_TWOWAYCOMPAREEXEC_CCM = "twowaycompareexec_ccm";
		private const string KEY_TWOWAYLOCALARGS_CCM = "twowaylocalargs_ccm";
		private const string KEY_TWOWAYREMOTEARGS_CCM = "twowayremoteargs_ccm";
		private const string KEY_SUPPORTTHREEWAYCOMPARE_CCM = "supportthreeway_ccm";
		private const string KEY_THREEWAYCOMPAREEXEC_CCM = "threewaycompareexec_ccm";
		private const string KEY_THREEWAYCOMPAREARGS_CCM = "threewaycompareargs_ccm";
		private const string KEY_SUPPORTTWOWAYCOMPARE_WM = "supporttwoway_wm";
		private const string KEY_TWOWAYCOMPAREEXEC_WM = "twowaycompareexec_wm";
		private const string KEY_TWOWAYLOCALARGS_WM = "twowaylocalargs_wm";
		private const string KEY_TWOWAYREMOTEARGS_WM = "twowayremoteargs_wm";
		private const string KEY_SUPPORTTHREEWAYCOMPARE_WM = "supportthreeway_wm";
		private const string KEY_THREEWAYCOMPAREEXEC_WM = "threewaycompareexec_wm";
		private const string KEY_THREEWAYCOMPAREARGS_WM = "threewaycompareargs_wm";
		private const string KEY_SUPPORTTWOWAYCOMPARE_CUSTOM = "supporttwoway_custom";
		private const string KEY_TWOWAYCOMPAREEXEC_CUSTOM = "twowaycompareexec_custom";
		private const string KEY_TWOWAYLOCALARGS_CUSTOM = "twowaylocalargs_custom";
		private const string KEY_TWOWAYREMOTEARGS_CUSTOM = "twowayremoteargs_custom";
		private const string KEY_SUPPORTTHREEWAYCOMPARE_CUSTOM = "supportthreeway_custom";
		private const string KEY_THREEWAYCOMPAREEXEC_CUSTOM = "threewaycompareexec_custom";
		private const string KEY_THREEWAYCOMPAREARGS_CUSTOM = "threewaycompareargs_custom";
		
		/// <summary>
		/// Source-control group ids; StoreSourceControlPreferences always writes all five.
		/// </summary>
		private const string KEY_TRACKSANDBOX = "tracksandbox";
		private const string KEY_PROMPTCHECKINCOMMENT = "promptcheckincomment";
		private const string KEY_CHECKINBEFOREACCEPT = "checkinbeforeaccept";
		private const string KEY_DELIVERWITHSHARE = "deliverwithshare";
		private const string KEY_WARNFORMOREDELIVERORACCEPT = "warnformoredeliveroraccept";
		
		/// <summary>
		/// General-group ids plus the startup-dialog id. The startup-dialog entry is written only
		/// by StoreRTCHelpAboutDialogPrefs, under the startup-dialog type.
		/// </summary>
		private const string KEY_SHOWICONOVERLAYS = "showiconoverlays";
		private const string KEY_TRACINGLEVEL = "tracinglevel";
		private const string KEY_PROMPTWORKITEM = "promptworkitem";
		private const string KEY_DONTSHOWRTCSTARTUPDIALOGAGAIN = "dontShowRTCStartUpDialog";
		private const string KEY_BUILDID = "buildId";
		
		/// <summary>
		/// In-memory model returned by the getters. Store methods read their values from here, so
		/// changes must be made on this model before the matching Store call.
		/// </summary>
		private ShellPreferences shellPrefs = null;

		/// <summary>
		/// Created lazily by DefaultInstance and kept for the life of the process.
		/// </summary>
		private static RTCShellPreferencesManager instance;

		/// <summary>
		/// Double-checked creation. The outer test skips the lock once the instance exists. The
		/// inner test stops a thread that waited on the lock from making a second instance after
		/// another thread already made one.
		/// </summary>
		public static RTCShellPreferencesManager DefaultInstance
		{
			get
			{
				if (instance == null)
				{
					lock (lockObj)
					{
						if (instance == null)
						{
							instance = new RTCShellPreferencesManager();
						}
					}
				}
				return instance;
			}
		}

        /// <summary>
        /// Singleton constructor, bound to SHELL_PREFS. fileName and shellPrefs must be set before
        /// InitializePreferences, because loading reads the name and fills the model.
        /// </summary>
        private RTCShellPreferencesManager()
		{
			fileName = SHELL_PREFS;
			shellPrefs = new ShellPreferences();
			InitializePreferences();
		}

		private void InitializePreferences()
		{
			// Opens the store for fileName; LoadShellPreferences then works only from this object.
			shellUserPreferences = UserPreferences.GetCurrentPreferences(fileName);
			LoadShellPreferences();
		}
		
		/// <summary>
		/// Builds a manager over another preferences file name; it has its own model and store,
		/// separate from DefaultInstance.
		/// </summary>
		public RTCShellPreferencesManager(string fileName)
		{
			this.fileName = fileName;
			shellPrefs = new ShellPreferences();
			InitializePreferences();
		}
		
		/// <summary>
		/// Also called by ImportPreferences after new entries are added. Entries are applied in
		/// array order, so if the same id appears twice, the later value wins.
		/// </summary>
		public void LoadShellPreferences()
		{
			UserPreference[] prefs = shellUserPreferences.GetPreferences(SHELLPREFERENCE);
			// Defaults go in before the overlay, so any setting missing from the file, or one
			// whose text fails to parse, keeps its default. Doing this after the loop would wipe
			// the loaded values.
			shellPrefs.FillWithDefaultValues();
			for (int i = 0; i < prefs.Length; i++)
			{
				// One bad entry is logged and skipped; the remaining entries still load.
				try
				{
					ReadIntoShellPreferences(prefs[i]);
				}
				catch (Exception e)
				{
					RTCTrace.Msg(TraceLevel.Error, "Error reading preferences " + e);
				}
			}
			
			// Logs the resulting model at Info level after every load.
			RTCTrace.Msg(TraceLevel.Info, "Your preference values are: " + shellPrefs.PrettyPrint());
		}
		
		/// <summary>
		/// Works only on shellPrefs: nothing here writes the file, so call
		/// StoreSourceControlPreferences to persist the restored values. The other Restore methods
		/// below follow the same rule with their own Store method.
		/// </summary>
		public void RestoreDefaultSourceControlPreferences()
		{
			shellPrefs.RestoreDefaultSourceControlPreferences();
		}
        
        /// <summary>
        /// Forwards to shellPrefs, which fills the five out parameters; neither this class nor the
        /// store is touched.
        /// </summary>
        public void GetDefaultSourceControlPreferences(out bool promptCheckinComment, 
            out bool trackSandbox, out bool checkInBeforeAccept,
            out bool deliverWithShare, out bool warnForMoreDeliverOrAccept)
        {
            shellPrefs.GetDefaultSourceControlPreferences(out promptCheckinComment,
                out trackSandbox, out checkInBeforeAccept,
                out deliverWithShare, out warnForMoreDeliverOrAccept);
        }
		
		public void RestoreDefaultCheckInPolicies()
		{
			shellPrefs.RestoreDefaultCheckInPolicies();
		}
        
        /// <summary>
        /// Forwards to shellPrefs for the three check-in out values.
        /// </summary>
        public void GetDefaultCheckInPolicies(out bool allowPartialCheckIn, 
            out bool autoCheckIn, out int numberOfFilesExceeds)
        {
            shellPrefs.GetDefaultCheckInPolicies(out allowPartialCheckIn,
                out autoCheckIn, out numberOfFilesExceeds);
        }
		
		public void RestoreDefaultExternalCompareOptions()
		{
			shellPrefs.RestoreDefaultExternalCompareOptions();
		}
        
        /// <summary>
        /// Forwards to shellPrefs for the compare action and external-editor flag.
        /// </summary>
        public void GetDefaultExternalCompareOptions(out int compareAction, 
            out bool useExternalEditor)
        {
            shellPrefs.GetDefaultExternalCompareOptions(out compareAction, 
                out useExternalEditor);
        }
		
		public void RestoreDefaultGeneralPreferences()
		{
			shellPrefs.RestoreDefaultGeneralPreferences();
		}
        
        /// <summary>
        /// Forwards to shellPrefs for the general-group out values.
        /// </summary>
        public void GetDefaultGeneralPreferences(out bool showIconOverlays, 
            out bool promptWorkItem, out TraceLevel traceLevel)
        {
            shellPrefs.GetDefaultGeneralPreferences(out showIconOverlays, 
                out promptWorkItem, out traceLevel);
        }
		
		/// <summary>
		/// Maps one stored entry onto a model property by exact, case-sensitive match of its id;
		/// unknown ids fall through and change nothing. Booleans use Boolean.TryParse, which
		/// accepts "True" or "false" in any case, so text written by bool.ToString reads back. "1"
		/// or "yes" fails and leaves the value already in the model. String settings are assigned
		/// as they are, with no checks.
		/// </summary>
		private void ReadIntoShellPreferences(UserPreference userPreference)
		{
			string id = userPreference.Id;
			string val = userPreference.Get(VALUE);
			
			RTCTrace.Msg(TraceLevel.Info, "ID and VALUE are " + id + " " + val);
			switch (id)
			{
				case KEY_AUTOCHECKIN:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.CheckInPoliciesPreferences.AutoCheckIn = b;
						}
					}
					break;

				case KEY_ALLOWPARTIALCHECKIN:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.CheckInPoliciesPreferences.AllowPartialCheckIn = b;
						}
					}
					break;

				// Int32.TryParse: "25" gives 25, while "25.5" or an empty value fails and the
				// default stays.
				case KEY_NUMBEROFFILESEXCEEDS:
				{
						int i;
						bool ret = Int32.TryParse(val, out i);
						if (ret)
						{
							shellPrefs.CheckInPoliciesPreferences.NumberOfFilesExceeds = i;
						} 
					}
					break;

				case KEY_USEEXTERNALEDITOR:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.ExternalCompareToolPreferences.UseExternalEditor = b;
						}
					}
					break;
				// Tool name is stored as given and not checked against the tool objects below.
				case KEY_TOOLTOUSE:
					{
						shellPrefs.ExternalCompareToolPreferences.CurrentToolName = val;
					}
					break;

				// Parsed the same way as the file-count threshold; text that is not an integer
				// keeps the default action.
				case KEY_COMPAREACTION:
				{
						int i;
						bool ret = Int32.TryParse(val, out i);
						if (ret)
						{
							shellPrefs.ExternalCompareToolPreferences.CompareAction = i;
						}
					}
					break;

				// Each tool has seven keys: two booleans parsed with TryParse and five strings
				// assigned directly. The same layout repeats for DM, CCM, WM, Custom and P4M
				// below.
				case KEY_SUPPORTTWOWAYCOMPARE_BC:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.ExternalCompareToolPreferences.BCPreferences.SupportsCompare = b;
						}
					}				
					break;
				case KEY_TWOWAYCOMPAREEXEC_BC:
					{
						shellPrefs.ExternalCompareToolPreferences.BCPreferences.TwoWayCompareExecutable = val;
					}
					break;
				case KEY_TWOWAYLOCALARGS_BC:
					{
						shellPrefs.ExternalCompareToolPreferences.BCPreferences.TwoWayLocalArgs = val;
					}
					break;
				case KEY_TWOWAYREMOTEARGS_BC:
					{
						shellPrefs.ExternalCompareToolPreferences.BCPreferences.TwoWayRemoteArgs = val;
					}
					break;
				case KEY_SUPPORTTHREEWAYCOMPARE_BC:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.ExternalCompareToolPreferences.BCPreferences.SupportsThreeWayCompare = b;
						}
					}				
					break; 
				case KEY_THREEWAYCOMPAREEXEC_BC:
					{
						shellPrefs.ExternalCompareToolPreferences.BCPreferences.ThreeWayCompareExecutable = val;
					}
					break;
				case KEY_THREEWAYCOMPAREARGS_BC:
					{
						shellPrefs.ExternalCompareToolPreferences.BCPreferences.ThreeWayCompareArgs = val;
					}
					break;
				case KEY_SUPPORTTWOWAYCOMPARE_DM:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.ExternalCompareToolPreferences.DMPreferences.SupportsCompare = b;
						}
					}				
					break;
				case KEY_TWOWAYCOMPAREEXEC_DM:
					{
						shellPrefs.ExternalCompareToolPreferences.DMPreferences.TwoWayCompareExecutable = val;
					}
					break;
				case KEY_TWOWAYLOCALARGS_DM:
					{
						shellPrefs.ExternalCompareToolPreferences.DMPreferences.TwoWayLocalArgs = val;
					}
					break;
				case KEY_TWOWAYREMOTEARGS_DM:
					{
						shellPrefs.ExternalCompareToolPreferences.DMPreferences.TwoWayRemoteArgs = val;
					}
					break;
				case KEY_SUPPORTTHREEWAYCOMPARE_DM:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.ExternalCompareToolPreferences.DMPreferences.SupportsThreeWayCompare = b;
						}
					}				
					break; 
				case KEY_THREEWAYCOMPAREEXEC_DM:
					{
						shellPrefs.ExternalCompareToolPreferences.DMPreferences.ThreeWayCompareExecutable = val;
					}
					break;
				case KEY_THREEWAYCOMPAREARGS_DM:
					{
						shellPrefs.ExternalCompareToolPreferences.DMPreferences.ThreeWayCompareArgs = val;
					}
					break;
				case KEY_SUPPORTTWOWAYCOMPARE_CCM:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.ExternalCompareToolPreferences.CCMPreferences.SupportsCompare = b;
						}
					}				
					break;
				case KEY_TWOWAYCOMPAREEXEC_CCM:
					{
						shellPrefs.ExternalCompareToolPreferences.CCMPreferences.TwoWayCompareExecutable = val;
					}
					break;
				case KEY_TWOWAYLOCALARGS_CCM:
					{
						shellPrefs.ExternalCompareToolPreferences.CCMPreferences.TwoWayLocalArgs = val;
					}
					break;
				case KEY_TWOWAYREMOTEARGS_CCM:
					{
						shellPrefs.ExternalCompareToolPreferences.CCMPreferences.TwoWayRemoteArgs = val;
					}
					break;
				case KEY_SUPPORTTHREEWAYCOMPARE_CCM:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.ExternalCompareToolPreferences.CCMPreferences.SupportsThreeWayCompare = b;
						}
					}				
					break; 
				case KEY_THREEWAYCOMPAREEXEC_CCM:
					{
						shellPrefs.ExternalCompareToolPreferences.CCMPreferences.ThreeWayCompareExecutable = val;
					}
					break;
				case KEY_THREEWAYCOMPAREARGS_CCM:
					{
						shellPrefs.ExternalCompareToolPreferences.CCMPreferences.ThreeWayCompareArgs = val;
					}
					break;
				case KEY_SUPPORTTWOWAYCOMPARE_WM:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.ExternalCompareToolPreferences.WMPreferences.SupportsCompare = b;
						}
					}				
					break;
				case KEY_TWOWAYCOMPAREEXEC_WM:
					{
						shellPrefs.ExternalCompareToolPreferences.WMPreferences.TwoWayCompareExecutable = val;
					}
					break;
				case KEY_TWOWAYLOCALARGS_WM:
					{
						shellPrefs.ExternalCompareToolPreferences.WMPreferences.TwoWayLocalArgs = val;
					}
					break;
				case KEY_TWOWAYREMOTEARGS_WM:
					{
						shellPrefs.ExternalCompareToolPreferences.WMPreferences.TwoWayRemoteArgs = val;
					}
					break;
				case KEY_SUPPORTTHREEWAYCOMPARE_WM:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.ExternalCompareToolPreferences.WMPreferences.SupportsThreeWayCompare = b;
						}
					}				
					break; 
				case KEY_THREEWAYCOMPAREEXEC_WM:
					{
						shellPrefs.ExternalCompareToolPreferences.WMPreferences.ThreeWayCompareExecutable = val;
					}
					break;
				case KEY_THREEWAYCOMPAREARGS_WM:
					{
						shellPrefs.ExternalCompareToolPreferences.WMPreferences.ThreeWayCompareArgs = val;
					}
					break;
				case KEY_SUPPORTTWOWAYCOMPARE_CUSTOM:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.ExternalCompareToolPreferences.CustomPreferences.SupportsCompare = b;
						}
					}				
					break;
				case KEY_TWOWAYCOMPAREEXEC_CUSTOM:
					{
						shellPrefs.ExternalCompareToolPreferences.CustomPreferences.TwoWayCompareExecutable = val;
					}
					break;
				case KEY_TWOWAYLOCALARGS_CUSTOM:
					{
						shellPrefs.ExternalCompareToolPreferences.CustomPreferences.TwoWayLocalArgs = val;
					}
					break;
				case KEY_TWOWAYREMOTEARGS_CUSTOM:
					{
						shellPrefs.ExternalCompareToolPreferences.CustomPreferences.TwoWayRemoteArgs = val;
					}
					break;
				case KEY_SUPPORTTHREEWAYCOMPARE_CUSTOM:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.ExternalCompareToolPreferences.CustomPreferences.SupportsThreeWayCompare = b;
						}
					}				
					break; 
				case KEY_THREEWAYCOMPAREEXEC_CUSTOM:
					{
						shellPrefs.ExternalCompareToolPreferences.CustomPreferences.ThreeWayCompareExecutable = val;
					}
					break;
				case KEY_THREEWAYCOMPAREARGS_CUSTOM:
					{
						shellPrefs.ExternalCompareToolPreferences.CustomPreferences.ThreeWayCompareArgs = val;
					}
					break;
				case KEY_SUPPORTTWOWAYCOMPARE_P4M:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.ExternalCompareToolPreferences.P4MPreferences.SupportsCompare = b;
						}
					}				
					break;
				case KEY_TWOWAYCOMPAREEXEC_P4M:
					{
						shellPrefs.ExternalCompareToolPreferences.P4MPreferences.TwoWayCompareExecutable = val;
					}
					break;
				case KEY_TWOWAYLOCALARGS_P4M:
					{
						shellPrefs.ExternalCompareToolPreferences.P4MPreferences.TwoWayLocalArgs = val;
					}
					break;
				case KEY_TWOWAYREMOTEARGS_P4M:
					{
						shellPrefs.ExternalCompareToolPreferences.P4MPreferences.TwoWayRemoteArgs = val;
					}
					break;
				case KEY_SUPPORTTHREEWAYCOMPARE_P4M:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.ExternalCompareToolPreferences.P4MPreferences.SupportsThreeWayCompare = b;
						}
					}				
					break; 
				case KEY_THREEWAYCOMPAREEXEC_P4M:	
					{
						shellPrefs.ExternalCompareToolPreferences.P4MPreferences.ThreeWayCompareExecutable = val;
					}
					break;
				case KEY_THREEWAYCOMPAREARGS_P4M:
					{
						shellPrefs.ExternalCompareToolPreferences.P4MPreferences.ThreeWayCompareArgs = val;
					}
					break;
				// Source-control flags; each is always present once StoreSourceControlPreferences
				// has run.
				case KEY_TRACKSANDBOX:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.SourceControlPreferences.TrackSandbox = b;
						} 
					}
					break;
				case KEY_PROMPTCHECKINCOMMENT:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.SourceControlPreferences.PromptCheckinComment = b;
						}
					}
					break;
				case KEY_CHECKINBEFOREACCEPT:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.SourceControlPreferences.CheckInBeforeAccept = b;
						}
					}
					break;
				case KEY_DELIVERWITHSHARE:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.SourceControlPreferences.DeliverWithShare = b;
						}
					}
					break;
				case KEY_WARNFORMOREDELIVERORACCEPT:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.SourceControlPreferences.WarnForMoreDeliverOrAccept = b;
						}
					}
					break;
				case KEY_TRACINGLEVEL:
				{
						// Matched without regard to case against the TraceLevel names, so
						// "warning" gives Warning. Any other text, including "Verbose" or an
						// unknown word such as "Debug", falls to the final else and gives Verbose.
						// A null value makes Equals throw, and LoadShellPreferences logs that and
						// keeps the default.
						if (val.Equals(TraceLevel.Off.ToString(), 
						    StringComparison.OrdinalIgnoreCase))
						{
							shellPrefs.GeneralPreferences.TracingLevel = TraceLevel.Off;
						}
						else if (val.Equals(TraceLevel.Error.ToString(), 
						    StringComparison.OrdinalIgnoreCase))
						{
							shellPrefs.GeneralPreferences.TracingLevel = TraceLevel.Error;
						}
						else if (val.Equals(TraceLevel.Warning.ToString(), 
						    StringComparison.OrdinalIgnoreCase))
						{
							shellPrefs.GeneralPreferences.TracingLevel = TraceLevel.Warning;
						}
						else if (val.Equals(TraceLevel.Info.ToString(), 
						    StringComparison.OrdinalIgnoreCase))
						{
							shellPrefs.GeneralPreferences.TracingLevel = TraceLevel.Info;
						}
						else 
						{
							shellPrefs.GeneralPreferences.TracingLevel = TraceLevel.Verbose;
						}
					}
					break;
				case KEY_PROMPTWORKITEM:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.GeneralPreferences.PromptWorkItem = b;
						}
					}
					break;
				case KEY_SHOWICONOVERLAYS:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.GeneralPreferences.ShowIconOverlays = b;
						}
					}
					break;
				// Startup-dialog flag, kept in its own model object rather than the general group.
				case KEY_DONTSHOWRTCSTARTUPDIALOGAGAIN:
				{
						bool b;
						bool ret = Boolean.TryParse(val, out b);
						if (ret)
						{
							shellPrefs.RTCHelpAboutDialogPrefs.DontShowAgain = b;
						}
					}
					break;
				// Build id string, copied as read.
				case KEY_BUILDID:
				{
						shellPrefs.GeneralPreferences.BuildId = val;
					}
					break;
			}
		}
		
		/// <summary>
		/// Builds a fresh entry for each setting, keyed by group and id, tags it with its type and
		/// passes it to UpdatePreference. The file is written once, by the final Save.
		/// </summary>
		public void StoreCheckInPolicies()
		{
			CheckInPolicies cip = shellPrefs.CheckInPoliciesPreferences;
			UserPreference up = new UserPreference(SHELLPREFERENCE, KEY_ALLOWPARTIALCHECKIN);
			up.Put(VALUE, cip.AllowPartialCheckIn.ToString());
			up.Put(TYPE, CHECKINPOLICIES);
			shellUserPreferences.UpdatePreference(up);
			up = new UserPreference(SHELLPREFERENCE, KEY_AUTOCHECKIN);
			up.Put(VALUE, cip.AutoCheckIn.ToString());
			up.Put(TYPE, CHECKINPOLICIES);
			shellUserPreferences.UpdatePreference(up);
			up = new UserPreference(SHELLPREFERENCE, KEY_NUMBEROFFILESEXCEEDS);
			up.Put(VALUE, cip.NumberOfFilesExceeds.ToString());
			up.Put(TYPE, CHECKINPOLICIES);
			shellUserPreferences.UpdatePreference(up);
			shellUserPreferences.Save();
		}
		
		/// <summary>
		/// StoreShellPreferences does not call this method, so the startup-dialog flag is saved
		/// only here.
		/// </summary>
		public void StoreRTCHelpAboutDialogPrefs()
		{
			RTCHelpAboutDialogPreferences startup = shellPrefs.RTCHelpAboutDialogPrefs;
			UserPreference up = new UserPreference(SHELLPREFERENCE, KEY_DONTSHOWRTCSTARTUPDIALOGAGAIN);
			up.Put(VALUE, startup.DontShowAgain.ToString());
			up.Put(TYPE, RTCSTARTUPDIALOG);
			shellUserPreferences.UpdatePreference(up);
			shellUserPreferences.Save();
		}
		
		/// <summary>
		/// Always writes the external-editor flag, the tool name and the compare action. Each
		/// tool's seven settings go through UpdateToolPreferences, which keeps only values that
		/// differ from the default. One Save at the end writes all of it.
		/// </summary>
		public void StoreExternalCompareEditor()
		{
			ExternalCompareToolPreferences tdp = shellPrefs.ExternalCompareToolPreferences;
			UserPreference up = new UserPreference(SHELLPREFERENCE, KEY_USEEXTERNALEDITOR);
			up.Put(VALUE, tdp.UseExternalEditor.ToString());
			up.Put(TYPE, EXTERNALEDITOR);
			shellUserPreferences.UpdatePreference(up);
			up = new UserPreference(SHELLPREFERENCE, KEY_TOOLTOUSE);
			up.Put(VALUE, tdp.CurrentToolName);
			up.Put(TYPE, EXTERNALEDITOR);
			shellUserPreferences.UpdatePreference(up);
			
			// UpdateToolPreferences takes the remote-args key before the local-args key, and every
			// call below passes them in that order, so each value lands under its own id.
			UpdateToolPreferences(shellPrefs.ExternalCompareToolPreferences.BCPreferences, 
				KEY_SUPPORTTWOWAYCOMPARE_BC,
				KEY_TWOWAYCOMPAREEXEC_BC, 
				KEY_TWOWAYREMOTEARGS_BC, 
				KEY_TWOWAYLOCALARGS_BC,
				KEY_SUPPORTTHREEWAYCOMPARE_BC, 
				KEY_THREEWAYCOMPAREEXEC_BC, 
				KEY_THREEWAYCOMPAREARGS_BC);
			UpdateToolPreferences(shellPrefs.ExternalCompareToolPreferences.P4MPreferences, 
				KEY_SUPPORTTWOWAYCOMPARE_P4M,
				KEY_TWOWAYCOMPAREEXEC_P4M, 
				KEY_TWOWAYREMOTEARGS_P4M, 
				KEY_TWOWAYLOCALARGS_P4M,
				KEY_SUPPORTTHREEWAYCOMPARE_P4M, 
				KEY_THREEWAYCOMPAREEXEC_P4M, 
				KEY_THREEWAYCOMPAREARGS_P4M);
			UpdateToolPreferences(shellPrefs.ExternalCompareToolPreferences.DMPreferences, 
				KEY_SUPPORTTWOWAYCOMPARE_DM,
				KEY_TWOWAYCOMPAREEXEC_DM, 
				KEY_TWOWAYREMOTEARGS_DM, 
				KEY_TWOWAYLOCALARGS_DM,
				KEY_SUPPORTTHREEWAYCOMPARE_DM, 
				KEY_THREEWAYCOMPAREEXEC_DM, 
				KEY_THREEWAYCOMPAREARGS_DM);
			UpdateToolPreferences(shellPrefs.ExternalCompareToolPreferences.WMPreferences, 
				KEY_SUPPORTTWOWAYCOMPARE_WM,
				KEY_TWOWAYCOMPAREEXEC_WM, 
				KEY_TWOWAYREMOTEARGS_WM, 
				KEY_TWOWAYLOCALARGS_WM,
				KEY_SUPPORTTHREEWAYCOMPARE_WM, 
				KEY_THREEWAYCOMPAREEXEC_WM, 
				KEY_THREEWAYCOMPAREARGS_WM);
			UpdateToolPreferences(shellPrefs.ExternalCompareToolPreferences.CCMPreferences, 
				KEY_SUPPORTTWOWAYCOMPARE_CCM,
				KEY_TWOWAYCOMPAREEXEC_CCM, 
				KEY_TWOWAYREMOTEARGS_CCM, 
				KEY_TWOWAYLOCALARGS_CCM,
				KEY_SUPPORTTHREEWAYCOMPARE_CCM, 
				KEY_THREEWAYCOMPAREEXEC_CCM, 
				KEY_THREEWAYCOMPAREARGS_CCM);
			UpdateToolPreferences(shellPrefs.ExternalCompareToolPreferences.CustomPreferences, 
				KEY_SUPPORTTWOWAYCOMPARE_CUSTOM,
				KEY_TWOWAYCOMPAREEXEC_CUSTOM, 
				KEY_TWOWAYREMOTEARGS_CUSTOM, 
				KEY_TWOWAYLOCALARGS_CUSTOM,
				KEY_SUPPORTTHREEWAYCOMPARE_CUSTOM, 
				KEY_THREEWAYCOMPAREEXEC_CUSTOM, 
				KEY_THREEWAYCOMPAREARGS_CUSTOM);
			
			up = new UserPreference(SHELLPREFERENCE, KEY_COMPAREACTION);
			up.Put(VALUE, tdp.CompareAction.ToString());
			up.Put(TYPE, EXTERNALEDITOR);
			shellUserPreferences.UpdatePreference(up);
			shellUserPreferences.Save();
		}

		/// <summary>
		/// Handles one tool's seven settings. A setting that differs from the tool's default is
		/// written; a default one is removed. The file then holds only overrides, and on load any
		/// missing key keeps the default set by FillWithDefaultValues. Doesn't save;
		/// StoreExternalCompareEditor saves once after all tools.
		/// </summary>
		private void UpdateToolPreferences(IComparetoolPreferences compareTool,
			string keySupportCompare,
		    string keyTwoWayCompareExec, 
			string keyTwoWayRemoteArgs, 
			string keyTwoWayLocalArgs,
		    string keySupportThreeWayCompare,
			string keyThreeWayCompareExec, 
			string keyThreeWayCompareArgs)
		{
			UserPreference up = new UserPreference(SHELLPREFERENCE, keySupportCompare);
			up.Put(VALUE, compareTool.SupportsCompare.ToString());
			up.Put(TYPE, EXTERNALEDITOR);
			if (!compareTool.IsDefaultSupportsCompare())
			{
				shellUserPreferences.UpdatePreference(up);
			}
			else
			{
				// Removal is given the same freshly built entry that would otherwise have been
				// written.
				shellUserPreferences.RemovePreference(up);
			}
			
			up = new UserPreference(SHELLPREFERENCE, keyTwoWayCompareExec);
			up.Put(VALUE, compareTool.TwoWayCompareExecutable);
			up.Put(TYPE, EXTERNALEDITOR);
			if (!compareTool.IsDefaultTwoWayCompareExecutable())
			{
				shellUserPreferences.UpdatePreference(up);
			}
			else
			{
				shellUserPreferences.RemovePreference(up);
			}
			
			up = new UserPreference(SHELLPREFERENCE, keyTwoWayLocalArgs);
			up.Put(VALUE, compareTool.TwoWayLocalArgs);
			up.Put(TYPE, EXTERNALEDITOR);
			if (!compareTool.IsDefaultTwoWayLocalArgs())
			{
				shellUserPreferences.UpdatePreference(up);
			}
			else
			{
				shellUserPreferences.RemovePreference(up);
			}
			
			up = new UserPreference(SHELLPREFERENCE, keyTwoWayRemoteArgs);
			up.Put(VALUE, compareTool.TwoWayRemoteArgs);
			up.Put(TYPE, EXTERNALEDITOR);
			if (!compareTool.IsDefaultTwoWayRemoteArgs())
			{
				shellUserPreferences.UpdatePreference(up);
			} 
			else
			{
				shellUserPreferences.RemovePreference(up);
			}
			up = new UserPreference(SHELLPREFERENCE, keySupportThreeWayCompare);
			up.Put(VALUE, compareTool.SupportsThreeWayCompare.ToString());
			up.Put(TYPE, EXTERNALEDITOR);
			if (!compareTool.IsDefaultSupportsThreeWayCompare())
			{
				shellUserPreferences.UpdatePreference(up);
			}
			else
			{
				shellUserPreferences.RemovePreference(up);
			}
			
			up = new UserPreference(SHELLPREFERENCE, keyThreeWayCompareExec);
			up.Put(VALUE, compareTool.ThreeWayCompareExecutable);
			up.Put(TYPE, EXTERNALEDITOR);
			if (!compareTool.IsDefaultThreeWayCompareExecutable())
			{
				shellUserPreferences.UpdatePreference(up);
			}
			else
			{
				shellUserPreferences.RemovePreference(up);
			}
			
			up = new UserPreference(SHELLPREFERENCE, keyThreeWayCompareArgs);
			up.Put(VALUE, compareTool.ThreeWayCompareArgs);
			up.Put(TYPE, EXTERNALEDITOR);
			if (!compareTool.IsDefaultThreeWayCompareArgs())
			{
				shellUserPreferences.UpdatePreference(up);
			} 
			else
			{
				shellUserPreferences.RemovePreference(up);
			}
							
		}
		
		/// <summary>
		/// Writes all five source-control flags, whether or not they equal their defaults, then
		/// saves.
		/// </summary>
		public void StoreSourceControlPreferences()
		{
			SourceControlPreferences scp = shellPrefs.SourceControlPreferences;
			UserPreference up = new UserPreference(SHELLPREFERENCE, KEY_PROMPTCHECKINCOMMENT);
			up.Put(VALUE, scp.PromptCheckinComment.ToString());
			up.Put(TYPE, SOURCECONTROL);
			shellUserPreferences.UpdatePreference(up);
			up = new UserPreference(SHELLPREFERENCE, KEY_TRACKSANDBOX);
			up.Put(VALUE, scp.TrackSandbox.ToString());
			up.Put(TYPE, SOURCECONTROL);
			shellUserPreferences.UpdatePreference(up);
			up = new UserPreference(SHELLPREFERENCE, KEY_CHECKINBEFOREACCEPT);
			up.Put(VALUE, scp.CheckInBeforeAccept.ToString());
			up.Put(TYPE, SOURCECONTROL);
			shellUserPreferences.UpdatePreference(up);
			up = new UserPreference(SHELLPREFERENCE, KEY_DELIVERWITHSHARE);
			up.Put(VALUE, scp.DeliverWithShare.ToString());
			up.Put(TYPE, SOURCECONTROL);
			shellUserPreferences.UpdatePreference(up);
			up = new UserPreference(SHELLPREFERENCE, KEY_WARNFORMOREDELIVERORACCEPT);
			up.Put(VALUE, scp.WarnForMoreDeliverOrAccept.ToString());
			up.Put(TYPE, SOURCECONTROL);
			shellUserPreferences.UpdatePreference(up);
			shellUserPreferences.Save();
		}
		
		/// <summary>
		/// The tracing level is written as its enum name, for example "Warning", which is the form
		/// ReadIntoShellPreferences matches back. BuildId is written as it stands.
		/// </summary>
		public void StoreGeneralPreferences()
		{
			GeneralPreferences gp = shellPrefs.GeneralPreferences;
			UserPreference up = new UserPreference(SHELLPREFERENCE, KEY_PROMPTWORKITEM);
			up.Put(VALUE, gp.PromptWorkItem.ToString());
			up.Put(TYPE, GENERAL);
			shellUserPreferences.UpdatePreference(up);
			up = new UserPreference(SHELLPREFERENCE, KEY_TRACINGLEVEL);
			up.Put(VALUE, gp.TracingLevel.ToString());
			up.Put(TYPE, GENERAL);
			shellUserPreferences.UpdatePreference(up);			
			up = new UserPreference(SHELLPREFERENCE, KEY_SHOWICONOVERLAYS);
			up.Put(VALUE, gp.ShowIconOverlays.ToString());
			up.Put(TYPE, GENERAL);
			shellUserPreferences.UpdatePreference(up);			
			up = new UserPreference(SHELLPREFERENCE, KEY_BUILDID);
			up.Put(VALUE, gp.BuildId);
			up.Put(TYPE, GENERAL);
			shellUserPreferences.UpdatePreference(up);
			shellUserPreferences.Save();
		}
		
		/// <summary>
		/// Saves four groups in turn, and each Store call saves the file itself, so a failure in a
		/// later group leaves the earlier groups already on disk. The startup-dialog flag is not
		/// part of this sequence.
		/// </summary>
		public void StoreShellPreferences()
		{
			RTCTrace.Msg(TraceLevel.Info, "RTCShellPreferencesManager.StoreShellPreferences: storing preferences");
			
			StoreCheckInPolicies();
			StoreExternalCompareEditor();
			StoreSourceControlPreferences();
			StoreGeneralPreferences();
			
			RTCTrace.Msg(TraceLevel.Info, "RTCShellPreferencesManager.StoreShellPreferences: stored preferences");
		}
		
		/// <summary>
		/// Returns the live model, the same object every Store method reads from.
		/// </summary>
		public ShellPreferences GetShellPreferences()
		{
			return shellPrefs;
		}
		
		public CheckInPolicies GetCheckInPolicies()
		{
			return shellPrefs.CheckInPoliciesPreferences;
		}
		
		public ExternalCompareToolPreferences GetExternalEditorPreferences()
		{
			return shellPrefs.ExternalCompareToolPreferences;
		}

		public SourceControlPreferences GetSourceControlPreferences()
		{
			return shellPrefs.SourceControlPreferences;
		}

		public GeneralPreferences GetGeneralPreferences()
		{
			return shellPrefs.GeneralPreferences;
		}
		
		/// <summary>
		/// Both act only on the store; shellPrefs keeps its values until LoadShellPreferences is
		/// called again.
		/// </summary>
		public void DeletePreferences()
		{
			shellUserPreferences.DeletePreferences();
		}

		public void ClearPreferences()
		{
			shellUserPreferences.ClearPreferences();
		}

		/// <summary>
		/// Writes the store as it stands. Model changes not yet passed on by a Store method are not
		/// part of it.
		/// </summary>
		public override void Save()
		{
			shellUserPreferences.Save();
		}
		
		/// <summary>
		/// Steps: normalise the path, stage a copy inside the preferences folder, read it, drop the
		/// current entries, add every SHELLPREFERENCE entry from the staged copy, save, reload the
		/// model, and notify listeners.
		/// </summary>
		public void ImportPreferences(string inputFileName)
		{
			try
			{
				inputFileName = ResilientPath.GetResilientPath(inputFileName);
				string importFileName = ResilientPath.CombineRepositoryPath(
					shellUserPreferences.GetPreferencesFolder(), importPrefs);
				if (File.Exists(importFileName))
				{
					// File.Copy without the overwrite flag throws when the destination exists, so
					// a leftover staging copy must go first.
					File.Delete(importFileName);
				}
				File.Copy(inputFileName, importFileName);
				UserPreferences importedUserPreferences = new UserPreferences(importFileName, SHELLPREFERENCE, true);
				UserPreference[] up = importedUserPreferences.GetPreferences(SHELLPREFERENCE);
				// Clearing before adding makes import a replacement, not a merge. Settings absent
				// from the imported file are gone, and on reload they fall back to defaults.
				shellUserPreferences.ClearPreferences();
				foreach (UserPreference upo in up)
				{
					shellUserPreferences.AddPreference(upo);
				}
				shellUserPreferences.Save();
				// Reload so the model shows the imported values before listeners are told about
				// the change.
				LoadShellPreferences();
				// Raised only after the save and the reload have both succeeded.
				AdminConsoleEventsMediator.DefaultInstance.OnSavePreferences();
			}
			catch (Exception e)
			{
				RTCTrace.Msg(TraceLevel.Error, "Error importing preferences " + e);
				// The failure is logged, then passed back to the caller.
				throw e;
			}			
		}
		
		/// <summary>
		/// Here inputFileName is the destination. The copy is taken from this manager's file on
		/// disk, so model changes not yet stored are not exported.
		/// </summary>
		public void ExportPreferences(string inputFileName)
		{
			try
			{
				inputFileName = ResilientPath.GetResilientPath(inputFileName);
				// Existing destination is deleted before the copy, which also passes overwrite as
				// true.
				if (File.Exists(inputFileName))
				{
					File.Delete(inputFileName);
				}
				string exportFileName = ResilientPath.GetResilientPath(ResilientPath.CombineRepositoryPath(
					shellUserPreferences.GetPreferencesFolder(), fileName));
				File.Copy(exportFileName, inputFileName, true);
			}
			catch (Exception e)
			{
				RTCTrace.Msg(TraceLevel.Error, "Error exporting preferences " + e);
				// Passed on to the caller after logging, as in ImportPreferences.
				throw (e);
			}			
		}
	}
}
