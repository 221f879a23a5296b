/*
 * Fades a turret in by raising a material float each physics step until TimeToStartLazer runs out.
 * It then enables the laser, and after lifeTime more seconds fades the float back down and
 * destroys the object once it reaches zero.
 */
using UnityEngine;

public class turrel : MonoBehaviour
{
    [SerializeField]
    private float lifeTime;
    [SerializeField]
    private float slider;
    [SerializeField]
    private string sliderName;
    [SerializeField]
    private float sliderCoeff;
    [SerializeField]
    private float TimeToStartLazer;
    private bool lazerStart;
    [SerializeField]
    private GameObject lazer;
    private void FixedUpdate()
    {
        TimeToStartLazer -= Time.fixedDeltaTime;
        if (TimeToStartLazer <= 0f) 
        {
            lazerStart = true;
        }
        if (lazerStart) 
        {lazer.SetActive(true);
            lifeTime -= Time.fixedDeltaTime;
            if (lifeTime <= 0f)
            {
                slider -= Time.fixedDeltaTime * sliderCoeff;
                GetComponent<SpriteRenderer>().material.SetFloat(sliderName, slider);
            }
            if (slider <= 0f){
                Destroy(gameObject);
            }
        }
        else
        {
            // The fade-in has no upper cap. Starting from 0 with sliderCoeff 1 and a 2-second
            // delay, slider reaches 2, and the fade-out then also takes 2 seconds.
            slider += Time.fixedDeltaTime * sliderCoeff;
            GetComponent<SpriteRenderer>().material.SetFloat(sliderName, slider);
        }
    }
}
