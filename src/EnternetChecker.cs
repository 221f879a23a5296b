/*
 * Shows the NoInternet object when every listed URL fails with a network error and hides it
 * otherwise. The check coroutine requests the URLs one after another, counts the network errors,
 * waits 10 seconds of real time, then starts itself again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class EnternetChecker : MonoBehaviour
{
    [SerializeField]
    private string[] urls;
    [SerializeField]
    private int numOfErrors;

    private GameObject NoInternetConnection;

    private void Start()
    {
        // Needs an active object named NoInternet at start, because GameObject.Find skips inactive
        // objects.
        NoInternetConnection = GameObject.Find("NoInternet");
        NoInternetConnection.SetActive(false) ;
        StartCoroutine(check());
    }

    IEnumerator check()
    {
        foreach(var item in urls)
        {
            UnityWebRequest request = UnityWebRequest.Get(item);
            yield return request.SendWebRequest();

            if(request.isNetworkError)
            {
                numOfErrors ++;
            }
            request.Dispose();
        }
        // With an empty URL list the count 0 equals the length 0, so the warning is shown.
        if(numOfErrors == urls.Length)
        {
            NoInternetConnection.SetActive(true);
        }
        else
        {
            NoInternetConnection.SetActive(false);
        }
        yield return new WaitForSecondsRealtime(10);
        // Reset so the next pass counts from zero.
        numOfErrors = 0;

        StartCoroutine(check());
    }
}
