using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Build;

public class MenuTests : World
{
    static void LoadMenu()
    {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Engine.Step();
    }

    [Fact]
    public void SwapLangWritesTheLanguageAndLocalizationShowsIt()
    {
        string file = Application.streamingAssetsPath + "/Save.json";
        File.WriteAllText(file, "{\"language\":0,\"maxLang\":1}");
        LoadMenu();
        Engine.Step();
        TextMeshProUGUI title = GameObject.Find("Title").GetComponent<TextMeshProUGUI>();
        Assert.Equal("Подземелье", title.text);

        GameObject.Find("Language").GetComponent<swapLang>().SwapLang();
        Engine.Step();
        Assert.Equal("Dungeon", title.text);
        Assert.Equal("{\"language\":1,\"maxLang\":1}", File.ReadAllText(file));
    }

    static SeedGeneration TypeSeed(string seed)
    {
        LoadMenu();
        GameObject.Find("SeedField").GetComponent<TMP_InputField>().text = seed;
        Engine.Step();
        return Object.FindObjectOfType<SeedGeneration>();
    }

    [Fact]
    public void SeedPlacesEachRoomAtItsPoseInTheGameScene()
    {
        TypeSeed("001999000").touchStart();
        Engine.Step(6);
        Assert.Null(GameObject.Find("SeedField"));
        Assert.NotNull(GameObject.Find("Hero"));
        Assert.True(GameObject.Find("Room1(Clone)").transform.position == new Vector3(0, 0, 0));
        Assert.True(GameObject.Find("Room2(Clone)").transform.position == new Vector3(30, 0, 0));
        Assert.True(GameObject.Find("Room0(Clone)").transform.position == new Vector3(60, 0, 0));
    }

    [Fact]
    public void SeedWithALetterIsWipedAndStartsNothing()
    {
        SeedGeneration generator = TypeSeed("12x");
        Assert.Equal("", GameObject.Find("SeedField").GetComponent<TMP_InputField>().text);
        generator.touchStart();
        Engine.Step(6);
        Assert.NotNull(GameObject.Find("SeedField"));
        Assert.Null(GameObject.Find("Hero"));
    }
}
