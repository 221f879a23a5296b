/*
 * Menu button handlers: one quits the application, the other shows the first button group and
 * hides the play group.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour
{
    [SerializeField] 
    private GameObject firstTier, playTier;

    public void Exit()
    {
        Application.Quit();
    }
    public void CancelToFirstBtns()
    {
        firstTier.SetActive(true);
        playTier.SetActive(false);
    }
}
