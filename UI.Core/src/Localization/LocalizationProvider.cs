/*
 * Finds the cultures the entry assembly offers and resolves resource strings by key. The
 * constructor collects the neutral culture named by the assembly's NeutralResourcesLanguage
 * attribute. It then adds each culture whose name matches a folder below the assembly and whose
 * satellite assembly loads. GetCultures returns a copy of that list. GetLocalizedValue is static
 * and reads the entry assembly's Resources through WPFLocalizeExtension, so it does not need the
 * singleton.
 */
using FunctionalExtensions;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using WPFLocalizeExtension.Extensions;

namespace UI.Core.Localization
{
	public class LocalizationProvider
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private List<CultureInfo> _cultureInfos;
		private static LocalizationProvider _instance;
		private static readonly object SyncObject = new object();
		
		/// <summary>
		/// The double-checked lock creates a single instance even when the property is first read
		/// from several threads.
		/// </summary>
		public static LocalizationProvider Instance
		{
			get
			{
				if (_instance != null)
				{
					return _instance;
				}
				lock (SyncObject)
				{
					if (_instance == null)
					{
						_instance = new LocalizationProvider();
					}
				}
				return _instance;
			}
		}

		public LocalizationProvider()
		{
			_cultureInfos = new List<CultureInfo>();
			// The satellite scan is chained after the embedded-culture step, so it runs only when
			// that culture is found. With no entry assembly or no usable attribute, the list stays
			// empty.
			Assembly
				.GetEntryAssembly()
				.ToResult()
				.OnSuccess(assembly =>
					GetEmbeddedCulture(assembly)
					.ToResult("Not found")
					.OnSuccess(embeddedCulture =>
					{
						_cultureInfos.Add(embeddedCulture);
					})
					.OnSuccess(() => 
					GetSatteliteCultureInfos(assembly)
					.OnSuccess(satelliteCultures => 
					{
						_cultureInfos.AddRange(satelliteCultures);
					})));
		}

		public Result<List<CultureInfo>> GetSatteliteCultureInfos(Assembly assembly)
		{
			// Searches every folder below the assembly's own folder.
			var currentLocationInfo = Directory.GetParent(assembly.Location);
			// Folder names are compared with culture names, so a folder "de-DE" matches German
			// (Germany); a culture is kept only if its satellite assembly also loads.
			var foldersInsideLocation = currentLocationInfo.GetDirectories("*", SearchOption.AllDirectories);
			var stringCollection = new StringCollection();
			foreach (var item in foldersInsideLocation)
			{
				stringCollection.Add(item.Name);
			}

			var satelliteCultureInfos = new List<CultureInfo>();
			var cultures = CultureInfo.GetCultures(CultureTypes.NeutralCultures | CultureTypes.SpecificCultures);
			foreach (var culture in cultures)
			{
				if (!stringCollection.Contains(culture.Name))
				{
					continue;
				}
				try
				{
					// Loading the satellite assembly is the test: a missing file skips the
					// culture, while other load errors propagate.
					assembly.GetSatelliteAssembly(culture);
				}
				catch (FileNotFoundException)
				{
					continue;
				}
				satelliteCultureInfos.Add(culture);
			}
			return Result.Ok(satelliteCultureInfos);
		}

		private Maybe<CultureInfo> GetEmbeddedCulture(Assembly assembly)
		{
			CultureInfo embeddedCulture = null;
			var customAttributes = assembly.GetCustomAttributes(typeof(NeutralResourcesLanguageAttribute), false);
			if (customAttributes.Length > 0)
			{
				var neutralResourcesCultureAttribute = (NeutralResourcesLanguageAttribute)customAttributes[0];
				if (!string.IsNullOrEmpty(neutralResourcesCultureAttribute.CultureName))
				{
					embeddedCulture = new CultureInfo(neutralResourcesCultureAttribute.CultureName);
				}
			}
			// A null culture here means the attribute is absent or names no culture.
			return embeddedCulture;
		}

		public static T GetLocalizedValue<T>(string key)
		{
			var assemblyName = Assembly.GetEntryAssembly().GetName().Name;
			// Example: assembly "App" with key "1200.Tooltip" gives "App:Resources:1200.Tooltip".
			var keyPath = string.Format("{0}:Resources:{1}", assemblyName, key);
			return LocExtension.GetLocalizedValue<T>(keyPath, null, null);
		}

		public ObservableCollection<CultureInfo> GetCultures()
		{
			// A new collection on each call, so callers can change it without touching the stored
			// list.
			var cultures = new ObservableCollection<CultureInfo>();
			foreach (var cultureInfo in _cultureInfos)
			{
				cultures.Add(cultureInfo);
			}
			return cultures;
		}
	}
}
