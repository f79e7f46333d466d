/*
 * Offers a menu of assorted manual tests and runs the chosen one. The tests cover versioned
 * settings serialization, file writing and reading through the platform directory and file-stream
 * services, application properties, assembly info, language switching, config history and JSON
 * parsing of an embedded resource. Unlike the other menus here, the constructor pushes its own
 * menu page, so creating an instance is enough to show it. The handlers share the stored
 * NavigationPage and menu ContentPage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using CarouselView.FormsPlugin.Abstractions;
using Ixrora.SupportLib.XamarinForms.DependencyServices;
using Ixrora.SupportLib.XamarinForms.ViewControls;
using Newtonsoft.Json;
using OxyPlot.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FileMode = Ixrora.SupportLib.XamarinForms.DependencyServices.FileMode;
using FileAccess = Ixrora.SupportLib.XamarinForms.DependencyServices.FileAccess;

namespace UserSoftware
{
	public class frm_misctest
	{
		private const int ID_SERIALIZER = 0;
		private const int ID_DIRECTORY = 1;
		private const int ID_PROPERTIES = 2;
		private const int ID_ASSEMBLY = 3;
		private const int ID_I18N_ENGLISH = 4;
		private const int ID_I18N_SPANISH = 5;
		private const int ID_RESTART_NAV = 6;
		private const int ID_CFG_HISTORY = 7;
		private const int ID_JSON = 8;

		private NavigationPage m_navigation_page;
		private ContentPage m_content_page;

		public frm_misctest(NavigationPage navigation_page)
		{
			m_navigation_page = navigation_page;

			List<frm_generic_menu.MENU_OPTION_DATA> list_option_menu_data = new List<frm_generic_menu.MENU_OPTION_DATA>();
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_SERIALIZER, "Serializer", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_DIRECTORY, "Directory", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_PROPERTIES, "Properties", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_ASSEMBLY, "Assembly", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_I18N_ENGLISH, "I18N (english)", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_I18N_SPANISH, "I18N (español)", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_RESTART_NAV, "Restart navigation", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_CFG_HISTORY, "Cfg History", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_JSON, "JSON Test", null));

			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(1000, "test_i18n:" + MsgLocale.btn_Continue, null));

			frm_generic_menu frm_menu = new frm_generic_menu("Misc Test");
			frm_menu.AddButtons(list_option_menu_data);
			m_content_page = frm_menu;

			frm_menu.EventMenuOptionSelected += frm_EventMenuOptionSelected;

			// Pushed here, so callers only need to construct this class and keep no reference to
			// it.
			navigation_page.PushAsync(frm_menu);
		}

		private void frm_EventMenuOptionSelected(frm_generic_menu.MENU_OPTION_DATA menu_option_pressed)
		{
			switch (menu_option_pressed.id)
			{
				case ID_SERIALIZER:
					TestSerializer();
					break;

				case ID_DIRECTORY:
					TestDirectory();
					break;

				case ID_PROPERTIES:
					TestProperties();
					break;

				case ID_ASSEMBLY:
					TestAssembly();
					break;

				case ID_I18N_ENGLISH:
					{
						string LANG = "";;
						TestLocalization(LANG);

						// The system config is read, its Language changed, and then assigned back
						// so the manager's setter receives the new value.
						CfgDataMgr.Cfg_System cfg_system = CfgDataMgr.Instance.CfgSystem;
						cfg_system.Language = LANG;
						CfgDataMgr.Instance.CfgSystem = cfg_system;
					}
					break;

				case ID_I18N_SPANISH:
					{
						string LANG = "es";
						TestLocalization(LANG);

						CfgDataMgr.Cfg_System cfg_system = CfgDataMgr.Instance.CfgSystem;
						cfg_system.Language = LANG;
						CfgDataMgr.Instance.CfgSystem = cfg_system;
					}
					break;

				case ID_RESTART_NAV:
					Program.Instance.RestartNavigation();
					break;

				case ID_CFG_HISTORY:
					TestCfgHistory();
					break;

				case ID_JSON:
					TestJson();
					break;
			}
		}

		private void TestSerializer()
		{ 
			Foo foo = new Foo()
			{
				ID = 5,
				Name = "John Smith"
			};

			// Version "1.0" is stored under "key_version" and the object under "key_data"; a later
			// load only succeeds while the stored version string equals "1.0".
			DataSerializableMgr<Foo> p3 = new DataSerializableMgr<Foo>("key_version", "1.0", "key_data");

			// nothing saved yet, so DataLoaded is false
			Foo foo_test = new Foo();
			p3.LoadValue(ref foo_test);

			// save and load the same value
			p3.SaveValue(foo);
			p3.LoadValue(ref foo_test);
		}

		public class DataSerializableBase
		{
			public DataSerializableBase()
			{
				DataLoaded = false;
			}

			/// <summary>
			/// XmlSerializer skips this flag, so it describes the last load rather than stored
			/// data.
			/// </summary>
			[XmlIgnore]
			public bool DataLoaded { get; set; }
		}

		/// <summary>
		/// Stores an object under one key and a version string under another, and refuses to load
		/// the object when the stored version differs from the one this manager was built with.
		/// </summary>
		public class DataSerializableMgr<T> where T : class
		{
			protected string m_key_version;
			protected string m_version;
			protected string m_key_data;

			public DataSerializableMgr(string key_version, string version, string key_data)
			{
				m_key_version = key_version;
				m_version = version;
				m_key_data = key_data;
			}

			public void SaveValue(T obj)
			{
				Settings.SaveSettingsValue<T>(obj, m_key_data);
				Settings.SaveSettingsValue<string>(m_version, m_key_version);
			}

			/// <summary>
			/// Returns true only when a version was found, equals m_version exactly (ordinal string
			/// comparison) and the data load succeeded. For example, a manager built with "1.0"
			/// facing a stored "0.9" skips the data load, leaves obj as it came in, returns false
			/// and sets DataLoaded to false.
			/// </summary>
			public bool LoadValue(ref T obj)
			{
				bool result = false;

				string version = "";
				if (Settings.LoadSettingsValue<string>("", m_key_version, ref version))
				{
					if (m_version == version)
					{
						if (Settings.LoadSettingsValue<T>(obj, m_key_data, ref obj))
						{
							result = true;
						}
					}
				}
					
				(obj as DataSerializableBase).DataLoaded = result;
				return result;
			}
		}

		/// <summary>
		/// Sample payload; the constructor sets both strings to empty so a fresh instance holds no
		/// null strings.
		/// </summary>
		[XmlRoot("Foo", IsNullable = false)]
		public class Foo : DataSerializableBase
		{
			public Foo()
			{
				ID = 0;
				Name = "";
				Name2 = "";
			}

			public int ID { get; set; }
			public string Name { get; set; }
			public string Name2 { get; set; }
		}

		private void TestDirectory()
		{
			// Creates a "training" folder under the folder returned by AppBaseDirectory("rotor")
			// if needed, writes two lines to kk.txt, then reopens the file with a fresh stream
			// instance and reads it to the end.
			IDirectory objDirectory = DependencyService.Get<IDirectory>();

			string app_folder = objDirectory.AppBaseDirectory("rotor");

			string folder1 = Path.Combine(app_folder, "training");
			if (!objDirectory.DirectoryExists(folder1))
			{
				objDirectory.DirectoryCreate(folder1);
			}

			// file stream
			string file_path1 = Path.Combine(folder1, "kk.txt");
			IFileStream objFileStream = DependencyService.Get<IFileStream>(DependencyFetchTarget.NewInstance);
			// An existing file is opened with Append and Write, so every run adds two more lines;
			// a missing one is created. FileMode and FileAccess here are the support library's
			// enums, aliased at the top of the file.
			if (objDirectory.FileExists(file_path1))
			{
				objFileStream.Initialize(file_path1, FileMode.Append, FileAccess.Write);
			}
			else
			{
				objFileStream.Initialize(file_path1, FileMode.OpenOrCreate, FileAccess.ReadWrite);
			}

			StreamWriter sw = new StreamWriter(objFileStream.Stream);
			sw.WriteLine("hola mundo");
			sw.WriteLine("linea2");
			sw.Flush();

			objFileStream.Close();

			// read stream
			objFileStream = DependencyService.Get<IFileStream>(DependencyFetchTarget.NewInstance);
			objFileStream.Initialize(file_path1, FileMode.Open, FileAccess.ReadWrite);
			StreamReader sr = new StreamReader(objFileStream.Stream);
			// Peek returns -1 at end of stream, which ends the loop after the last line.
			while (sr.Peek() > -1)
			{
				string line = sr.ReadLine();
			}

			objFileStream.Close();
		}

		/// <summary>
		/// Shows the stored value when one exists, then appends " mas texto" and saves it, so the
		/// value grows each run: the first run shows nothing and saves " mas texto", the second
		/// shows that and saves " mas texto mas texto".
		/// </summary>
		private async void TestProperties()
		{
			string key = "key";
			string value = "";
			if (LoadSettingValue(key, out value))
			{
				await UserWindows.ShowInfoAsync(m_content_page, value);
			}

			value += " mas texto";
			SaveSettingValue(key, value);
		}

		/// <summary>
		/// MsgLocale.Culture is set before XamlTest is constructed, so the page is created after
		/// the culture change.
		/// </summary>
		private void TestLocalization(string lang)
		{
			ILocalization locale = DependencyService.Get<ILocalization>();
			MsgLocale.Culture = locale.SetLocale(lang);
			m_navigation_page.PushAsync(new UserSoftware.frms.test.XamlTest());
		}

		private async void TestAssembly()
		{
			IAssembly assembly = DependencyService.Get<IAssembly>(DependencyFetchTarget.NewInstance);
			assembly.Initialize(typeof(OxyPlot.Model));

			string text_info = "product = " + assembly.Product + System.Environment.NewLine +
							   "copyright = " + assembly.Copyright + System.Environment.NewLine +
							   "version major = " + assembly.VersionMajor.ToString() + System.Environment.NewLine +
							   "version minor = " + assembly.VersionMinor.ToString() + System.Environment.NewLine;
			await UserWindows.ShowInfoAsync(m_content_page, text_info);
		}

		private void TestCfgHistory()
		{
			// Assigning cfg_history back at the end hands the changed list to the manager's
			// setter.
			CfgDataMgr.Cfg_History cfg_history = CfgDataMgr.Instance.CfgHistory;
			if (cfg_history.HistoryFiles.list_files.Count == 0)
			{
				// only add 1 history item in the first time
				CfgDataMgr.Cfg_History_File_Item history_item = new CfgDataMgr.Cfg_History_File_Item();
				history_item.recording_mode = RECORDING_MODE.RIDE;
				history_item.param_values_si.Add(new CParamValueDouble(ID_PARAM_NAME.ANGLE, ID_PARAM_UNIT.FEET, 2) { Value1 = 10, Value2 = 20 });
				history_item.param_values_si.Add(new CParamValueDouble(ID_PARAM_NAME.ANGLE, ID_PARAM_UNIT.FEET, 1) { Value1 = 20 });
				history_item.param_values_si.Add(new CParamValueDateTime(ID_PARAM_NAME.ANGLE, ID_PARAM_UNIT.FEET, 1) { Value1 = DateTime.Now });

				cfg_history.HistoryFiles.list_files.Add(history_item);
				CfgDataMgr.Instance.CfgHistory = cfg_history;
			}
		}

		private void TestJson()
		{
			string json_str = null;

			{
				// Reads the embedded resource from the assembly that holds INpowerPage and decodes
				// it as UTF-8; the manifest name must match the resource's full name in that
				// assembly.
				using (var stream_reader = new StreamReader(typeof(INpowerPage).GetTypeInfo().Assembly.GetManifestResourceStream("UserSoftware.resources.test_json.json"), Encoding.UTF8))
				{
					json_str = stream_reader.ReadToEnd();
				}
			}

			Rootobject json = JsonConvert.DeserializeObject<Rootobject>(json_str);

			string text = json.my_long_messages[0].LongMessage;
		}

		/// <summary>
		/// Returns false with value left empty when the key is missing or when the stored object is
		/// not a string, since the failed cast is caught.
		/// </summary>
		private bool LoadSettingValue(string key, out string value)
		{
			value = "";

			try
			{
				object object_value = null;
				if (!Application.Current.Properties.TryGetValue(key, out object_value))
				{
					return false;
				}

				value = (string)object_value;
				return true;
			}
			catch (Exception ex)
			{
				return false;
			}
		}

		/// <summary>
		/// Add is used for a new key and the indexer for an existing one. SavePropertiesAsync is
		/// not awaited, so the method may return before the properties are persisted.
		/// </summary>
		private void SaveSettingValue(string key, string value)
		{
			if (!Application.Current.Properties.ContainsKey(key))
			{
				Application.Current.Properties.Add(key, value);
			}
			else
			{
				Application.Current.Properties[key] = value;
			}

			Application.Current.SavePropertiesAsync();
		}

		public class my_long_message
		{
			public string id { get; set; }
			public string title { get; set; }
			public string[] lines { get; set; }

			/// <summary>
			/// Joins lines with "\r\n" between them: ["a","b"] gives "a\r\nb". Leading empty lines
			/// add no separator because the check looks at the text built so far, so ["","b"] gives
			/// "b".
			/// </summary>
			public string LongMessage
			{
				get
				{
					string long_message = "";
					foreach (string line in lines)
					{
						if (long_message != "")
						{
							long_message += "\r\n";
						}

						long_message += line;
					}

					return long_message;
				}
			}
		}

		public class Rootobject
		{
			public my_long_message[] my_long_messages { get; set; }
		}
	}
}
