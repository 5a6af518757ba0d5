using System;
using System.Globalization;
using UnityEngine;

namespace Pelsara.Framework.Sheets
{
	/// <summary>
	/// A date that Unity can serialize: it is kept as round-trip text ("o" format, e.g.
	/// "2018-06-01T00:00:00"), so in a data file it reads <c>{ "value": "2018-06-01T00:00:00" }</c>.
	/// Text with a "Z" or an offset converts to a UTC or local DateTime, text without one to an
	/// unspecified kind.
	/// </summary>
	[Serializable]
	public class DateTimeUnity
	{
		[SerializeField]
		private string value;

		public static implicit operator DateTime(DateTimeUnity date)
		{
			return DateTime.Parse(date.value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		}

		public static implicit operator DateTimeUnity(DateTime date)
		{
			return new DateTimeUnity { value = date.ToString("o", CultureInfo.InvariantCulture) };
		}
	}
}
