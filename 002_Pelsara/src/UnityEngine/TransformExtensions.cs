namespace UnityEngine
{
	/// <summary>
	/// Extensions for transforms.
	/// </summary>
	public static class TransformExtensions
	{
		/// <summary>
		/// Puts the transform at its parent's origin: zero position, no rotation, unit scale.
		/// </summary>
		public static void ResetLocal(this Transform transform)
		{
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
		}

		/// <summary>
		/// The direct children, in sibling order.
		/// </summary>
		public static Transform[] GetChildren(this Transform transform)
		{
			var children = new Transform[transform.childCount];

			for (int i = 0; i < children.Length; i++)
			{
				children[i] = transform.GetChild(i);
			}

			return children;
		}
	}
}
