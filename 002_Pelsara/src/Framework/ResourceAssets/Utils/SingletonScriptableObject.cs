/*
 * Base class for ScriptableObject singletons that are loaded from Resources by the type's name.
 */
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Utils
{
	public abstract class SingletonScriptableObject<T> : ScriptableObject where T : SingletonScriptableObject<T>
	{
		const string SAVE_PATH = "Assets/Resources";

		protected virtual string Filename
		{
			get { return typeof (T).Name; }
		}

		protected virtual bool AutoCreateOnEditor { get { return autoCreateOnEditor; } }

		private static T instance;
		private bool autoCreateOnEditor = true;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					// Loads once for each closed type T and caches the result in that type's own
					// static field. The asset must be named after T; if it is missing, a
					// UnityException is thrown rather than null returned.
					instance = Resources.Load<T>(typeof(T).Name);

					if (instance == null)
					{
						throw new UnityException("Can't generate file of type " + typeof (T).Name + " on " + Application.platform);
					}
				}
				return instance;
			}
		}
	}
}
