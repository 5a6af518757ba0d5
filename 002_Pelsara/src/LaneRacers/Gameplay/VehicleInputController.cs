/*
 * Base for input sources that turn raw input into VehicleInputType values and dispatch them on the
 * current vehicle's dispatcher. Each input type is gated by its own on/off flag.
 */
using System;
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
	public abstract class VehicleInputController : IDisposable
	{
		/// <summary>
		/// The constructor gives every enum value a dictionary entry, so a lookup by any defined
		/// type succeeds, and all types start enabled.
		/// </summary>
		private static readonly VehicleInputType[] INPUTS = (VehicleInputType[])Enum.GetValues(typeof(VehicleInputType));

		private Vehicle vehicle;

		[Inject]
		protected IEventTracker globalDispatcher;

		private Dictionary<VehicleInputType, bool> inputStates;

		public VehicleInputController()
		{
			ServiceInjector.InjectInto(this);
			inputStates = new Dictionary<VehicleInputType, bool>();
			for (int i = 0; i < INPUTS.Length; i++)
			{
				inputStates.Add(INPUTS[i], true);
			}
		}

		public Vehicle Vehicle
		{
			get { return vehicle; }
		}

		public virtual void SetVehicle(Vehicle vehicle)
		{
			if (vehicle != null)
			{
				vehicle.Dispatcher.ReleaseAll(this);
			}

			this.vehicle = vehicle;
		}

		public void SetInputState(VehicleInputType type, bool state)
		{
			inputStates[type] = state;
		}

		public void DispatchInput(VehicleInputType vehicleInputType)
		{
			if (!IsInputBlocked(vehicleInputType))
			{
				// Vehicle must have been set through SetVehicle before any input arrives.
				Vehicle.Dispatcher.Dispatch(this, vehicleInputType);
			}
		}

		private bool IsInputBlocked(VehicleInputType vehicleInputType)
		{
			return !inputStates[vehicleInputType];
		}

		public virtual void Dispose()
		{
			globalDispatcher.ReleaseAll(this);
		}
	}
}
