/*
 * Each physics step rewrites the TextMeshPro text with entry textNum from the Russian or English
 * list, chosen by the saved language setting.
 */
using UnityEngine;

public class Localization : MonoBehaviour
{
    public LocalizationDict dict;
    int language;
    public int textNum;

    Save save;

    void Start()
    {
        save = GameObject.FindObjectOfType<Save>();
    }
    void FixedUpdate()
    {
        // Only the values 0 and 1 change language; any other saved value keeps the previous
        // choice, which starts at 0 (Russian).
        if (save.data.language == 0)
        {
            language = 0;
        }

        if(save.data.language == 1)
        {
            language = 1;
        }
        if(language == 0)
        {
            GetComponent<TMPro.TextMeshProUGUI>().text = dict.Ru[textNum];
        }

        if(language == 1)
        {
            GetComponent<TMPro.TextMeshProUGUI>().text = dict.En[textNum];
        }
    }
}
