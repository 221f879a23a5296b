/*
 * Shows the current and the best frame rate seen so far in a TextMeshPro label, refreshed every
 * 0.1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class fpsShower : MonoBehaviour
{
    private float fps;

    private float bestFps;


    private void Start()
    {
        // Raises the frame cap to 9999 so the shown rate is not limited by a lower target.
        Application.targetFrameRate = 9999;
        StartCoroutine(fpsViev());
    }

    private void Update()
    {
        // e.g. a frame time of 0.016 s gives 62.5 fps.
        fps = 1 / Time.deltaTime;
        if(fps > bestFps)
        {
            bestFps = fps;
        }
    }

    IEnumerator fpsViev()
    {
        yield return new WaitForSeconds(.1f);
        GetComponent<TextMeshProUGUI>().text = Mathf.Round(fps).ToString() + " best " + Mathf.Round(bestFps).ToString();
        // Each pass starts a new coroutine, so the refresh goes on until the object is disabled or
        // destroyed.
        StartCoroutine(fpsViev());
    }
}
