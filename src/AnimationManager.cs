/*
 * Drives the rider's Animator from Motorbike_Controller events on the same GameObject. Start
 * events set the tilt bools or fire the reversing and high-speed triggers. End events clear the
 * tilt bools or fire an end-of-reversing trigger. Handlers are attached only while the component
 * is enabled.
 */
using UnityEngine;
using RGSK;

public class AnimationManager : MonoBehaviour
{
    /// <summary>
    /// Found in Awake, which Unity runs before OnEnable, so the subscriptions there can use it; the
    /// object must carry a Motorbike_Controller.
    /// </summary>
    Motorbike_Controller mc;
    public Animator anim;
    [Header("Tilt Left")]
    public bool left = false;

    [Header("Tilt Right")]
    public bool right = false;

    [Header("Reversing")]
    public bool reversing = false;

    [Header("High Speed")]
    public bool highSpeed = false;

    [Header("Idle")]
    public bool idle = false;

    public float speedRange = 25f;

    private void Awake()
    {
        mc = GetComponent<Motorbike_Controller>();
    }

    private void OnEnable()
    {
        mc.OnEndReversing += new Motorbike_Controller.EventHandler(EndReversing);
        mc.OnEndTiltLeft += new Motorbike_Controller.EventHandler(EndTiltLeft);
        mc.OnEndTiltRight += new Motorbike_Controller.EventHandler(EndTiltRight);
        mc.OnEndHighSpeed += new Motorbike_Controller.EventHandler(EndHighSpeed);
        mc.OnReversing += new Motorbike_Controller.EventHandler(Reversing);
        mc.OnTiltLeft += new Motorbike_Controller.EventHandler(TiltLeft);
        mc.OnTiltRight += new Motorbike_Controller.EventHandler(TiltRight);
        mc.OnHighSpeed += new Motorbike_Controller.EventHandler(HighSpeed);
    }

    private void OnDisable()
    {
        // Removing a new delegate for the same method and instance detaches the one added in
        // OnEnable, because delegate equality compares target and method, so disable and re-enable
        // cycles never stack handlers.
        mc.OnEndReversing -= new Motorbike_Controller.EventHandler(EndReversing);
        mc.OnEndTiltLeft -= new Motorbike_Controller.EventHandler(EndTiltLeft);
        mc.OnEndTiltRight -= new Motorbike_Controller.EventHandler(EndTiltRight);
        mc.OnEndHighSpeed -= new Motorbike_Controller.EventHandler(EndHighSpeed);
        mc.OnReversing -= new Motorbike_Controller.EventHandler(Reversing);
        mc.OnTiltLeft -= new Motorbike_Controller.EventHandler(TiltLeft);
        mc.OnTiltRight -= new Motorbike_Controller.EventHandler(TiltRight);
        mc.OnHighSpeed -= new Motorbike_Controller.EventHandler(HighSpeed);      
    }

    /// <summary>
    /// Reversing and high speed use triggers, which the Animator consumes once, whereas tilts use
    /// bools that stay set until the matching end event clears them.
    /// </summary>
    private void Reversing()
    {
        anim.SetTrigger("Reversing");
    }

    private void TiltLeft()
    {        
        anim.SetBool("TiltLeft", true);
    }

    private void TiltRight()
    {
        anim.SetBool("TiltRight", true);
    }

    private void HighSpeed()
    {
        anim.SetTrigger("HighSpeed");
    }

    private void EndTiltLeft()
    {
        if (anim.GetBool("TiltLeft") == true)
        {
            anim.SetBool("TiltLeft", false);
        }
    }

    private void EndTiltRight()
    {
        if (anim.GetBool("TiltRight") == true)
        {
            anim.SetBool("TiltRight", false);
        }
    }

    private void EndReversing()
    {
        // Reversing ends through its own trigger rather than a cleared flag, so the Animator needs
        // a transition on EndStateRev to leave that state.
        anim.SetTrigger("EndStateRev");
    }

    private void EndHighSpeed()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
