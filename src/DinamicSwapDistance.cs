/*
 * Pulses the object's scale between its starting x scale and max, changing both axes by adder per
 * second and reversing at either bound.
 */
using UnityEngine;

public class DinamicSwapDistance : MonoBehaviour
{
    [SerializeField]
    private float adder;
    [SerializeField]
    private float max;
    /// <summary>
    /// Lower bound, taken from the x scale in Start.
    /// </summary>
    private float min;
    [SerializeField]
    private bool IsGrade;

    private void Start()
    {
        min = transform.localScale.x;
    }

    private void FixedUpdate()
    {
        if(IsGrade)
        {
            transform.localScale = new Vector2(transform.localScale.x + adder * Time.fixedDeltaTime, transform.localScale.y + adder * Time.fixedDeltaTime);
        }
        else
        {
            transform.localScale = new Vector2(transform.localScale.x - adder * Time.fixedDeltaTime, transform.localScale.y - adder * Time.fixedDeltaTime);
        }

        // Bounds are checked after the step, so the scale can pass max or min by up to one step;
        // e.g. adder 1 at 0.02 s moves 0.02 a step.
        if(transform.localScale.x >= max)
        {
            IsGrade = false;
        }
        else if(transform.localScale.x <= min)
        {
            IsGrade = true;
        }
    }
}
