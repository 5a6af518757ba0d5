using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Framework.Core.Validation
{
	/// <summary>
	/// Messages an object's validation left for whoever edits it, kept with the object and shown
	/// in its inspector. A message is added with <c>messages += "text"</c>.
	/// </summary>
	[Serializable]
	public class ValidationMessages
	{
		[SerializeField]
		private List<string> messages = new List<string>();

		/// <summary>
		/// Adds the message; on a field that is still null it starts a new set of messages.
		/// </summary>
		public static ValidationMessages operator +(ValidationMessages validationMessages, string message)
		{
			ValidationMessages result = validationMessages ?? new ValidationMessages();
			result.messages.Add(message);

			return result;
		}
	}
}
