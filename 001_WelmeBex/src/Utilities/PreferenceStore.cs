using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Typed values kept by key in a plain XML file, so they survive a restart of the app. Values
	/// are written as invariant text (dates as round-trip text, enumerations by name) and turned
	/// back into the type the reader asks for. The file is read when the store is created and
	/// written again after each change.
	/// </summary>
	public class PreferenceStore
	{
		#region Private constants

		private const string FileName = "Preferences.xml";
		private const string RootElementName = "preferences";
		private const string ValueElementName = "preference";
		private const string KeyAttributeName = "key";

		#endregion

		#region Private fields

		private static readonly Lazy<PreferenceStore> shared = new Lazy<PreferenceStore>(() =>
			new PreferenceStore(Path.Combine(ApplicationPaths.PreferencesPath, FileName)));

		private readonly object syncLock = new object();
		private readonly string filePath;
		private readonly Dictionary<string, string> values;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a store kept in the file at filePath and reads the values already in it. A
		/// missing or unreadable file gives an empty store.
		/// </summary>
		public PreferenceStore(string filePath)
		{
			if (string.IsNullOrEmpty(filePath))
				throw new ArgumentException("A preferences file path is required.", nameof(filePath));

			this.filePath = filePath;
			this.values = readFile(filePath);
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The app's preferences, kept in Preferences.xml in the app's preferences folder.
		/// </summary>
		public static PreferenceStore Shared
		{
			get
			{
				return shared.Value;
			}
		}

		/// <summary>
		/// The file the values are kept in.
		/// </summary>
		public string FilePath
		{
			get
			{
				return this.filePath;
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Gives the value stored under key as a T, or defaultValue when nothing is stored under
		/// key or the stored text cannot be read as a T.
		/// </summary>
		public T GetValueOrDefault<T>(string key, T defaultValue)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key));

			string text;

			lock (this.syncLock)
			{
				if (!this.values.TryGetValue(key, out text))
					return defaultValue;
			}

			T value;
			return tryConvert(text, out value) ? value : defaultValue;
		}

		/// <summary>
		/// Stores value under key and writes the file. defaultValue is the key's default, the value
		/// its readers fall back on: a null value stores it, which puts the key back to its default.
		/// </summary>
		public void Set<T>(string key, object defaultValue, T value)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key));

			string text = toText(value == null ? defaultValue : value);

			lock (this.syncLock)
			{
				if (text == null)
					this.values.Remove(key);
				else
					this.values[key] = text;

				this.writeFile();
			}
		}

		/// <summary>
		/// Stores value under key and writes the file; a null value removes the key.
		/// </summary>
		public void Set<T>(string key, T value)
		{
			this.Set(key, null, value);
		}

		#endregion

		#region Private methods

		private static Dictionary<string, string> readFile(string path)
		{
			if (!File.Exists(path))
				return new Dictionary<string, string>(StringComparer.Ordinal);

			XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };

			try
			{
				using (XmlReader reader = XmlReader.Create(path, settings))
				{
					return KeyedTextXml.Read(reader, ValueElementName, KeyAttributeName);
				}
			}
			catch (XmlException)
			{
				// A damaged file counts as empty; the next change writes a whole new one.
				return new Dictionary<string, string>(StringComparer.Ordinal);
			}
		}

		private void writeFile()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(this.filePath)));

			// Written beside the file and then moved over it, so a crash while writing never
			// leaves a half-written file behind.
			string temporaryPath = this.filePath + ".tmp";
			XmlWriterSettings settings = new XmlWriterSettings { Indent = true, IndentChars = "\t" };

			using (XmlWriter writer = XmlWriter.Create(temporaryPath, settings))
			{
				writer.WriteStartElement(RootElementName);

				foreach (KeyValuePair<string, string> entry in this.values)
				{
					writer.WriteStartElement(ValueElementName);
					writer.WriteAttributeString(KeyAttributeName, entry.Key);
					writer.WriteString(entry.Value);
					writer.WriteEndElement();
				}

				writer.WriteEndElement();
			}

			File.Move(temporaryPath, this.filePath, true);
		}

		private static string toText(object value)
		{
			if (value == null)
				return null;

			if (value is DateTime)
				return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);

			if (value is DateTimeOffset)
				return ((DateTimeOffset)value).ToString("o", CultureInfo.InvariantCulture);

			if (value is Enum)
				return value.ToString();

			IFormattable formattable = value as IFormattable;

			return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
		}

		private static bool tryConvert<T>(string text, out T value)
		{
			value = default(T);

			Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			object converted;

			if (type == typeof(string) || type == typeof(object))
				converted = text;
			else if (type.IsEnum)
			{
				if (!Enum.TryParse(type, text, false, out converted) || (!Enum.IsDefined(type, converted) && !isFlags(type)))
					return false;
			}
			else if (type == typeof(DateTime))
			{
				DateTime date;
				if (!DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
					return false;
				converted = date;
			}
			else if (type == typeof(DateTimeOffset))
			{
				DateTimeOffset date;
				if (!DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
					return false;
				converted = date;
			}
			else if (type == typeof(TimeSpan))
			{
				TimeSpan span;
				if (!TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out span))
					return false;
				converted = span;
			}
			else if (type == typeof(Guid))
			{
				Guid guid;
				if (!Guid.TryParse(text, out guid))
					return false;
				converted = guid;
			}
			else if (typeof(IConvertible).IsAssignableFrom(type))
			{
				try
				{
					converted = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
				}
				catch (FormatException)
				{
					return false;
				}
				catch (InvalidCastException)
				{
					return false;
				}
				catch (OverflowException)
				{
					return false;
				}
			}
			else
				return false;

			value = (T)converted;
			return true;
		}

		private static bool isFlags(Type enumType)
		{
			return enumType.IsDefined(typeof(FlagsAttribute), false);
		}

		#endregion
	}
}
