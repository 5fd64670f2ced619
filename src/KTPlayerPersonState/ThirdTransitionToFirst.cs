/*
 * Player state that moves from the third-person view into first-person sight. On entry it sets the
 * stand pose and starts a 0.3 s camera FOV transition. Each Update then turns the player from its
 * own rotation toward the camera's, using the camera's FOV timer as progress, and switches to
 * ePlayerState_FirstInSight once the transition ends.
 */
namespace KTPlayerPersonState
{
    using UnityEngine;
    public class ThirdTransitionToFirst : StateMachine<KTPlayerControl>.State
    {
        public ThirdTransitionToFirst()
        {

        }

        public override void Begin(int previous)
        {
            Owner.animator.SetBool(KTAnimHash.standBool, true);

            // The target FOV is the one for the current sight power, capped so it never exceeds
            // the third-person FOV.
            float fov	= SingletonMonoBehaviour<KTPlayerCamera>.Instance.fovControl.CalcFovFromPower(Owner.weapon.Sight.Power);
			SingletonMonoBehaviour<KTPlayerCamera>.Instance.FovTransitionTo(Mathf.Min(fov, KTPlayerCamera.ThirdPersonFov), 0.3f);

			// Both rotations are captured once here, so the player does not follow camera rotation
			// changes during the transition.
			_to		= SingletonMonoBehaviour<KTPlayerCamera>.Instance.transform.rotation;
			_from	= Owner.player.transform.rotation;
        }

        public override void Begin(int previous, params object[] list)
        {
            // Only the "toggleWeapon" argument runs the entry setup; with any other first argument
            // the rotations keep whatever values they had.
            if ((list[0] as string) == "toggleWeapon")
            {
                Owner.animator.SetBool(KTAnimHash.standBool, true);

                float fov	= SingletonMonoBehaviour<KTPlayerCamera>.Instance.fovControl.CalcFovFromPower(Owner.weapon.Sight.Power);
			    SingletonMonoBehaviour<KTPlayerCamera>.Instance.FovTransitionTo(Mathf.Min(fov, KTPlayerCamera.ThirdPersonFov), 0.3f);

			    _to		= SingletonMonoBehaviour<KTPlayerCamera>.Instance.transform.rotation;
			    _from	= Owner.player.transform.rotation;
            }
        }

        public override void Update()
        {
            // When the FOV transition ends, sight status is reported and the state machine moves
            // on; no rotation is applied that frame.
            if ( SingletonMonoBehaviour<KTPlayerCamera>.Instance.IsFovInTransition == false )
		    {
			    Owner.Notify_SightStatusChanged(true/*inSight*/);
                SetState((int)eState.ePlayerState_FirstInSight);
			    return;
		    }
		    else
		    {
			    float lerp = SingletonMonoBehaviour<KTPlayerCamera>.Instance.fovTimer.Get();
			    Owner.player.transform.rotation = Quaternion.Lerp(_from, _to, lerp);
		    }

	    }

        private Quaternion _to;
        private Quaternion _from;
    }

}
