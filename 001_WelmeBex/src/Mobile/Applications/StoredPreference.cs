using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// One value kept in the app's preferences under its own key.
	/// </summary>
	internal sealed class StoredPreference<T>
	{
		#region Private fields

		private readonly string key;
		private readonly T defaultValue;

		#endregion

		#region Initialization

		/// <summary>
		/// The value under key; defaultValue until one is stored.
		/// </summary>
		internal StoredPreference(string key, T defaultValue)
		{
			this.key = key;
			this.defaultValue = defaultValue;
		}

		#endregion

		#region Internal properties

		/// <summary>
		/// The stored value; setting it stores it at once.
		/// </summary>
		internal T Value
		{
			get
			{
				return Preferences.SharedInstance.GetValueOrDefault(this.key, this.defaultValue);
			}
			set
			{
				Preferences.SharedInstance.Set(this.key, this.defaultValue, value);
			}
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Stores the value; without overwrite, only when no value is stored yet.
		/// </summary>
		internal void SetValue(T value, bool overwrite)
		{
			if (overwrite || Preferences.SharedInstance.GetValueOrDefault<string>(this.key, null) == null)
				this.Value = value;
		}

		#endregion
	}
}
