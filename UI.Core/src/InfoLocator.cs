/*
 * A view model that supplies tooltip and help content for UI elements from localization resources.
 * The static Locate methods fill a process-wide cache keyed by localization key or parameter id.
 * They store an entry only when both a header and a "<key>.Tooltip" body resolve, and mark it as
 * described when "<key>.Description" also resolves. The SetInfo command then selects the cached
 * entry for a key. ShowHelp gathers that entry and its dotted sub-entries into a HelpObject and
 * sets HelpShown, and CloseHelp clears the flag. The cache must be filled before SetInfo can find
 * anything.
 */
using Jalterex.WPF.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using UI.Core.Factory.GeneratedControls;
using UI.Core.Localization;

namespace UI.Core
{
	public class InfoLocator : ViewModel
	{
		private RelayCommand<object> _setInfo;
		private RelayCommand _showHelp;
		private RelayCommand _closeHelp;
		private ToolTipObject _toolTipObject;
		private HelpObject _helpObject;
		/// <summary>
		/// Shared by all instances and never cleared, so the first entry stored for a key is kept
		/// for the life of the process.
		/// </summary>
		private static readonly Dictionary<string, ToolTipObject> ToolTipObjects = new Dictionary<string, ToolTipObject>();
		private bool _helpShown;

		public RelayCommand<object> SetInfo
		{
			get { return _setInfo; }
			set { SetProperty(ref _setInfo, value); }
		}

		public RelayCommand ShowHelp
		{
			get { return _showHelp; }
			set { SetProperty(ref _showHelp, value); }
		}

		public RelayCommand CloseHelp
		{
			get { return _closeHelp; }
			set { SetProperty(ref _closeHelp, value); }
		}

		public ToolTipObject ToolTipObject
		{
			get { return _toolTipObject; }
			set { SetProperty(ref _toolTipObject, value); }
		}

		public HelpObject HelpObject
		{
			get { return _helpObject; }
			set { SetProperty(ref _helpObject, value); }
		}

		public bool HelpShown
		{
			get { return _helpShown; }
			set { SetProperty(ref _helpShown, value); }
		}

		public InfoLocator()
		{
			this.SetInfo = new RelayCommand<object>(OnSetInfo);
			this.ShowHelp = new RelayCommand(OnShowHelp);
			this.CloseHelp = new RelayCommand(OnCloseHelp);
		}

		private void OnCloseHelp()
		{
			HelpShown = false;
		}

		private void OnShowHelp()
		{
			// Nothing to show before any info has been set, since ToolTipObject starts null.
			if (ToolTipObject == null || !ToolTipObject.HaveDescription)
			{
				return;
			}
			if (!ToolTipObject.InfoAvaliable)
			{
				return;
			}
			// Only entries from LocateSimpleInfo set HaveDescription, and their Id equals their
			// cache key, so this lookup finds the selected entry itself.
			var currentItem = ToolTipObjects.FirstOrDefault(x => x.Key == ToolTipObject.Id);
			// Satellites are entries whose key starts with the Id plus a dot; for Id "1200" these
			// are the composite entries such as "1200.0" and "1200.3", in dictionary enumeration
			// order.
			var satelliteItems = ToolTipObjects.Where(x => x.Key != ToolTipObject.Id && x.Key.StartsWith(string.Format("{0}.", ToolTipObject.Id)));
			// A fresh HelpObject on each call keeps satellites from an earlier selection from
			// carrying over.
			HelpObject = new HelpObject();
			HelpObject.Title = currentItem.Value.ToolTipHeader;
			HelpObject.DescriptionHeader = currentItem.Value.DescriptionHeader;
			HelpObject.DescriptionBody = currentItem.Value.DescriptionBody;
			foreach (var satellite in satelliteItems )
			{
				HelpObject.SatelliteHelpObjects.Add(satellite.Value);
			}
			HelpShown = true;
		}

		private void OnSetInfo(object o)
		{
			if (o == null)
			{
				return;
			}
			// The argument is matched by its ToString text, so a boxed int 1200 and the string
			// "1200" select the same entry.
			var current = ToolTipObjects.FirstOrDefault(x => x.Key == o.ToString());
			if (current.Value == null)
			{
				// An unknown key yields a blank object with all flags false, which clears the
				// previous tooltip and makes ShowHelp return early.
				ToolTipObject = new ToolTipObject();
				return;
			}
			ToolTipObject = current.Value;
		}

