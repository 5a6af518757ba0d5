
/*
 * Declares the transition types the vehicle state machine uses as keys: each is an empty marker
 * class named by its type in CreateTransition and DoTransition, so adding one means declaring a
 * class here and registering it in the table.
 */
namespace Pelsara.LaneRacers.StateMachine.Vehicle
{
	/// <summary>
	/// Common base that constrains the machine's transition type parameter.
	/// </summary>
	public class VehicleTransition : Transition { }

	public class CrashTransition : VehicleTransition { }
	public class ExplodeTransition : VehicleTransition { }

	public class StartJumpTransition : VehicleTransition { }
    public class JumpStartedTransition : VehicleTransition { }

	public class StartLeftTrickTransition : VehicleTransition { }
	public class StartRightTrickTransition : VehicleTransition { }
	public class TrickSuccesTransition : VehicleTransition { }
	public class TrickFailTransition : VehicleTransition { }

	public class EndJumpTransition : VehicleTransition { }

	public class CrossedFinishLineTransition : VehicleTransition { }

	public class EndRaceTransition : VehicleTransition { }

	public class StartRaceTransition : VehicleTransition { }

	public class SwipeLeftTransition : VehicleTransition { }
	public class SwipeRightTransition : VehicleTransition { }

	public class SwitchedLeftTransition : VehicleTransition { }
	public class SwitchedRightTransition : VehicleTransition { }

	public class RecoverTransition : VehicleTransition { }
}
