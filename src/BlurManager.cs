/*
 * Fades the radial blur on this camera according to the player car's speed, and any code can start
 * a fade through the static OnBlur and OffBlur delegates. A coroutine first waits for a
 * Player-tagged object with a Car_Controller. The fade coroutine then moves currentBlur, while
 * Update copies it to the filter each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RGSK;

public class BlurManager : MonoBehaviour
{
    public delegate void DelegateBlur();
    public static DelegateBlur OnBlur;
    public static DelegateBlur OffBlur;

    CameraFilterPack_Blur_Radial_Fast blur;
    Car_Controller cc;

    [Header("Blur Range")]
    public float min = 0.0f;
    public float max = 0.015f;
    public float speed = 1.0f;

    float currentBlur = 0.0000f;

    /// <summary>
    /// Polls once per frame and keeps polling while the tagged player is missing or has no
    /// Car_Controller.
    /// </summary>
    IEnumerator WaitToInstance()
    {        
        while (cc == null)
        {
            yield return new WaitForEndOfFrame();
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player != null) cc = player.GetComponent<Car_Controller>();
        }
        yield return new WaitForEndOfFrame();
    }

    private void OnEnable()
    {
        // Removing first leaves exactly one subscription for this instance.
        OnBlur -= new DelegateBlur(BlurOn);
        OffBlur -= new DelegateBlur(BlurOff);

        OnBlur += new DelegateBlur(BlurOn);
        OffBlur += new DelegateBlur(BlurOff);
    }

    private void OnDisable()
    {
        OnBlur -= new DelegateBlur(BlurOn);
        OffBlur -= new DelegateBlur(BlurOff);
    }

    private void Awake()
    {
        blur = gameObject.GetComponent<CameraFilterPack_Blur_Radial_Fast>();
        StartCoroutine(WaitToInstance());
    }

    IEnumerator LerpBlur(bool onOff)
    {
        // StopAllCoroutines also stops WaitToInstance, so a fade begun before cc is found waits
        // for it here.
        if (cc == null) yield return StartCoroutine(WaitToInstance());
        currentBlur = blur.Intensity;

        while( (currentBlur < max && onOff) || (currentBlur > min && !onOff)) 
        {
            yield return new WaitForSeconds(0.0001f * speed);

            // Blur grows only while currentSpeed exceeds 62.5 (62.5 × 1.6 = 100) and shrinks only
            // below 118.75; otherwise the loop keeps waiting with no change, so a fade can stall
            // until the speed crosses the threshold.
            if (onOff && (cc.currentSpeed * 1.6f) > 100.0f)
            {
                currentBlur += 0.001F;
            } else if(!onOff && (cc.currentSpeed * 1.6f) < 190.0f)
            {
                currentBlur -= 0.001f;
            }

            if (currentBlur > max) currentBlur = max;
            else if (currentBlur < min) currentBlur = min;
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

    private void Update()
    {
        blur.Intensity = currentBlur;
    }
}
