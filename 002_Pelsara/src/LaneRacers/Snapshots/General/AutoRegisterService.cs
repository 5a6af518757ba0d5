/*
 * Base MonoBehaviour that, while its serialized flag is on, registers itself in the ServiceLocator
 * under ServiceType in Awake and removes that entry in OnDestroy.
 */
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.General
{
	/// <summary>
	/// The -1000 order runs this Awake, and so the registration, ahead of scripts with a later
	/// order.
	/// </summary>
	[DefaultExecutionOrder(-1000)]
	public abstract class AutoRegisterService<ServiceType> : MonoBehaviour
	{
		[SerializeField]
		protected bool autoRegisterService = true;

		protected virtual void Awake()
		{
			if (autoRegisterService)
				ServiceLocator.Instance.RegisterInstance(typeof(ServiceType), this);
		}

		protected virtual void OnDestroy()
		{
			if (autoRegisterService)
				ServiceLocator.Instance.Remove<ServiceType>();
		}
	}
}
