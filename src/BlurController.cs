/*
 * Fades the radial blur on this camera in or out by stepping its intensity in a coroutine; BlurOn
 * and BlurOff each cancel any running fade first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlurController : MonoBehaviour
{
    CameraFilterPack_Blur_Radial_Fast blur;

    [Header("Blur Range")]
    public float min = 0.0f;
    public float max = 0.125f;
    public float speed = 1.0f;

    float currentBlur = 0.0000f;

    private void Awake()
    {
        blur = gameObject.GetComponent<CameraFilterPack_Blur_Radial_Fast>();
    }

    IEnumerator LerpBlur(bool onOff)
    {
        currentBlur = blur.Intensity;

        while( (currentBlur < max && onOff) || (currentBlur > min && !onOff)) 
        {
            // A wait this short resumes on the next frame, so intensity moves about 0.001 per
            // frame: 0 to the default max of 0.125 takes 125 frames.
            yield return new WaitForSeconds(0.0001f * speed);

            currentBlur += onOff ? 0.001f : -0.001f;
            if (currentBlur > max) currentBlur = max;
            else if (currentBlur < min) currentBlur = min;

            blur.Intensity = currentBlur;
        }
        yield return new WaitForEndOfFrame();
    }

    public void BlurOn()
    {
        StopAllCoroutines();
        StartCoroutine(LerpBlur(true));
    }

    public void BlurOff()
    {
        StopAllCoroutines();
        StartCoroutine(LerpBlur(false));
    }
}
