/*
 * Button handler that destroys the SeedGeneration component and then loads the Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackToMenu : MonoBehaviour
{
    public void ComeBackToMenu()
    {
        Destroy(FindObjectOfType<SeedGeneration>());
        Application.LoadLevel("Menu");
    }
}
