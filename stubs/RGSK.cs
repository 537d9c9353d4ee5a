// Stand-in for the Racing Game Starter Kit package (RGSK): the bike's state that the game's scripts
// read and set, and the bike's events, raised by whatever plays the bike's part through Notify...
namespace RGSK {
    public class Car_Controller : UnityEngine.MonoBehaviour {
        public float currentSpeed;
    }

    public class PlayerControl : UnityEngine.MonoBehaviour {
        public bool autoAcceleration;
    }

    public class Motorbike_Controller : UnityEngine.MonoBehaviour {
        public delegate void EventHandler ();
        public event EventHandler OnReversing, OnEndReversing, OnTiltLeft, OnEndTiltLeft, OnTiltRight, OnEndTiltRight, OnHighSpeed, OnEndHighSpeed;

        public void NotifyReversing () { if (OnReversing != null) OnReversing (); }
        public void NotifyEndReversing () { if (OnEndReversing != null) OnEndReversing (); }
        public void NotifyTiltLeft () { if (OnTiltLeft != null) OnTiltLeft (); }
        public void NotifyEndTiltLeft () { if (OnEndTiltLeft != null) OnEndTiltLeft (); }
        public void NotifyTiltRight () { if (OnTiltRight != null) OnTiltRight (); }
        public void NotifyEndTiltRight () { if (OnEndTiltRight != null) OnEndTiltRight (); }
        public void NotifyHighSpeed () { if (OnHighSpeed != null) OnHighSpeed (); }
        public void NotifyEndHighSpeed () { if (OnEndHighSpeed != null) OnEndHighSpeed (); }
    }
}