		public static void LocateSimpleInfo(string localizationKey, bool parameterless = false)
		{
			// The first registration wins; later calls for the same key are ignored, even when
			// they pass a different parameterless flag.
			if (ToolTipObjects.ContainsKey(localizationKey))
			{
				return;
			}
			var tooltipHeader = LocalizationProvider.GetLocalizedValue<string>(localizationKey);
			// Nothing is cached when the header or the tooltip body is missing, so a later call
			// for the same key tries the lookups again.
			if (string.IsNullOrEmpty(tooltipHeader))
			{
				return;
			}
			var tooltipKey = string.Format("{0}.Tooltip", localizationKey);
			var tooltipBody = LocalizationProvider.GetLocalizedValue<string>(tooltipKey);
			if (string.IsNullOrEmpty(tooltipBody))
			{
				return;
			}
			var tooltipObject = new ToolTipObject();
			tooltipObject.ToolTipHeader = tooltipHeader;
			tooltipObject.ToolTipBody = tooltipBody;
			tooltipObject.Id = localizationKey;
			tooltipObject.Parameterless = parameterless;
			tooltipObject.InfoAvaliable = true;
			// The description header reuses the tooltip header; only the body has its own
			// "<key>.Description" entry.
			var descriptionHeaderKey = string.Format("{0}.Description", localizationKey);
			var descriptionBody = LocalizationProvider.GetLocalizedValue<string>(descriptionHeaderKey);
			if (string.IsNullOrEmpty(descriptionBody))
			{
				ToolTipObjects.Add(localizationKey, tooltipObject);
				return;
			}
			tooltipObject.DescriptionHeader = tooltipHeader;
			tooltipObject.DescriptionBody = descriptionBody;
			tooltipObject.HaveDescription = true;
			ToolTipObjects.Add(localizationKey, tooltipObject);
		}

		/// <summary>
		/// A call with only an id binds here rather than to the params overload, and the id is
		/// formatted with the invariant culture.
		/// </summary>
		public static void LocateSimpleInfo(int parameterId)
		{
			LocateSimpleInfo(parameterId.ToString(CultureInfo.InvariantCulture), false);
		}

		/// <summary>
		/// Same flow as the string-key overload, except that the tooltip body is a format string
		/// filled with args and Parameterless stays false; body "Range {0} to {1}" with args 0 and
		/// 100 gives "Range 0 to 100".
		/// </summary>
		public static void LocateSimpleInfo(int parameterId, params object[] args)
		{
			if (ToolTipObjects.ContainsKey(parameterId.ToString()))
			{
				return;
			}
			var tooltipHeader = LocalizationProvider.GetLocalizedValue<string>(parameterId.ToString());
			if (string.IsNullOrEmpty(tooltipHeader))
			{
				return;
			}
			var tooltipKey = string.Format("{0}.Tooltip", parameterId);
			var tooltipBody = LocalizationProvider.GetLocalizedValue<string>(tooltipKey);
			if (string.IsNullOrEmpty(tooltipBody))
			{
				return;
			}
			var tooltipObject = new ToolTipObject();
			tooltipObject.ToolTipHeader = tooltipHeader;
			// string.Format throws a FormatException when the body refers to more placeholders
			// than args supplies.
			tooltipObject.ToolTipBody = string.Format(tooltipBody, args);
			tooltipObject.Id = parameterId.ToString();
			tooltipObject.InfoAvaliable = true;
			var descriptionHeaderKey = string.Format("{0}.Description", parameterId);
			var descriptionBody = LocalizationProvider.GetLocalizedValue<string>(descriptionHeaderKey);
			if (string.IsNullOrEmpty(descriptionBody))
			{
				ToolTipObjects.Add(parameterId.ToString(), tooltipObject);
				return;
			}
			tooltipObject.DescriptionHeader = tooltipHeader;
			tooltipObject.DescriptionBody = descriptionBody;
			tooltipObject.HaveDescription = true;
			ToolTipObjects.Add(parameterId.ToString(), tooltipObject);
		}

