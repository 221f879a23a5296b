/*
 * Switches the menu by hiding firstTier and showing playTier.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour
{
    [SerializeField] GameObject firstTier;
    [SerializeField] GameObject playTier;
    public void SellectMode()
    {
        firstTier.SetActive(false);
        playTier.SetActive(true);
    }
}
