/*
 * Downloads a version string from _url and compares it with the current version in VersionControl.
 * On a mismatch it shows an update panel, sets the time scale to zero and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class VersionChecker : MonoBehaviour
{
    [SerializeField]
    private string _url;
    [SerializeField]
    private VersionControl version;
    [SerializeField]
    private GameObject UpdatePanel;
    private void Start()
    {
        StartCoroutine(check());
    }

    IEnumerator check()
    {
       UnityWebRequest webRequest = UnityWebRequest.Get(_url);
        yield return webRequest.SendWebRequest();
        if (!webRequest.isNetworkError && !webRequest.isHttpError)
        {
            version.VersionInDrive = webRequest.downloadHandler.text;
            // Any difference in the text counts as a mismatch, including extra whitespace or line
            // breaks in the downloaded string.
            if(version.CurrentVersion != version.VersionInDrive)
            {
                Instantiate(UpdatePanel);
                Time.timeScale = 0f; 
                Destroy(this.gameObject);
            }
        }
        else
        {
            print("Не подключён");
        }
        webRequest.Dispose();
        // Each check starts the next one right away with no delay, so requests keep repeating
        // while this object exists.
        StartCoroutine(check());
    }
}