		/// <summary>
		/// Caches one entry per collection item and then the parameter's own entry. Item entries
		/// store the parameter id as their Id and never get a description, so ShowHelp lists them
		/// as satellites of the parameter. A null collectionItems throws.
		/// </summary>
		public static void LocateCompositeInfo(int parameterId, Dictionary<ContentObject, int> collectionItems)
		{
			foreach (var item in collectionItems)
			{
				// Example: parameterId 1200 with item value 3 gives key "1200.3". Items that share
				// a value share a key, and only the first one is cached.
				var tooltipKey = string.Format("{0}.{1}", parameterId, collectionItems[item.Key]);
				if (ToolTipObjects.ContainsKey(tooltipKey))
				{
					continue;
				}
				var tooltipHeader = LocalizationProvider.GetLocalizedValue<string>(tooltipKey);
				if (string.IsNullOrEmpty(tooltipHeader))
				{
					continue;
				}
				var tooltipBodyKey = string.Format("{0}.Tooltip", tooltipKey);
				var tooltipBody = LocalizationProvider.GetLocalizedValue<string>(tooltipBodyKey);
				if (string.IsNullOrEmpty(tooltipBody))
				{
					continue;
				}
				var tooltipObject = new ToolTipObject();
				tooltipObject.ToolTipHeader = tooltipHeader;
				tooltipObject.ToolTipBody = tooltipBody;
				tooltipObject.InfoAvaliable = true;
				tooltipObject.Id = parameterId.ToString();
				ToolTipObjects.Add(tooltipKey, tooltipObject);
			}
			// The parent entry is what SetInfo selects for the parameter, and ShowHelp needs it
			// before it can list the item entries as satellites.
			LocateSimpleInfo(parameterId);
		}
	}

	/// <summary>
	/// Content for the help view: the selected entry's title and description plus its satellite
	/// tooltip entries. The satellite collection starts empty so that ShowHelp can add to it
	/// directly.
	/// </summary>
	public class HelpObject : Model
	{
		private string _title;
		private string _descriptionHeader;
		private string _descriptionBody;
		private ObservableCollection<ToolTipObject> _satelliteHelpObjects;

		public HelpObject()
		{
			SatelliteHelpObjects = new ObservableCollection<ToolTipObject>();
		}

		public string Title
		{
			get { return _title; }
			set { SetProperty(ref _title, value); }
		}

		public string DescriptionHeader
		{
			get { return _descriptionHeader; }
			set { SetProperty(ref _descriptionHeader, value); }
		}

		public string DescriptionBody
		{
			get { return _descriptionBody; }
			set { SetProperty(ref _descriptionBody, value); }
		}

		public ObservableCollection<ToolTipObject> SatelliteHelpObjects
		{
			get { return _satelliteHelpObjects;}
			set { SetProperty(ref _satelliteHelpObjects, value); }
		}
	}

	/// <summary>
	/// One cached tooltip entry; InfoLocator sets InfoAvaliable on every entry it stores, and sets
	/// HaveDescription only when description text was found.
	/// </summary>
	public class ToolTipObject : Model
	{
		private bool _infoAvaliable;
		private bool _parameterless;
		private string id;
		private string _tooltipHeader;
		private string _tooltipBody;
		private bool _haveDescription;
		private string _descriptionHeader;
		private string _descriptionBody;

		public ToolTipObject()
		{}

		public bool InfoAvaliable
		{
			get { return _infoAvaliable; }
			set { SetProperty(ref _infoAvaliable, value); }
		}

		public bool Parameterless
		{
			get { return _parameterless; }
			set { SetProperty(ref _parameterless, value); }
		}

		public string Id
		{
			get
			{
				return id;
			}
			set
			{
				SetProperty(ref id, value);
			}
		}

		public string ToolTipHeader
		{
			get { return _tooltipHeader; }
			set { SetProperty(ref _tooltipHeader, value); }
		}

		public string ToolTipBody
		{
			get { return _tooltipBody; }
			set { SetProperty(ref _tooltipBody, value); }
		}

		public bool HaveDescription
		{
			get { return _haveDescription; }
			set { SetProperty(ref _haveDescription, value); }
		}

		public string DescriptionHeader
		{
			get { return _descriptionHeader; }
			set { SetProperty(ref _descriptionHeader, value); }
		}

		public string DescriptionBody
		{
			get { return _descriptionBody; }
			set { SetProperty(ref _descriptionBody, value); }
		}
	}	
}
