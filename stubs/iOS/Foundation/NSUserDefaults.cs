// Stand-in of iOS's Foundation.NSUserDefaults (host): settings kept in ~/.welmebex-ios/NSUserDefaults.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace Foundation
{
	/// <summary>
	/// The user's settings, persisted as JSON under the home folder.
	/// </summary>
	public class NSUserDefaults : NSObject
	{
		static readonly object gate = new object();
		static NSUserDefaults standardUserDefaults;

		readonly string filePath;
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		NSUserDefaults(string filePath)
		{
			this.filePath = filePath;
			load();
		}

		/// <summary>
		/// The app's settings, read from disk on first use.
		/// </summary>
		public static NSUserDefaults StandardUserDefaults
		{
			get
			{
				lock (gate)
				{
					if (standardUserDefaults == null)
					{
						standardUserDefaults = new NSUserDefaults(Path.Combine(HomeFolder.Root, "NSUserDefaults.json"));
					}
					return standardUserDefaults;
				}
			}
		}

		/// <summary>
		/// Forgets the loaded settings, so the next use reads them from disk again.
		/// </summary>
		internal static void ResetStandard()
		{
			lock (gate)
			{
				standardUserDefaults = null;
			}
		}

		/// <summary>
		/// The value stored under the key (as a string object), or null.
		/// </summary>
		public NSObject this[string key]
		{
			get
			{
				string text = StringForKey(key);
				return text == null ? null : new NSString(text);
			}
		}

		/// <summary>
		/// The text stored under the key (numbers and flags as text), or null.
		/// </summary>
		public string StringForKey(string defaultName)
		{
			lock (gate)
			{
				object value;
				if (!values.TryGetValue(defaultName, out value) || value == null)
				{
					return null;
				}
				if (value is bool)
				{
					return (bool)value ? "1" : "0";
				}
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// The flag stored under the key; false when there is none.
		/// </summary>
		public bool BoolForKey(string defaultName)
		{
			return StringForKey(defaultName) == "1";
		}

		/// <summary>
		/// Stores a flag under the key.
		/// </summary>
		public void SetBool(bool value, string defaultName)
		{
			lock (gate)
			{
				values[defaultName] = value;
				save();
			}
		}

		/// <summary>
		/// Stores text under the key.
		/// </summary>
		public void SetString(string value, string defaultName)
		{
			lock (gate)
			{
				values[defaultName] = value;
				save();
			}
		}

		/// <summary>
		/// Writes the settings to disk.
		/// </summary>
		public bool Synchronize()
		{
			lock (gate)
			{
				save();
				return true;
			}
		}

		void load()
		{
			if (!File.Exists(filePath))
			{
				return;
			}
			using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(filePath)))
			{
				foreach (JsonProperty property in document.RootElement.EnumerateObject())
				{
					values[property.Name] = fromJson(property.Value);
				}
			}
		}

		static object fromJson(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				case JsonValueKind.Number:
					long integer;
					return element.TryGetInt64(out integer) ? (object)integer : element.GetDouble();
				case JsonValueKind.String:
					return element.GetString();
				default:
					return null;
			}
		}

		void save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(filePath));
			File.WriteAllText(filePath, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
