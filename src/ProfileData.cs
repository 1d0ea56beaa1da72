using System;
using System.Globalization;
using UnityEngine;
using com.dev.util;

/// <summary>
/// A value saved in PlayerPrefs under a fixed key through SecurityHelper.DataEncryption. It is read
/// once on creation and converts to its value, so the profile fields read like plain numbers.
/// </summary>
public abstract class ProfileData<T> : IFormattable
{
	private readonly string key;
	private T value;

	protected ProfileData(string key, T defaultValue) {
		this.key = key;
		value = defaultValue;
		// A first run stores the default, so a default such as "now" stays fixed across runs. A
		// stored value that does not decrypt or parse keeps the default but is not overwritten.
		if (!PlayerPrefs.HasKey(key)) {
			setValue(defaultValue);
			return;
		}
		string text = SecurityHelper.DataEncryption.load(key);
		T stored;
		if (text != null && fromText(text, out stored)) {
			value = stored;
		}
	}

	public void setValue(T newValue) {
		value = newValue;
		SecurityHelper.DataEncryption.save(key, toText(newValue));
	}

	// Stored text is culture-invariant.
	protected abstract string toText(T v);
	protected abstract bool fromText(string text, out T v);

	public static implicit operator T(ProfileData<T> data) {
		return data.value;
	}

	public override string ToString() {
		return ToString(null, null);
	}

	public string ToString(string format, IFormatProvider provider) {
		IFormattable formattable = value as IFormattable;
		return formattable != null ? formattable.ToString(format, provider) : value.ToString();
	}
}

public class IntProfileData : ProfileData<int>
{
	public IntProfileData(string key, int defaultValue) : base(key, defaultValue) {}

	protected override string toText(int v) {
		return v.ToString(CultureInfo.InvariantCulture);
	}

	protected override bool fromText(string text, out int v) {
		return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
	}
}

public class FloatProfileData : ProfileData<float>
{
	public FloatProfileData(string key, float defaultValue) : base(key, defaultValue) {}

	protected override string toText(float v) {
		return v.ToString("R", CultureInfo.InvariantCulture);
	}

	protected override bool fromText(string text, out float v) {
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
	}
}

public class BoolProfileData : ProfileData<bool>
{
	public BoolProfileData(string key, bool defaultValue) : base(key, defaultValue) {}

	protected override string toText(bool v) {
		return v ? "1" : "0";
	}

	protected override bool fromText(string text, out bool v) {
		v = text == "1";
		return v || text == "0";
	}
}

/// <summary>
/// Stored as the tick count, like the game's other saved times.
/// </summary>
public class DateTimeProfileData : ProfileData<DateTime>
{
	public DateTimeProfileData(string key, DateTime defaultValue) : base(key, defaultValue) {}

	public DateTime Data {
		get { return this; }
	}

	protected override string toText(DateTime v) {
		return v.Ticks.ToString(CultureInfo.InvariantCulture);
	}

	protected override bool fromText(string text, out DateTime v) {
		long ticks;
		bool ok = long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks)
			&& ticks >= DateTime.MinValue.Ticks && ticks <= DateTime.MaxValue.Ticks;
		v = ok ? new DateTime(ticks) : default(DateTime);
		return ok;
	}
}
