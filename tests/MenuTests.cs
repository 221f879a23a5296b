using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

public class MenuTests : World
{
    [Fact]
    public void SwapLangWritesTheLanguageAndLocalizationShowsIt()
    {
        string file = Application.streamingAssetsPath + "/Save.json";
        File.WriteAllText(file, "{\"language\":0,\"maxLang\":1}");
        Obj("Save").AddComponent<Save>();
        LocalizationDict dict = ScriptableObject.CreateInstance<LocalizationDict>();
        dict.Ru = new[] { "Играть", "Выход" };
        dict.En = new[] { "Play", "Exit" };
        GameObject title = Obj("Title");
        TextMeshProUGUI text = title.AddComponent<TextMeshProUGUI>();
        Add<Localization>(title, "dict", dict, "textNum", 1);
        swapLang button = Obj("Language").AddComponent<swapLang>();
        Engine.Step();
        Assert.Equal("Выход", text.text);

        button.SwapLang();
        Engine.Step();
        Assert.Equal("Exit", text.text);
        Assert.Equal("{\"language\":1,\"maxLang\":1}", File.ReadAllText(file));
    }

    static SeedGeneration SeedMenu(string seed)
    {
        RoomFabs fabs = ScriptableObject.CreateInstance<RoomFabs>();
        fabs.rooms = new[] { Engine.Prefab(new GameObject("Room0")), Engine.Prefab(new GameObject("Room1")), Engine.Prefab(new GameObject("Room2")) };
        fabs.maxInt = 2;
        fabs.minStr = "002";
        TMP_InputField field = Obj("Field").AddComponent<TMP_InputField>();
        field.text = seed;
        SeedGeneration generator = Add<SeedGeneration>(Obj("Generator"), "field", field, "needChar", 9, "miniSeed", new string[3], "miniSeedInt", new int[3],
            "poses", new[] { new Vector2(0, 0), new Vector2(20, 0), new Vector2(40, 0) }, "RandomSeed", new int[3]);
        generator.roomFabs = fabs;
        Engine.Scene("Game", () => Obj("Hero"));
        Engine.Step();
        return generator;
    }

    [Fact]
    public void SeedPlacesEachRoomAtItsPoseInTheGameScene()
    {
        SeedMenu("001999000").touchStart();
        Engine.Step(6);
        Assert.Null(GameObject.Find("Field"));
        Assert.NotNull(GameObject.Find("Hero"));
        Assert.True(GameObject.Find("Room1(Clone)").transform.position == new Vector3(0, 0, 0));
        Assert.True(GameObject.Find("Room2(Clone)").transform.position == new Vector3(20, 0, 0));
        Assert.True(GameObject.Find("Room0(Clone)").transform.position == new Vector3(40, 0, 0));
    }

    [Fact]
    public void SeedWithALetterIsWipedAndStartsNothing()
    {
        SeedGeneration generator = SeedMenu("12x");
        Assert.Equal("", GameObject.Find("Field").GetComponent<TMP_InputField>().text);
        generator.touchStart();
        Engine.Step(6);
        Assert.NotNull(GameObject.Find("Field"));
        Assert.Null(GameObject.Find("Hero"));
    }
}
