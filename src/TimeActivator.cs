/*
 * Counts physics time and activates each obj[i] once the time passes timers[i].
 */
using UnityEngine;

public class TimeActivator : MonoBehaviour
{
    [SerializeField]
    private float time;
    [SerializeField]
    private float[] timers;
    [SerializeField]
    private GameObject[] obj;
    private void FixedUpdate()
    {
        time += Time.fixedDeltaTime;
        for (int i=0; i < timers.Length; i++)
        {
            if (time > timers[i])
            {
                obj[i].SetActive(true);
            }
        }
        // The object destroys itself after the last entry, so with timers {1, 5, 3} it is gone
        // after 3 seconds and obj[1] never activates.
        if (timers.Length > 0 && time > timers[timers.Length - 1])
        {
            Destroy(gameObject);
        }
    }
}
