using UnityEngine;

namespace Pelsara.Framework.SubPrefab
{
	/// <summary>
	/// A placeholder inside a prefab or scene that puts a copy of another prefab under itself, so
	/// one piece of UI can be reused inside many prefabs. The copy is made when the placeholder
	/// wakes, or earlier when it is asked for, and only once: the reference to it is serialized,
	/// so a copy of the placeholder's hierarchy keeps its own copy of the instance.
	/// </summary>
	[ExecuteInEditMode]
	public abstract class SubPrefab : MonoBehaviour
	{
		[SerializeField, HideInInspector]
		private GameObject instanceGameObject;

		/// <summary>
		/// The copy of the prefab, made on first use; null when no prefab is set.
		/// </summary>
		public GameObject InstanceGameObject
		{
			get
			{
				Instantiate();

				return instanceGameObject;
			}
		}

		/// <summary> The prefab root that gets copied </summary>
		protected abstract GameObject Prefab { get; }

		protected virtual void Awake()
		{
			Instantiate();
		}

		/// <summary>
		/// Makes the copy of the prefab under this object, at its origin, unless it exists already,
		/// then calls OnInstantiate.
		/// </summary>
		public void Instantiate()
		{
			if (instanceGameObject != null || Prefab == null)
			{
				return;
			}

			instanceGameObject = Instantiate(Prefab, transform, false);
			instanceGameObject.transform.ResetLocal();

			OnInstantiate();
		}

		/// <summary>
		/// Called once the instance exists, to set it up from the placeholder's fields.
		/// </summary>
		public virtual void OnInstantiate()
		{
		}
	}

	/// <summary>
	/// A SubPrefab whose prefab has a <typeparamref name="T"/> on its root, given as Instance.
	/// </summary>
	public class SubPrefab<T> : SubPrefab where T : Component
	{
		[SerializeField]
		private T prefab;

		private T instance;

		/// <summary>
		/// The T on the copy of the prefab, made on first use.
		/// </summary>
		public T Instance
		{
			get
			{
				if (instance == null && InstanceGameObject != null)
				{
					instance = InstanceGameObject.GetComponent<T>();
				}

				return instance;
			}
		}

		protected override GameObject Prefab
		{
			get { return prefab != null ? prefab.gameObject : null; }
		}
	}
}
