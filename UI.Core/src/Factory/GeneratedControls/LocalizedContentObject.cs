/*
 * Holds either a localization key with fallback text and units, or a raw object, and turns them
 * into display content. LocalizedContentObject builds a key by joining a primary key and an
 * optional secondary key with a dot. It looks up that key and the units string through
 * LocalizationProvider, uses the given default or the raw units wherever a lookup comes back
 * empty, and appends the units in parentheses. ContentObject adds a raw-content mode: when its
 * primary key is null or empty, Content returns the stored object instead of localized text.
 */
using System.Globalization;
using UI.Core.Localization;

namespace UI.Core.Factory.GeneratedControls
{
	public abstract class LocalizedContentObject
	{
		protected LocalizedContentObject(int primaryLocalizationKey, string secondaryLocalizationKey, string defaultValue, string units)
		{
			// The invariant culture keeps the key text independent of the current culture's number
			// format.
			PrimaryLocalizationKey = primaryLocalizationKey.ToString(CultureInfo.InvariantCulture);
			SecondaryLocalizationKey = secondaryLocalizationKey;
			DefaultValue = defaultValue;
			Units = units;
		}

		protected LocalizedContentObject(string primaryLocalizationKey, string secondaryLocalizationKey, string defaultValue, string units)
		{
			PrimaryLocalizationKey = primaryLocalizationKey;
			SecondaryLocalizationKey = secondaryLocalizationKey;
			DefaultValue = defaultValue;
			Units = units;
		}

		public string PrimaryLocalizationKey { get; private set; }

		public string SecondaryLocalizationKey { get; private set; }

		public string DefaultValue { get; private set; }

		public string Units { get; private set; }

		public string LocalizationKey
		{
			// Example: primary "group" with secondary "main_options" gives "group.main_options",
			// while a null or empty secondary gives just "group".
			get { return string.IsNullOrEmpty(SecondaryLocalizationKey) ? PrimaryLocalizationKey : string.Format("{0}.{1}", PrimaryLocalizationKey, SecondaryLocalizationKey);}
		}

		public string LocalizedValue
		{
			get
			{
				var localizedValue = LocalizationProvider.GetLocalizedValue<string>(LocalizationKey);
				// Units is itself used as a localization key. Example: value "Speed" with units
				// "rpm" that have no resource entry gives "Speed (rpm)", and with no units it
				// gives "Speed".
				var localizedUnits = LocalizationProvider.GetLocalizedValue<string>(Units);
				var value = string.IsNullOrEmpty(localizedValue) ? DefaultValue : localizedValue;
				var units = string.IsNullOrEmpty(localizedUnits) ? Units : localizedUnits;
				return string.IsNullOrEmpty(units) ? value : string.Format("{0} ({1})", value, units);
			}
		}
	}

	public class ContentObject : LocalizedContentObject
	{
		private readonly object _content;


		public ContentObject(int primaryLocalizationKey, string secondaryLocalizationKey, string defaultValue,
			string units, bool skip = false) :
				base(primaryLocalizationKey, secondaryLocalizationKey, defaultValue, units)
		{
			Skip = skip;
		}

		public ContentObject(string primaryLocalizationKey, string secondaryLocalizationKey, string defaultValue,
			string units, bool skip = false) :
				base(primaryLocalizationKey, secondaryLocalizationKey, defaultValue, units)
		{
			Skip = skip;
		}

		/// <summary>
		/// Null keys make Localizable false, so Content returns the raw object.
		/// </summary>
		public ContentObject(object content, bool skip = false)
			: base(null, null, null, null)
		{
			_content = content;
			Skip = skip;
		}

		private bool Localizable
		{
			get { return !string.IsNullOrEmpty(PrimaryLocalizationKey); }
		}

		public object Content
		{
			// A key-based instance with an empty primary key falls through to _content, which is
			// null in that case.
			get { return Localizable ? LocalizedValue : _content; }
		}

		public bool Skip { get; private set; }
	}
}
